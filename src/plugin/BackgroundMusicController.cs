/*
 * Keeps a single background-music AudioSource alive across scene loads. Instance finds or creates
 * the controller, and Awake keeps the first one, destroys duplicates and calls Setup to attach a
 * looping source. Play follows the main camera and restarts only for a new clip, while
 * CheckBGMusicState applies the stored on/off setting.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour {
	private static BackgroundMusicController instance;
	public static BackgroundMusicController Instance
	{
		get 
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(BackgroundMusicController)) as BackgroundMusicController;
				if(instance == null)
				{
					instance = new GameObject("BackgroundMusicController").AddComponent< BackgroundMusicController >();
				}
			}
			return instance;
		}
	}
	private AudioSource audioSrc;
	private float volume;
	void Awake()
	{
		Debug.Log ("awake+++++++BackgroundMusicController");
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			// Returning skips Setup on the duplicate being destroyed.
			return;
		}
		Setup();
	}
	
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
			audioSrc.loop = true;
			// Volume is applied only when the source is newly added here; an existing AudioSource
			// keeps its own settings.
			CheckBGMusicState();
		}
	}

	public void Play(AudioClip clip)
	{
		if (!GetComponent<AudioSource>().isPlaying) {
			ChangePositionAndLoud();
			audioSrc.clip = clip;
			audioSrc.Play();
		} else {
			ChangePositionAndLoud();
			// Asking for the clip already playing leaves playback running without a restart.
			if (GetComponent<AudioSource>().clip != clip)
			{
				audioSrc.Stop();
				audioSrc.clip = clip;
				audioSrc.Play();
			}
		}
	}

	public void ChangePositionAndLoud()
	{
		GameObject cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");
		gameObject.transform.position = cameraTemp.transform.position;
		if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn) {
			if(Application.loadedLevelName == "GameScene")
			{
				audioSrc.volume = 0.4f;
			}else{
				audioSrc.volume = 0.4f;
			}
			volume = audioSrc.volume;
		}
	}

	public void ChangePosition()
	{
		GameObject cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");
		gameObject.transform.position = cameraTemp.transform.position;
	}

	public void CheckBGMusicState()
	{
		if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn) {
			// volume stays 0 until ChangePositionAndLoud records a level, so 0.3 is used before
			// any Play call.
			if(volume == 0){
				audioSrc.volume = 0.3f;
			}else{
				audioSrc.volume = volume;
			}
		} else {
			audioSrc.volume = 0;
		}
	}
}
