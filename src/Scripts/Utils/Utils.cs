/*
 * Holds static game state shared by all scripts, and plays a sound effect only when IS_VOICE
 * equals 1.
 */
using UnityEngine;

public class Utils {
	
	public static int GAME_MODEL= 0;   // 0道一条街   1竞速   2滑！
	public static bool IS_GAMEOVER = false;
	public static bool IS_GUIDE = false;
	public static bool IS_WIN = false;	
	
	//竞速的时间和步数
	public static float PLAYING_TIME = 0f;
	public static int LIMIT_NUMBERS = 0;

	//滑
	public static int STREET_NUMBERS = 0;
	public static int IS_VOICE = 0;
	
	public static void PlayMusic(AudioClip sound){
		
		// Any other value of IS_VOICE leaves the clip silent.
		if (Utils.IS_VOICE == 1) {
		   AudioSource.PlayClipAtPoint(sound,Vector3.zero);			
		}
	}

}
