/*
 * Runs one persistent audio object that plays one-shot sounds, pooled parallel effects, keyed
 * loops and two music tracks, each clip loaded by name from Resources under resourcesRootFolder.
 * The static methods work through _instance, so Instance or a scene copy's Awake must have run
 * before methods that read _instance directly. Parallel and loop sounds take an AudioSource from
 * the exhausted pool or add a new one, and hand it back when finished. Music stops and loop stops
 * go through fade coroutines that change volume by 1.5 per second.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
	public string resourcesRootFolder;

	public AudioSource source;
	public AudioSource mainMusicSource;
	public AudioSource secMusicSource;

	private List<AudioSource> parallelSounds;
	private List<AudioSource> exhausted;
	private Dictionary<string, AudioSource> mappedSounds;
	private Dictionary<string, AudioSource> standaloneSources;

	private static AudioManager _instance;

	public static AudioManager Instance 
	{
		get
		{
			// AddComponent runs the new manager's Awake at once, which registers it, creates the
			// lists and marks the object persistent before the three dedicated sources are added
			// here.
			if(_instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				_instance = go.AddComponent<AudioManager>();
				_instance.resourcesRootFolder = "Audio";
				
				_instance.source = go.AddComponent<AudioSource>();
				_instance.source.playOnAwake = false;

				_instance.mainMusicSource = go.AddComponent<AudioSource>();
				_instance.mainMusicSource.playOnAwake = false;

				_instance.secMusicSource = go.AddComponent<AudioSource>();
				_instance.secMusicSource.playOnAwake = false;
			}

			return _instance;
		}
	}

	/// <summary>
	/// A source that finishes while the pool already holds this many idle sources has its component
	/// destroyed instead of being pooled.
	/// </summary>
	public int maxExhaustedSources = 4;

    public bool isAudioOn = true;
    public bool isMusicOn = true;



    private bool _backgroundMusicPlay;
	public bool BackgroundMusicPlay 
	{
		get 
		{ 
			return _backgroundMusicPlay;
		}

		// Turning it off fades out the main music; the secondary music fades out in either case.
		set 
		{
			_backgroundMusicPlay = value;
			if(!_backgroundMusicPlay)
			{
				StopMainMusic();
			}
			StopParallelMusic();
		}
	}

	public float BackgroundMusicVolume 
	{
		get 
		{ 
			return mainMusicSource.volume;
		}

		// Fades toward the new value instead of jumping: going from 1 to 0.4 takes about 0.4 s.
		// Setting the current value does nothing.
		set 
		{
			if(value > mainMusicSource.volume)
			{
				StartCoroutine(fadeIn(mainMusicSource, 1.5f, value));
			}else if(value < mainMusicSource.volume)
			{
				StartCoroutine(fadeOut(mainMusicSource, 1.5f, value));
			}
		}
	}

	/// <summary>
	/// When true, which is the default set in Awake, a fade that ends at volume 0 stops or pauses
	/// the source; when false the source keeps playing silently.
	/// </summary>
	public bool StopOnFadeOut 
	{ 
		get;
		set; 
	}

	void Awake ()
	{
		if(_instance != null)
		{
			Destroy(this.gameObject);
			return;
		}else{
			_instance = this;
		}

        // A stored MuteSound or MuteMusic value of 0 turns that category off, and any other value
        // turns it on. These flags only gate starting new sounds.
        if (DataLayer.Instance.MuteSound == 0)
        {
            _instance.isAudioOn = false;
        }
        else
        {
            _instance.isAudioOn = true;
        }

        if (DataLayer.Instance.MuteMusic == 0)
        {
            _instance.isMusicOn = false;
        }
        else
        {
            _instance.isMusicOn = true;
        }



        parallelSounds = new List<AudioSource>();
		exhausted = new List<AudioSource>();
		mappedSounds = new Dictionary<string, AudioSource>();

		StopOnFadeOut = true;
		DontDestroyOnLoad(gameObject);
	}

    /// <summary>
    /// Takes the most recently pooled source, the last in the list; with an empty pool it adds a
    /// new AudioSource that copies the one-shot source's rolloff mode and minimum distance.
    /// </summary>
    private AudioSource GetFreeAudioSource()
    {
        AudioSource src = null;

        if (_instance.exhausted.Count > 0)
        {
            src = _instance.exhausted[(_instance.exhausted.Count - 1)];
            _instance.exhausted.RemoveAt((_instance.exhausted.Count - 1));
        }
        else
        {
            src = _instance.gameObject.AddComponent<AudioSource>();
            src.rolloffMode = _instance.source.rolloffMode;
            src.minDistance = _instance.source.minDistance;
        }

        return src;
    }

    /// <summary>
    /// Reuses the single one-shot source, so a new call replaces whatever clip it was playing.
    /// </summary>
    public static void PlayOneShootAudio(string clipName)
    {
        if (AudioManager.Instance.isAudioOn)
        {
            _instance.source.clip = Resources.Load(_instance.resourcesRootFolder + "/Sound/" + clipName) as AudioClip;
            _instance.source.Play();
        }
    }

    /// <summary>
    /// With audio off nothing plays and completionCallback is never called.
    /// </summary>
    public static void PlayParallel(string clipName, Action completionCallback)
    {
        if (AudioManager.Instance.isAudioOn) { 
            AudioSource src = _instance.GetFreeAudioSource();
            src.volume = 1.0f;
            src.loop = false;
            src.clip = Resources.Load(_instance.resourcesRootFolder + "/Sound/" + clipName) as AudioClip;
            _instance.StartCoroutine(_instance.playAndDispose(src, completionCallback));
        }
    }

    public static void PlayParallel(string clipName, string folder = "Sound")
    {
        if (AudioManager.Instance.isAudioOn)
        {
            AudioSource src = _instance.GetFreeAudioSource();
            src.volume = 1.0f;
            src.loop = false;
            src.clip = Resources.Load(_instance.resourcesRootFolder + "/" + folder + "/" + clipName) as AudioClip;
            _instance.StartCoroutine(_instance.playAndDispose(src));
        }
    }

    /// <summary>
    /// Waits the clip length plus the end of that frame before pooling or destroying the source.
    /// </summary>
    IEnumerator playAndDispose(AudioSource src, Action completionCallback = null)
	{
		src.Play();
		yield return new WaitForSeconds(src.clip.length);
		yield return new WaitForEndOfFrame();
		
		if(exhausted.Count < maxExhaustedSources)
		{
			exhausted.Add(src);
		}else{
			Destroy(src);
		}

		if(completionCallback != null)
		{
            completionCallback();
		}
	}

	/// <summary>
	/// The clip is reloaded only when its name differs, and it is loaded even with music off; with
	/// music on, playback restarts at full volume.
	/// </summary>
	public static void PlayMainMusic(string clipName)
	{
		if(AudioManager.Instance.mainMusicSource.clip == null || !_instance.mainMusicSource.clip.name.Equals(clipName))
		{
			_instance.mainMusicSource.clip = Resources.Load(_instance.resourcesRootFolder + "/Music/" + clipName) as AudioClip;
		}

        if (AudioManager.Instance.isMusicOn) { 
            _instance.mainMusicSource.volume = 1.0f;
		    _instance.mainMusicSource.loop = true;
		    _instance.mainMusicSource.Play();
        }
	}

	public static void StopMainMusic()
	{
        _instance.StartCoroutine(_instance.fadeOut(_instance.mainMusicSource, 1.5f));
	}

	public static void PauseMainMusic()
	{
		_instance.StartCoroutine(_instance.pauseFadeOut(_instance.mainMusicSource, 1.5f, 0));
	}

	/// <summary>
	/// Rewinds by the 1.5 s fade length, clamped at 0: at 10 s playback resumes from 8.5 s, at 1 s
	/// from 0.
	/// </summary>
	public static void UnpauseMainMusic()
	{
		_instance.mainMusicSource.time = _instance.mainMusicSource.time >= 1.5f ? (_instance.mainMusicSource.time -= 1.5f) : 0 ;
		_instance.StartCoroutine(_instance.resumeFadeIn(_instance.mainMusicSource, 1.5f, 1));
	}

	/// <summary>
	/// An existing key makes this do nothing. A stopping loop keeps its key until its fade ends, so
	/// restarting it during the fade is ignored.
	/// </summary>
	public static void PlayLoop(string loopKey, string clipName, string folder = "Sound")
	{
		if(AudioManager.Instance.isAudioOn)
		{
			if(!AudioManager.Instance.mappedSounds.ContainsKey(loopKey))
			{
				AudioSource src = _instance.GetFreeAudioSource();
				src.volume = 1.0f;
				src.loop = true;
				src.clip = Resources.Load(_instance.resourcesRootFolder + "/" + folder + "/" + clipName) as AudioClip;
				_instance.mappedSounds.Add(loopKey, src);
                src.Play();
            }
		}
	}

	/// <summary>
	/// The callback stops the source, frees the key and pools or destroys the source; with fadeOut
	/// it runs once volume reaches 0, about 0.67 s from full volume.
	/// </summary>
	public static void StopLoop(string loopKey, bool fadeOut = true)
	{
		if(AudioManager.Instance.mappedSounds.ContainsKey(loopKey))
		{
			AudioSource src = _instance.mappedSounds[loopKey];
			
			Action callback = () => 
			{ 
				src.Stop();
				_instance.mappedSounds.Remove(loopKey);

				if(_instance.exhausted.Count < _instance.maxExhaustedSources)
				{
					src.loop = false;
					_instance.exhausted.Add(src);
				}else{
					Destroy(src);
				}
			};

			if(fadeOut)
			{
				_instance.StartCoroutine(_instance.fadeOut(src, 1.5f, 0, callback));
			}else{
				callback();
			}
		}
	}

	/// <summary>
	/// During a fading stop this still returns true, because the source is still playing and
	/// looping.
	/// </summary>
	public static bool IsPlayingLoop(string loopKey)
	{
		return (AudioManager.Instance.mappedSounds.ContainsKey(loopKey) &&
			_instance.mappedSounds[loopKey].isPlaying &&
			_instance.mappedSounds[loopKey].loop);
	}

	public static void PlayMusicParallel(string clipName, string folder = "Music")
	{
		if(AudioManager.Instance.secMusicSource.clip == null || !_instance.secMusicSource.clip.name.Equals(clipName))
		{
			_instance.secMusicSource.clip = Resources.Load(_instance.resourcesRootFolder + "/" + folder + "/" + clipName) as AudioClip;
		}

        if (AudioManager.Instance.isMusicOn) { 
            _instance.secMusicSource.volume = 1.0f;
		    _instance.secMusicSource.loop = true;
		    _instance.secMusicSource.Play();
        }
	}

	public static void StopParallelMusic()
	{
		_instance.StartCoroutine(_instance.fadeOut(_instance.secMusicSource, 1.5f));
	}

	/// <summary>
	/// Covers every AudioSource on this object, pooled and keyed ones included; music fades while
	/// the rest stop at once, and keyed loops stay in mappedSounds.
	/// </summary>
	public void StopAllAudio()
	{
		AudioSource[] allSources = GetComponents<AudioSource>();
		foreach(AudioSource src in allSources)
		{
			if(src == secMusicSource)
			{
				StopParallelMusic();
			}else if(src == mainMusicSource)
			{
				StopMainMusic();
			}else{
				src.Stop();
			}
		}
	}

	/// <summary>
	/// Lowers volume by deltaTime times fadeOutFactor each frame, then sets it to exactly
	/// finalVolume, since the last step usually overshoots.
	/// </summary>
	IEnumerator fadeOut(AudioSource src, float fadeOutFactor, float finalVolume = 0, Action fadeOutCallback = null)
	{
		while(src.volume > Mathf.Max(finalVolume, 0))
		{
			src.volume -= (Time.deltaTime * fadeOutFactor);
			yield return null;
		}

		src.volume = finalVolume;

		if(finalVolume == 0 && StopOnFadeOut)
		{
			src.Stop();
		}

		if(fadeOutCallback != null)
		{
			fadeOutCallback();
		}
	}

	/// <summary>
	/// A stopped source starts at volume 0; a playing one rises from its current volume.
	/// </summary>
	IEnumerator fadeIn(AudioSource src, float fadeInFactor, float finalVolume = 1)
	{
		if(!src.isPlaying)
		{
			src.volume = 0;
			src.Play();
		}

		while(src.volume < Mathf.Min(finalVolume, 1))
		{
			src.volume += (Time.deltaTime * fadeInFactor);
			yield return null;
		}
		src.volume = finalVolume;
	}

	/// <summary>
	/// Same as fadeOut but pauses, keeping the playback position for resumeFadeIn.
	/// </summary>
	IEnumerator pauseFadeOut(AudioSource src, float fadeOutFactor, float finalVolume = 0, Action fadeOutCallback = null)
	{
		while(src.volume > Mathf.Max(finalVolume, 0))
		{
			src.volume -= (Time.deltaTime * fadeOutFactor);
			yield return null;
		}
		
		src.volume = finalVolume;
		
		if(finalVolume == 0 && StopOnFadeOut)
		{
			src.Pause();
		}
		
		if(fadeOutCallback != null)
		{
			fadeOutCallback();
		}
	}
	
	IEnumerator resumeFadeIn(AudioSource src, float fadeInFactor, float finalVolume = 1)
	{
		if(!src.isPlaying)
		{
			src.volume = 0;
			src.UnPause();
		}
		
		while(src.volume < Mathf.Min(finalVolume, 1))
		{
			src.volume += (Time.deltaTime * fadeInFactor);
			yield return null;
		}
		src.volume = finalVolume;
	}
}
