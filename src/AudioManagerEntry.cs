/*
 * Forwards each call to AudioManager's static methods as an instance method with at most one
 * string argument.
 */
using UnityEngine;

public class AudioManagerEntry : MonoBehaviour
{
    public int randomCount;
    public void PlaySound(string soundName)
    {
        AudioManager.PlayOneShootAudio(soundName);
    }

    public void PlayRandomSound(string rootName)
    {
        // The upper bound is exclusive: randomCount 3 plays rootName0, rootName1 or rootName2.
        int r = Random.Range(0, randomCount);
        AudioManager.PlayParallel(rootName + r, "Sound");
    }

    public void PlayParallelSound(string soundName)
    {
        AudioManager.PlayParallel(soundName);
    }

    public void PlayMainMusic(string clipName)
    {
        AudioManager.PlayMainMusic(clipName);
    }

    public void PlaySecMusic(string clipName)
    {
        AudioManager.PlayMusicParallel(clipName, "Music");
    }

    /// <summary>
    /// The clip name doubles as the loop key, so StopParallelSoundLoop with the same name stops it.
    /// </summary>
    public void PlayParallelSoundLoop(string clipName)
    {
        AudioManager.PlayLoop(clipName, clipName);
    }

    public void StopParallelSoundLoop(string clipName)
    {
        AudioManager.StopLoop(clipName);
    }

    /// <summary>
    /// clipName is ignored; whatever main music is playing fades out.
    /// </summary>
    public void StopMusic(string clipName)
    {
        AudioManager.StopMainMusic();
    }

    public void StopSecMusic(string clipName)
    {
        AudioManager.StopParallelMusic();
    }
}
