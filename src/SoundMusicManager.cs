/*
 * Plays one-shot effects, a looping swim sound and looping background music through three
 * AudioSources, using extension methods from DigitalRuby.SoundManagerNamespace. Init must run
 * first. It clears both mute flags, builds the map from SOUND_ITEM to clip that PlaySound reads,
 * and starts the music. Muting sound only blocks new sounds, while SetMuteMusic also stops or
 * restarts the music.
 */
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.SoundManagerNamespace;

public class SoundMusicManager : MonoBehaviour
{
  public AudioSource audioSourceSound;
  public AudioSource audioSourceMusic;
  public AudioSource audioSourceSwimSound;

  public AudioClip click;
  public AudioClip pause;
  public AudioClip infoAppear;
  public AudioClip infoDisappear;
  public AudioClip intoWater;
  public AudioClip jump1;
  public AudioClip jump2;
  public AudioClip gameOver;
  public AudioClip passLevel;
  public AudioClip swim;
  public AudioClip walk;
  public AudioClip tick;
  public AudioClip outsideTheme;
  public AudioClip insideTheme;


  /// <summary>
  /// Filled only by Init; PlaySound with an item that Init did not add throws KeyNotFoundException.
  /// </summary>
  private Dictionary<Common.SOUND_ITEM, AudioClip> soundMap;
  bool isMuteSound;
  bool isMuteMusic;

  public bool MuteSound { get { return isMuteSound; } set { isMuteSound = value; } }
  public bool IsMuteMusic { get => isMuteMusic; set => isMuteMusic = value; }

  /// <summary>
  /// Unlike setting IsMuteMusic, this also stops or restarts the music at once.
  /// </summary>
  public void SetMuteMusic(bool isMute)
  {
    isMuteMusic = isMute;
    if (isMuteMusic)
    {
      StopMusic();
    }
    else
    {
      PlayMusic();
    }
  }

  public void SetInMusicVolume(float value)
  {
    audioSourceMusic.volume = value;
  }

  public void SetOutMusicVolume(float value)
  {
    audioSourceMusic.volume = value;
  }

  public void Init()
  {
    isMuteSound = false;
    isMuteMusic = false;

    soundMap = new Dictionary<Common.SOUND_ITEM, AudioClip>();

    soundMap[Common.SOUND_ITEM.CLICK] = click;
    soundMap[Common.SOUND_ITEM.PAUSE] = pause;
    soundMap[Common.SOUND_ITEM.INFO_APPEAR] = infoAppear;
    soundMap[Common.SOUND_ITEM.INFO_DISAPPEAR] = infoDisappear;
    soundMap[Common.SOUND_ITEM.INTO_WATER] = intoWater;
    soundMap[Common.SOUND_ITEM.JUMP1] = jump1;
    soundMap[Common.SOUND_ITEM.JUMP2] = jump2;
    soundMap[Common.SOUND_ITEM.OVER] = gameOver;
    soundMap[Common.SOUND_ITEM.PASS] = passLevel;
    soundMap[Common.SOUND_ITEM.SWIM] = swim;
    soundMap[Common.SOUND_ITEM.WALK] = walk;
    soundMap[Common.SOUND_ITEM.TICK] = tick;

    PlayMusic();
  }

  public void PlaySound(Common.SOUND_ITEM item)
  {
    if (isMuteSound)
    {
      return;
    }

    audioSourceSound.PlayOneShotSoundManaged(soundMap[item]);
  }

  public void PlaySwimSound()
  {
    if (isMuteSound)
    {
      return;
    }

    audioSourceSwimSound.PlayLoopingSoundManaged(1, 1);
  }

  /// <summary>
  /// Stopping is not gated by the mute flag, so it also works when sound was muted during the loop.
  /// </summary>
  public void StopSwimSound()
  {
    audioSourceSwimSound.StopLoopingSoundManaged();
  }

  public void PlaySound(Common.SOUND_ITEM item, float volumeScale)
  {
    if (isMuteSound)
    {
      return;
    }

    audioSourceSound.PlayOneShotSoundManaged(soundMap[item], volumeScale);
  }

  public void PlayMusic()
  {
    if (isMuteMusic)
    {
      return;
    }


    audioSourceMusic.PlayLoopingMusicManaged(0.5f, 1f, true);
  }

  public void ReplayMusic()
  {
    PlayMusic();
  }

  /// <summary>
  /// Pause and resume do nothing while music is muted, leaving the source as SetMuteMusic or
  /// PlayMusic left it.
  /// </summary>
  public void PauseMusic()
  {
    if (!isMuteMusic)
    {
      audioSourceMusic.Pause();
    }
  }

  public void ResumeMusic()
  {
    if (!isMuteMusic)
    {
      audioSourceMusic.UnPause();
    }
  }

  public void StopMusic()
  {
    audioSourceMusic.Stop();
  }
}
