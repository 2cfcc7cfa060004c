/*
 * Plays background music and one-shot sound effects through one manager object that is found or
 * created on demand. On/off flags and volumes live in static fields, so they outlive any single
 * manager. Each public setter stores its value and then applies it. The first manager's Start
 * loads the background clip, and later managers reapply the stored settings instead. Sound effects
 * are spawned as children of the manager and named after their clip, which is how the stop, pause
 * and resume calls find them again.
 */
using UnityEngine;
using System;
using GarreBex.Unity;

/// <summary>
/// 音乐管理类
/// </summary>
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Start that runs; because it is static, later managers reapply the stored
	/// settings instead of loading the clip again.
	/// </summary>
	private static bool isInit;
	private static AudioSource bgMusic;
    /// <summary>
    /// Snapshot taken in Awake of every AudioSource in the scene except the background source; the
    /// sound on/off and volume setters act only on these.
    /// </summary>
    private AudioSource[] sounds;

	private static bool state_bgMusic=true;
	private static float volume_bgMusic=0.2f;
	private static bool state_sound=true;
	private static float volume_sound=0.2f;

	private static AudioManager instance;
	/// <summary>
	/// Returns the scene's existing manager if there is one; otherwise it creates a new object to
	/// host it.
	/// </summary>
	private static AudioManager Instance {
		get {
			if(instance == null)
			{
				instance = FindObjectOfType <AudioManager>(); 
			}
			if(instance == null)
			{
				instance = new GameObject(typeof(AudioManager).FullName).AddComponent<AudioManager>();
			}
			return instance;
		}
	}

	private static AudioSource BgMusic
	{
		get
		{
			// Created on first access with playOnAwake off, so it plays only when a state change
			// or the load callback starts it.
			if(bgMusic == null)
			{
			    bgMusic = new GameObject("Bg Music").AddComponent<AudioSource>();
				bgMusic.playOnAwake = false;
				bgMusic.AddComponent<DontDestroyGameObject>();
			}
			return bgMusic;
		}
	}

	/// <summary>
	/// 播放背景音乐
	/// </summary>
	/// <param name="onOrOff"> true 播放背景音乐  false  关闭背景声音 </param>
	public static void SetBgMusicState(bool onOrOff)
	{
		state_bgMusic = onOrOff;
		ApplyBgMusicState (onOrOff);
	}

	/// <summary>
	/// 调节背景音乐大小
	/// </summary>
	/// <param name="volume"> 大小 </param>
	public static void SetBgMusicVolume(float volume)
	{
		volume_bgMusic = volume;
		ApplyBgMusicVolume (volume);
	}

	private void ReloadBgMusicState()
	{
		// Volume is applied before the state so playback starts at the stored level.
		ApplyBgMusicVolume (volume_bgMusic);
		ApplyBgMusicState (state_bgMusic);
	}
	private static void ApplyBgMusicState(bool onOrOff)
	{
		if(BgMusic == null)
			return;
		if(onOrOff)
		{
			BgMusic.Play ();
		}
		else
		{
			BgMusic.Stop();
		}
	}

	private static void ApplyBgMusicVolume(float volume)
	{
		if(BgMusic != null)
			BgMusic.volume = volume;
	}

	/// <summary>
	///  播放音效
	/// </summary>
	/// <param name="onOrOff"> true 开启音效 false 关闭音效 </param>
	public static void SetSoundState(bool onOrOff)
	{
		state_sound = onOrOff;
		ApplySoundState (onOrOff);
	}	
	/// <summary>
	/// 调节音效大小
	/// </summary>
	/// <param name="volume"> 大小 </param>
	public static void SetSoundVolume(float volume)
	{
		volume_sound = volume;
		ApplySoundVolume (volume);
	}

	public static AudioSource PlaySound(AudioClip audioClip,bool loop=false)
	{
		return PlaySound (audioClip, 1, loop);
	}


	/// <summary>
	/// Returns null when sounds are off or the clip is null, so callers must check the result.
	/// </summary>
	public static AudioSource PlaySound(AudioClip audioClip,float pitch,bool loop=false)
	{
		if(state_sound==false)
			return null;
		if(audioClip == null)
			return null;
		var go = new GameObject(audioClip.name, typeof(AudioSource));
		go.SetParent ( Instance.transform);
		AudioSource audioSource = go.GetComponent <AudioSource>();
		audioSource.clip = audioClip;
		audioSource.playOnAwake = false;
		audioSource.loop = loop;
		audioSource.pitch = pitch;
		audioSource.Play();
		// One-shot sources are destroyed a second after the clip's length; a 2.5 s clip is removed
		// after 3.5 s. Looping sources stay until StopSound.
		if(loop == false){
			GarreBex.Unity.SmartTimer.Subscribe (audioClip.length + 1, false)
				.OnComplete (() => Destroy (go)).Start();
		}
		return audioSource;
	}
	
	public static void StopSound (AudioClip audioClip)
	{
		// Find matches a child by clip name and takes the first one, so with several copies of the
		// same clip only one is stopped.
		Transform transForm = Instance.transform.Find (audioClip.name);
		if (transForm == null)
			return;
		transForm.GetComponent <AudioSource>().Stop();
		Destroy (transForm.gameObject);
	}
	
	public static void UnPauseSound (AudioClip audioClip)
	{
		Transform transForm = Instance.transform.Find (audioClip.name);
		if (transForm == null)
			return;
		transForm.GetComponent <AudioSource>().UnPause();
	}
	
	public static void PauseSound (AudioClip audioClip)
	{
		Transform transForm = Instance.transform.Find (audioClip.name);
		if (transForm == null)
			return;
		transForm.GetComponent <AudioSource>().Pause();
	}

	public static void PlaySound(AudioSource audioSource)
	{
		if(state_sound == false)
			return;
		audioSource.Play();		
	}

	public static void StopSound (AudioSource audioSource)
	{
		if(state_sound == false)
			return;
		audioSource.Stop();
	}

	private void ReloadSoundState()
	{
		ApplySoundState (state_sound);
	}

	private static void ApplySoundState(bool onOrOff)
	{
		if(onOrOff)
		{
			foreach (var audioSource in Instance.sounds) {
				audioSource.volume=volume_sound;
			}
		}
		else
		{
			foreach (var audioSource in Instance.sounds) {
				audioSource.volume=0.0f;
			}

		}
	}

	private static void ApplySoundVolume(float volume)
	{
		// While sound is off the sources stay muted; the new volume applies when it is turned on.
		foreach (var audioSource in Instance.sounds) {
			audioSource.volume = state_sound ? volume : 0.0f;
		}
	}

	private void Awake()
	{
		var allAudioSource = FindObjectsOfType<AudioSource>();
		// Reading BgMusic here creates the background source if needed, so it exists before the
		// filter and is left out of the sound list.
		sounds = Array.FindAll (allAudioSource, x => x != BgMusic);
	}

    private void Start()
    {
		if(!isInit)
		{
			InitBgMusic();
			isInit = true;
		}
		else
		{
			ReloadBgMusicState();
			ReloadSoundState();
		}
    }


    private void InitBgMusic()
    {
      // Loading finishes in a callback, and the clip plays only if music is still on at that
      // moment, so turning music off during loading keeps it silent.
      U3DToWebGL.LoadAudioFromStreamingAssets("Audios/背景音乐.ogg", clip => {
          BgMusic.clip = clip;
          if (state_bgMusic == true)
              BgMusic.Play();
      });
    }
}
