/*
 * Collects the game's manager components, which Unity keeps on the same GameObject, into static
 * properties so any script can reach them as Manager.Game, Manager.Map and so on. Awake fills the
 * references; until it runs, every accessor returns null. LevelInfo groups the values that
 * describe one level.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add each listed component when Manager is added in the editor, and
/// blocks removing them, so the GetComponent calls in Awake find every one.
/// </summary>
[RequireComponent(typeof(GameManager))]
[RequireComponent(typeof(InputManager))]
[RequireComponent(typeof(LocalizationManager))]
[RequireComponent(typeof(MapManager))]
[RequireComponent(typeof(SoundMusicManager))]
[RequireComponent(typeof(UIManager))]
[RequireComponent(typeof(AdsManager))]
[RequireComponent(typeof(PlayServiceManager))]
[RequireComponent(typeof(IAPManager))]
[RequireComponent(typeof(FirebaseManager))]

public class Manager : MonoBehaviour
{
    /// <summary>
    /// These are static, so they are shared by every Manager; a second Manager's Awake would
    /// overwrite them with its own components.
    /// </summary>
    private static GameManager _GameManager;
    private static InputManager _InputManager;
    private static MapManager _MapManager;
    private static LocalizationManager _LocalizationManager;
    private static UIManager _UIManager;
    private static SoundMusicManager _SoundMusicManager;
    private static AdsManager _AdsManager;
    private static IAPManager _IAPManager;
    private static PlayServiceManager _PlayServiceManager;
    private static FirebaseManager _FirebaseManager;

    public static GameManager Game { get { return _GameManager; } }

    /// <summary>
    /// Inside this class the name Input refers to this property, not to UnityEngine.Input.
    /// </summary>
    public static InputManager Input { get { return _InputManager;} }

    public static MapManager Map {  get { return _MapManager;} }

    public static LocalizationManager Local { get { return _LocalizationManager;} }

    public static UIManager UI {  get { return _UIManager;}}

    public static SoundMusicManager Sound {  get { return _SoundMusicManager;} }

    public static AdsManager ADS {  get { return _AdsManager;} }

    public static IAPManager IAP {  get { return _IAPManager;} }

    public static PlayServiceManager PlayGame {  get { return _PlayServiceManager;} }

    public static FirebaseManager Firebase {  get { return _FirebaseManager;} }

    /// <summary>
    /// Unity runs Awake on scene objects before any Start, so other components' Start methods can
    /// already use these accessors.
    /// </summary>
    private void Awake()
    {
        _GameManager = GetComponent<GameManager>();
        _InputManager = GetComponent<InputManager>();
        _LocalizationManager = GetComponent<LocalizationManager>();
        _UIManager = GetComponent<UIManager>();
        _MapManager = GetComponent<MapManager>();
        _SoundMusicManager = GetComponent<SoundMusicManager>();
        _AdsManager = GetComponent<AdsManager>();
        _IAPManager = GetComponent<IAPManager>();
        _PlayServiceManager = GetComponent<PlayServiceManager>();
        _FirebaseManager = GetComponent<FirebaseManager>();
    }
}

/// <summary>
/// A value type, so each assignment or argument passes a separate copy of the four values.
/// </summary>
public struct LevelInfo
{
    public float mountainHight;
    public Common.DIVE_TYPE diveType;
    public float rotationRequire;
    public int angleRequire;

    public LevelInfo(float _mountainHight, Common.DIVE_TYPE _diveType, float _rotationRequire, int _angleRequire)
    {
        mountainHight = _mountainHight;
        diveType = _diveType;
        rotationRequire = _rotationRequire;
        angleRequire = _angleRequire;
    }
}
