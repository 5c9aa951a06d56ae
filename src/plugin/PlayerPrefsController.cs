/*
 * Holds the background-music, sound-effect and review settings as a lazily created singleton. The
 * first access to Instance loads each setting from PlayerPrefs and writes a default (audio on,
 * review off) for any missing key. The toggle methods flip the field, persist it, and for audio
 * ask the matching controller to re-check its state.
 */
using UnityEngine;


public class PlayerPrefsController 
{
	public AudioState bgMusicState;
	public AudioState soundEffectState;
	public ReviewState reviewState;
	#region keys
	const string Game_BGMusicState = "Game_BGMusicState";
	const string Game_SoundEffectState = "Game_SoundEffectState";
	const string Game_ReviewState = "Game_ReviewState";
	#endregion
	
	#region singleton
	private static PlayerPrefsController instance;
	public static PlayerPrefsController Instance
	{
		get
		{
			// Only the first access builds the object and reads prefs; later calls reuse it.
			if(instance == null)
			{
				instance = new PlayerPrefsController();
				instance.GetAllPrefs();
			}
			return instance;
		}
	}
	#endregion
	
	private void GetAllPrefs()
	{
		if (PlayerPrefs.HasKey(Game_BGMusicState)) {
			bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState);
		} else {
			bgMusicState = AudioState.turnOn;
			PlayerPrefs.SetInt(Game_BGMusicState,(int)bgMusicState);
		}
		if (PlayerPrefs.HasKey(Game_SoundEffectState)) {
			soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState);
		} else {
			soundEffectState = AudioState.turnOn;
			PlayerPrefs.SetInt(Game_SoundEffectState,(int)soundEffectState);
		}
		if (PlayerPrefs.HasKey(Game_ReviewState)) {
			reviewState = (ReviewState)PlayerPrefs.GetInt(Game_ReviewState);
		} else {
			reviewState = ReviewState.Off;
			PlayerPrefs.SetInt(Game_ReviewState,(int)reviewState);
		}
	}
	
	public void ChangeBgMusicState()
	{
		// Any value other than turnOn becomes turnOn.
		if (bgMusicState == AudioState.turnOn) {
			bgMusicState = AudioState.turnOff;
		} else {
			bgMusicState = AudioState.turnOn;
		}
		PlayerPrefs.SetInt(Game_BGMusicState,(int)bgMusicState);
		// Called after the field and the stored pref are both updated.
		BackgroundMusicController.Instance.CheckBGMusicState();
	}
	
	public void ChangeSoundEffectState()
	{
		if (soundEffectState == AudioState.turnOn) {
			soundEffectState = AudioState.turnOff;
		} else {
			soundEffectState = AudioState.turnOn;
		}
		Debug.Log(soundEffectState);
		PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);
		EffectMusicController.Instance.CheckSoundEffectState();
	}

	public void ChangeReviewState()
	{
		// One-way: this only ever switches review from Off to On, and a second call leaves it
		// unchanged.
		if(reviewState == ReviewState.Off)
		{
			reviewState = ReviewState.On;
			PlayerPrefs.SetInt(Game_ReviewState, (int)reviewState);
		}
	}
}
