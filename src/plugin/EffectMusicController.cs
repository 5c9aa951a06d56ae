/*
 * Keeps a single sound-effect AudioSource alive across scene loads, using the same find-or-create
 * singleton pattern as the music controller. The surviving instance loads the button_click clip
 * from Resources. Play and PlayButtonAudio move the object to the main camera and fire clips with
 * PlayOneShot, so overlapping effects do not cut each other off. CheckSoundEffectState sets the
 * volume from the stored on/off setting.
 */
using UnityEngine;

public class EffectMusicController : MonoBehaviour {
	private static EffectMusicController instance;
	public static EffectMusicController Instance
	{
		get 
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(EffectMusicController)) as EffectMusicController;
				if(instance == null)
				{
					instance = new GameObject("AudioController").AddComponent< EffectMusicController >();
				}
			}
			return instance;
		}
	}
	
	private GameObject cameraTemp = null;
	private AudioSource audioSrc;
	AudioClip buttonAudioClip;
	void Awake()
	{
		cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			// Only the instance that survives loads this clip.
			buttonAudioClip = Resources.Load("button_click") as AudioClip;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		Setup();
	}
	
	// Use this for initialization
	private void Setup()
	{
		if(audioSrc == null)
		{
			audioSrc = this.gameObject.GetComponent<AudioSource>();
		}
		if(audioSrc == null)
		{
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			// Volume is set only when the AudioSource is newly added here.
			CheckSoundEffectState();
		}
	}
	
	// 播放声音
	public void Play(AudioClip clip)
	{
		if (camera == null) {
			cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");
		}
		gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot (clip);
	}
	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		audioSrc.Stop();
	}

	public void PlayButtonAudio()
	{
		if (camera == null) {
			cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");
		}
		gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot (buttonAudioClip);
	}
	

	public void CheckSoundEffectState()
	{
		if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn) {
			// When enabled, effects play at half volume; otherwise they are muted with 0.
			audioSrc.volume = 0.5f;
		} else {
			audioSrc.volume = 0;
		}
	}
}
