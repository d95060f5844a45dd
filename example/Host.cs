// The engine's part for the game, and no more: builds the objects that the game's scene would
// hold, runs its frames, hands it the player's presses and button clicks, and prints what the
// screen shows. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Plays the scene from outside. Build wires the objects that the game's scripts read, and every
/// input (Touch, Click) is followed by at least one frame, so Show reads a screen the game has
/// already answered.
/// </summary>
public class Host
{
    /// <summary>
    /// This is the fixed step of every frame that Wait runs, 1/60 s each: Wait(1) runs 60 frames
    /// and Wait(0.5f) runs 30.
    /// </summary>
    public const int FramesPerSecond = 60;

    /// <summary>
    /// Parts of a screen that its animator shows and hides, by the bool that shows them.
    /// </summary>
    static readonly Dictionary<string, string> animatedParts = new Dictionary<string, string> { { "Info", "IsInfoShow" }, { "Video", "IsWatchVideo" } };

    /// <summary>
    /// Holds every screen that NewScreen made, in build order (Title, HUD, Pause). Click takes the
    /// last shown one as the top, so the pause popup has to be built last.
    /// </summary>
    readonly List<GameObject> screens = new List<GameObject>();

    /// <summary>
    /// A new scene, as the engine loads it when the game starts: progress comes from the
    /// PlayerPrefs file.
    /// </summary>
    public static Host Launch()
    {
        EngineHost.NewScene();
        // Portrait 1080 by 1920; Touch presses at half of each, the middle of the screen.
        Screen.SetResolution(1080, 1920, true);
        var host = new Host();
        // Build runs between NewScene and StartScene, so all objects and their fields are in place
        // before the scene starts.
        host.Build();
        EngineHost.StartScene();
        // Wait(0) still runs one frame, so the first Show already reports a frame of play.
        host.Wait(0);
        return host;
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // A null parent gives a null transform through ?., which leaves the object at the root.
        go.transform.SetParent(parent?.transform);
        return go;
    }

    void Build()
    {
        GameObject eye = Make("Main Camera", null, typeof(Camera), typeof(CameraController), typeof(MyBezierCurve));
        // The MainCamera tag is what Camera.main looks for, so code that finds the camera that way
        // gets this one.
        eye.tag = "MainCamera";
        eye.transform.position = new Vector3(0, Common.CAMERA_POS_Y_LOWEST, -10);
        // 9.6 units above and below the middle: from the lowest camera the water at 0 shows, and the
        // cliff top stands CAMERA_POS_START_OFFSET above the camera.
        eye.GetComponent<Camera>().orthographicSize = 9.6f;

        GameObject map = Make("Map", null);
        GameObject cliff = Make("Cliff", map, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(CliffController));
        cliff.GetComponent<SpriteRenderer>().sprite = new Sprite("Cliff", new Vector2(3, 14));
        var rock = cliff.GetComponent<BoxCollider2D>();
        // Offset by half its size, the 3 by 14 box spans x 0 to 3 and y -14 to 0 from the cliff's
        // position, so that position is the top left corner of the rock.
        rock.offset = new Vector2(1.5f, -7);
        rock.size = new Vector2(3, 14);
        // The base and the rule mark stay at the root, not under Map, as templates; both are
        // registered with EngineHost.Prefab before the cliff's template fields are set.
        GameObject cliffBase = Make("CliffBase", null, typeof(SpriteRenderer));
        cliffBase.GetComponent<SpriteRenderer>().sprite = new Sprite("CliffBase", new Vector2(3, 14));
        GameObject ruleMark = Make("RuleMark", null, typeof(SpriteRenderer), typeof(RuleMarkController));
        // The mark's text icon is its own child sprite, so it moves with the mark.
        ruleMark.GetComponent<RuleMarkController>().textIcon = Make("MarkText", ruleMark, typeof(SpriteRenderer));
        EngineHost.Prefab(cliffBase);
        EngineHost.Prefab(ruleMark);
        cliff.GetComponent<CliffController>().CliffRootPrf = cliffBase;
        cliff.GetComponent<CliffController>().ruleMarkIconPrf = ruleMark;

        GameObject water = Make("Water", map, typeof(BoxCollider2D), typeof(BuoyancyEffector2D), typeof(WaterController));
        water.tag = "Water";
        // An offset of (0, -10) with height 20 puts the box from y -20 to 0, so the surface is at
        // 0; it spans x -20 to 20.
        Trigger(water, new Vector2(0, -10), new Vector2(40, 20));
        GameObject rightEdge = Make("RightEdge", map, typeof(BoxCollider2D), typeof(RightEdgeController));
        rightEdge.tag = "RightEdge";
        // A strip 1 wide and 100 high, centred on the object: x -0.5 to 0.5 and y -50 to 50.
        Trigger(rightEdge, Vector2.zero, new Vector2(1, 100));
        GameObject bg = Make("Background", null, typeof(SpriteRenderer), typeof(BgController));
        bg.GetComponent<SpriteRenderer>().sprite = new Sprite("Background", new Vector2(10.8f, 19.2f));

        GameObject blast = Make("WaterBlast", map, typeof(WaterBlastController), typeof(Animator));
        var blastCtrl = blast.GetComponent<WaterBlastController>();
        // The three particle systems are children of the blast, so they follow it when it moves.
        blastCtrl.effect = Make("Effect", blast, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        blastCtrl.flyLeft = Make("FlyLeft", blast, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        blastCtrl.flyRight = Make("FlyRight", blast, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // Range(1, 3) gives ids 1, 2 and 3, one spectator each under Map.
        SpectatorController[] spectators = Enumerable.Range(1, 3).Select(id =>
        {
            var spectator = Make("Spectator" + id, map, typeof(SkeletonAnimation), typeof(SpectatorController)).GetComponent<SpectatorController>();
            spectator.id = id;
            return spectator;
        }).ToArray();

        GameObject figure = Make("StickMan", map, typeof(Rigidbody2D), typeof(CapsuleCollider2D), typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(MyBezierCurve), typeof(StickManController));
        // A dive of about three seconds from the lowest cliff, which a hold of about a second turns
        // 1.5 times; the push clears the cliff's edge.
        figure.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        figure.GetComponent<StickManController>().horJumpForce = 60;
        // The figure keeps its own reference to the water object, as the map manager does below.
        figure.GetComponent<StickManController>().water = water;

        // Points the event system at the background. UI buttons are pressed only through Click,
        // which invokes them directly.
        Make("EventSystem", null, typeof(EventSystem)).GetComponent<EventSystem>().pointerTarget = bg;

        MainMenuScreen title = BuildTitle();
        GamePlayScreen hud = BuildHud();

        // The GetComponent calls below for InputManager, MapManager, SoundMusicManager and
        // UIManager need those components on this object by then, though none of them is in this
        // list.
        GameObject manager = Make("Manager", null, typeof(Manager), typeof(MainMenuState), typeof(GamePlayState));
        // Mouse input, which is what Touch feeds through Input.SetMouseButton.
        manager.GetComponent<InputManager>().inputType = InputMethod.MouseInput;
        var mapManager = manager.GetComponent<MapManager>();
        mapManager.map = map.transform;
        mapManager.stickManCtrl = figure.GetComponent<StickManController>();
        mapManager.stickManIdleCtrlList = spectators;
        mapManager.cliffCtrl = cliff.GetComponent<CliffController>();
        mapManager.cameraCtrl = eye.GetComponent<CameraController>();
        mapManager.waterBlastCtrl = blastCtrl;
        mapManager.Water = water;
        mapManager.Bg = bg;
        var sound = manager.GetComponent<SoundMusicManager>();
        // GetFields without flags finds only public fields. Each AudioClip field gets a blank clip
        // named after it, so no clip the game reads from these fields is null.
        foreach (FieldInfo field in typeof(SoundMusicManager).GetFields().Where(field => field.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, new AudioClip(field.Name));
        }
        sound.audioSourceMusic = Make("Music", manager, typeof(AudioSource)).GetComponent<AudioSource>();
        // This is set after the loop because outsideTheme is one of the clips the loop fills; set
        // before it, the clip would still be null. The same holds for swim below.
        sound.audioSourceMusic.clip = sound.outsideTheme;
        sound.audioSourceSound = Make("Sound", manager, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.audioSourceSwimSound = Make("Swim", manager, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.audioSourceSwimSound.clip = sound.swim;
        var ui = manager.GetComponent<UIManager>();
        ui.mainMenuScreen = title;
        ui.gamePlayScreen = hud;
        // After the manager, since its Start reads the strings that GameManager.Start loads.
        ui.gamePausePopup = BuildPause();
    }

    static void Trigger(GameObject go, Vector2 offset, Vector2 size)
    {
        var area = go.GetComponent<BoxCollider2D>();
        // As a trigger, the box lets bodies pass through and only reports the overlap; offset and
        // size are in the object's local space.
        area.isTrigger = true;
        area.offset = offset;
        area.size = size;
    }

    GameObject NewScreen(string name)
    {
        GameObject screen = Make(name, null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(Animator));
        // Each screen starts hidden: a disabled Canvas is what Shows treats as hidden, for the
        // screen and all its children.
        screen.GetComponent<Canvas>().enabled = false;
        screen.GetComponent<GraphicRaycaster>().enabled = false;
        // The order of this list decides which screen Click treats as on top.
        screens.Add(screen);
        return screen;
    }

    /// <summary>
    /// The animation events that the screen's scripts expect at the end of their clips.
    /// </summary>
    static void ShowHideEvents(Animator animator)
    {
        animator.AddClipEvent("IsShow", true, 0.5f, "OnShowAniComplete");
        animator.AddClipEvent("IsShow", false, 0.5f, "OnHideAniComplete");
    }

    static TextMeshProUGUI Text(string name, GameObject parent)
    {
        return Make(name, parent, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
    }

    static Button NewButton(string name, GameObject parent)
    {
        return Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
    }

    static Image NewImage(string name, GameObject parent)
    {
        return Make(name, parent, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
    }

    MainMenuScreen BuildTitle()
    {
        GameObject screen = NewScreen("Title");
        var title = screen.AddComponent<MainMenuScreen>();
        ShowHideEvents(screen.GetComponent<Animator>());
        GameObject holder = Make("GameName", screen, typeof(RectTransform));
        title.gameNameHolder = holder.GetComponent<RectTransform>();
        title.gameNameButton = NewButton("title", holder);
        title.musicBt = NewButton("music", screen);
        // Show prints this sprite's name after the music button's name, so the toggle's state is
        // visible in the output.
        title.musicBt.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/MusicOn");
        title.mainGuide = Text("Guide", screen);
        return title;
    }

    GamePlayScreen BuildHud()
    {
        GameObject screen = NewScreen("HUD");
        var hud = screen.AddComponent<GamePlayScreen>();
        Animator animator = screen.GetComponent<Animator>();
        ShowHideEvents(animator);
        animator.AddClipEvent("MarkResult", null, 0.5f, "OnPlayResultAniEnd");
        animator.AddClipEvent("IsWatchVideo", true, 0.5f, "OnWatchVideoAppearEnd");
        animator.AddClipEvent("IsWatchVideo", false, 0.5f, "OnWatchVideoDisAppearEnd");
        // Holds four blank 0.5 by 0.5 sprites, fetched by name with GetSprite. Show prints an
        // image as name:sprite, as in extra:TryUsed.
        hud.uiAtlas = new SpriteAtlas(new[] { "TryUsed", "TryNonUsed", "Pass", "Fail" }.Select(name => new Sprite(name, new Vector2(0.5f, 0.5f))).ToArray());
        hud.pauseBt = NewButton("pause", screen);
        hud.levelTitleTx = Text("LevelTitle", screen);
        hud.levelTx = Text("Level", screen);
        hud.retryGroupRec = Make("Tries", screen, typeof(RectTransform));
        // Five try images plus extra all sit under Tries, so hiding Tries hides them together.
        hud.retry1Img = NewImage("try1", hud.retryGroupRec);
        hud.retry2Img = NewImage("try2", hud.retryGroupRec);
        hud.retry3Img = NewImage("try3", hud.retryGroupRec);
        hud.retry4Img = NewImage("try4", hud.retryGroupRec);
        hud.retry5Img = NewImage("try5", hud.retryGroupRec);
        hud.tryExtra = NewImage("extra", hud.retryGroupRec);
        hud.tryExtra.sprite = hud.uiAtlas.GetSprite("TryUsed");

        // It is named Info, a key of animatedParts, so Shows hides everything below it while the
        // HUD animator's IsInfoShow is false.
        GameObject info = Make("Info", screen, typeof(RectTransform));
        hud.titleTx = Text("Title", info);
        hud.target1Icon = NewImage("Target1Icon", info).gameObject;
        hud.target1Tx = Text("Target1", info).gameObject;
        hud.target1Mark = NewImage("mark1", info).gameObject;
        hud.target2Icon = NewImage("Target2Icon", info).gameObject;
        hud.target2Tx = Text("Target2", info).gameObject;
        hud.target2Mark = NewImage("mark2", info).gameObject;
        hud.guideTx = Text("Guide", info).gameObject;
        hud.restartBt = NewButton("restart", info);
        // The restart label is a child of its button, so Show prints it after [restart] as a
        // separate item.
        hud.restartTx = Text("RestartText", hud.restartBt.gameObject);

        // It is named Video, so Shows hides it and its children unless the HUD animator's
        // IsWatchVideo is true.
        GameObject video = Make("Video", screen, typeof(RectTransform), typeof(WatchVideoPanel));
        hud.watchVideoPanel = video.GetComponent<WatchVideoPanel>();
        // TextChangeEffect writes to the TextMeshProUGUI on its own object, so both components
        // must be on Countdown.
        hud.watchVideoPanel.timeCountDownTx = Make("Countdown", video, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(TextChangeEffect));
        hud.watchVideoPanel.skipVideoBt = NewButton("skip", video).gameObject;
        hud.watchVideoPanel.circleProgess = NewImage("Ring", video);
        return hud;
    }

    GamePausePopup BuildPause()
    {
        // Built last, so it ends the screens list and Click looks in it first whenever it shows.
        // It gets no show or hide clip events, unlike the title and the HUD.
        GameObject screen = NewScreen("Pause");
        var pause = screen.AddComponent<GamePausePopup>();
        pause.goHomeBt = NewButton("home", screen);
        pause.homeText = Text("HomeText", pause.goHomeBt.gameObject);
        pause.resumeBt = NewButton("resume", screen);
        pause.resumeText = Text("ResumeText", pause.resumeBt.gameObject);
        pause.removeAdsBt = NewButton("removeads", screen);
        pause.removeAdsText = Text("RemoveAdsText", pause.removeAdsBt.gameObject);
        pause.buyTryBt = NewButton("buytry", screen);
        pause.buyTryText = Text("BuyTryText", pause.buyTryBt.gameObject);
        pause.c4Button = NewButton("c4", screen);
        pause.blurEffect = NewImage("Blur", screen).gameObject;
        pause.blurEffect.GetComponent<Image>().material = new Material();
        return pause;
    }

    /// <summary>
    /// Runs the game for this many seconds of frames, at FramesPerSecond; at least one frame.
    /// </summary>
    public void Wait(float seconds)
    {
        // Rounds to the nearest frame and never runs fewer than one. For example, 0.5 s gives 30
        // frames, and 0 or a negative time gives 1. 0.025 s is 1.5 frames and gives 2, since
        // Math.Round takes halves to even.
        int frames = Math.Max(1, (int)Math.Round(seconds * FramesPerSecond));
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Frame(1f / FramesPerSecond);
        }
    }

    /// <summary>
    /// A finger down or up in the middle of the screen, seen by the game in the next frame.
    /// </summary>
    public void Touch(bool down)
    {
        // At the 1080 by 1920 set in Launch, the press lands at (540, 960).
        Input.SetMouseButton(down, new Vector3(Screen.width / 2f, Screen.height / 2f));
        // Runs one frame so the game reads the new button state before the next input.
        Wait(0);
    }

    public void Tap()
    {
        // Each Touch runs its own frame, so the game sees the finger down in one frame and up in
        // the next, never both in the same frame.
        Touch(true);
        Touch(false);
    }

    /// <summary>
    /// Clicks a button that shows on the screen on top (the pause popup covers the others), by its
    /// short name; false when none shows there.
    /// </summary>
    public bool Click(string name)
    {
        // The last shown screen is the top, so while Pause shows only its buttons count. Children
        // are searched including inactive ones, and Shows then keeps only a visible button; the
        // first one with the exact name wins.
        Button button = screens.LastOrDefault(Shows)?.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.gameObject.name == name && Shows(b.gameObject));
        if (button == null)
        {
            return false;
        }
        // Invoke runs the listeners directly, without the interactable check a pointer click would
        // make.
        button.onClick.Invoke();
        Wait(0);
        return true;
    }

    /// <summary>
    /// Runs one typed command and tells what the screen now shows; null for quit.
    /// </summary>
    public string Do(string command)
    {
        // Empty or blank input leaves no words, so FirstOrDefault gives null and the default case
        // prints the help text. Repeated spaces make no empty words.
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // A missing or unreadable number waits 1 s. The invariant culture reads 0.5 on any
                // machine, while 0,5 fails to parse and also waits 1 s.
                Wait(words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds) ? seconds : 1f);
                break;
            case "press":
                Touch(true);
                break;
            case "release":
                Touch(false);
                break;
            case "tap":
                Tap();
                break;
            case "click":
                // A missing name, or a button that is not shown, runs no frame and returns a
                // message in place of the screen.
                if (words.Length < 2 || !Click(words[1]))
                {
                    return "no button '" + (words.Length > 1 ? words[1] : string.Empty) + "' on screen";
                }
                break;
            case "quit":
                // Returning null tells the caller to stop; Program ends its loop on it.
                return null;
            default:
                return "commands: wait S, press, release, tap, click NAME, quit";
        }
        return Show();
    }

    bool Shows(GameObject go)
    {
        // activeInHierarchy already covers inactive ancestors. The loop below adds the hiding that
        // only the animators and canvases decide.
        if (!go.activeInHierarchy)
        {
            return false;
        }
        // Walks from the object up to the root, so a single hidden ancestor hides it.
        for (Transform part = go.transform; part != null; part = part.parent)
        {
            // An ancestor named Info or Video is shown only while its parent's Animator has the
            // matching bool set; for the HUD's Info, that bool is IsInfoShow.
            if (animatedParts.TryGetValue(part.gameObject.name, out string shownBy) && !part.parent.GetComponent<Animator>().GetBool(shownBy))
            {
                return false;
            }
            // A disabled Canvas on the object or above it hides it, which is how NewScreen leaves
            // every screen until the screen is turned on.
            if (part.GetComponent<Canvas>() != null && !part.GetComponent<Canvas>().enabled)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// What the screen shows: the time, the states, the music, then each shown screen with its texts,
    /// [buttons] and images by sprite.
    /// </summary>
    public string Show()
    {
        StickManController figure = Manager.Map.stickManCtrl;
        // The first line is the state. {3:F0} gives whole degrees of eulerAngles.z, which runs
        // from 0 to 360, so a tilt of -10 prints as 350.
        var lines = new List<string>
        {
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}s  game {1}  figure {2} at {3:F0} degrees  music {4}",
                Time.time, Manager.Map.GameState, figure.State, figure.transform.eulerAngles.z, Manager.Sound.audioSourceMusic.isPlaying ? "on" : "off")
        };
        // Goes through the screens in build order, keeping only the shown ones.
        foreach (GameObject screen in screens.Where(Shows))
        {
            var items = new List<string>();
            // The true argument takes in inactive children and the screen itself; Shows then drops
            // each one that is not on view.
            foreach (GameObject part in screen.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).Where(Shows))
            {
                Sprite sprite = part.GetComponent<Image>()?.sprite;
                string text = part.GetComponent<TextMeshProUGUI>()?.text;
                if (part.GetComponent<Button>() != null)
                {
                    // A button prints as [name] or [name:sprite]. Its label is a child, so the
                    // label's text follows as a separate item.
                    items.Add("[" + part.name + (sprite != null ? ":" + sprite.name : string.Empty) + "]");
                }
                else if (sprite != null)
                {
                    items.Add(part.name + ":" + sprite.name);
                }
                else if (!string.IsNullOrEmpty(text))
                {
                    // Line breaks become " / " so each screen stays on one output line.
                    items.Add(text.Replace("\n", " / "));
                }
            }
            // A shown screen with nothing shown in it still prints as its name followed by a
            // colon.
            lines.Add(screen.name + ": " + string.Join("  ", items));
        }
        return string.Join(Environment.NewLine, lines);
    }
}
