/*
 * Runs the title screen. It restores the stored sound setting, lets button taps or swipes pick a
 * game mode, and fades a tag sprite out on request. Picking a mode writes Utils.GAME_MODEL and
 * raises the guide event. This class's own guide handler hides the title and disables the
 * component, and OnDisable then unhooks the button and swipe handlers. The restart event
 * re-enables the component, so OnEnable hooks them again.
 */
using UnityEngine;
using System.Collections;

public class Title : MonoBehaviour {
	
	public tk2dUIItem classic_btn,streets_btn,limit_btn,share_btn,top_btn,voice_btn,noVoice_btn,double_btn;
	public GameObject title;
	
	/// <summary>
	/// onClick plays entries 0 to 5, so this array needs at least six clips or those clicks throw
	/// an index error.
	/// </summary>
	public AudioClip[] btn_sounds;
	public tk2dSprite tag;
	
	/// <summary>
	/// Also the stop flag for the alpha coroutine: clearing it ends the fade loop at its next
	/// check.
	/// </summary>
	public bool isClicked=false;
	
	// Use this for initialization
	void Start () {
		// These are hooked in Start, not OnEnable, so they stay live while the component is
		// disabled; this lets GameRestart turn it back on.
		GameEventManager.GameGuide += GameGuide;
		GameEventManager.GameRestart += GameRestart;
		
		//声音的状态
		if (!PlayerPrefs.HasKey ("voice")) {
			// A first run defaults to sound on (1).
			PlayerPrefs.SetInt("voice", 1);
		}
		Utils.IS_VOICE =  PlayerPrefs.GetInt ("voice");
		
		// The two toggles are shown one at a time, and the visible one switches to the opposite
		// state, so with sound on the mute button is shown.
		if (Utils.IS_VOICE == 1 ) {
			voice_btn.gameObject.SetActive(false);
			noVoice_btn.gameObject.SetActive(true);			
		}else{
			voice_btn.gameObject.SetActive(true);
			noVoice_btn.gameObject.SetActive(false);			
		}
		
		// The tag starts fully transparent until a fade is started.
		tag.color=new Color(tag.color.r,tag.color.g,tag.color.b,0);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.Escape)) {			
			Application.Quit();
		}
		
		if (Input.GetKeyDown (KeyCode.Menu)) {	
			
		}
	}
	
	void GameGuide(){
		title.SetActive(false);
		// Disabling runs OnDisable, so buttons and swipes stop responding during play, and Update
		// stops checking Escape.
		enabled=false;
	}
	
	void GameRestart(){
		tag.color=new Color(tag.color.r,tag.color.g,tag.color.b,0);
		// Clearing isClicked stops any fade still running.
		isClicked=false;
		title.SetActive(true);
		enabled=true;
	}
	
	void OnEnable(){
		classic_btn.OnClickUIItem += onClick;
		streets_btn.OnClickUIItem += onClick;
		limit_btn.OnClickUIItem += onClick;
		
		share_btn.OnClickUIItem +=onClick;
		top_btn.OnClickUIItem +=onClick;
		
		voice_btn.OnClickUIItem +=onClick;
		noVoice_btn.OnClickUIItem +=onClick;
		double_btn.OnClickUIItem +=onClick;
		
		FingerGestures.OnFingerSwipe += OnFingerSwipe;
	}
	
	void OnDisable(){
		classic_btn.OnClickUIItem -= onClick;
		streets_btn.OnClickUIItem -= onClick;
		limit_btn.OnClickUIItem -= onClick;	
		share_btn.OnClickUIItem -=onClick;
		top_btn.OnClickUIItem -=onClick;	
		voice_btn.OnClickUIItem -=onClick;
		noVoice_btn.OnClickUIItem -=onClick;
		double_btn.OnClickUIItem -=onClick;
		
		FingerGestures.OnFingerSwipe -= OnFingerSwipe;
	}
	
	
	void onClick(tk2dUIItem clickUIItem){
		
		// Branches match on GameObject names, so renaming a button in the scene silently drops its
		// action. Classic sets mode 2, Limit 1, Street 0.
		if (clickUIItem.name == "ClassicButton") {
			Utils.GAME_MODEL = 2;	
			GameEventManager.TriggerGameGuide ();
			Utils.PlayMusic(btn_sounds[0]);		
		}else if (clickUIItem.name == "LimitButton") {			
			Utils.GAME_MODEL = 1;	
			GameEventManager.TriggerGameGuide ();	
			Utils.PlayMusic(btn_sounds[1]);
		}else if (clickUIItem.name == "StreetButton") {
			Utils.GAME_MODEL = 0;	
			GameEventManager.TriggerGameGuide ();	
			Utils.PlayMusic(btn_sounds[2]);  
		}else if (clickUIItem.name == "ShareButton") {
			Debug.Log("ShareButton");
			Utils.PlayMusic(btn_sounds[3]);  
		    EasySDK.CallShare("我在这儿滑腻妹子，你造吗~~~");
		}else if (clickUIItem.name == "TopButton") {
			Utils.PlayMusic(btn_sounds[4]);  
		}else if (clickUIItem.name == "VoiceButton") {
			
			Utils.IS_VOICE = 1;	
			voice_btn.gameObject.SetActive(false);
			noVoice_btn.gameObject.SetActive(true);			
			
			PlayerPrefs.SetInt("voice", Utils.IS_VOICE );	
			
			Utils.PlayMusic(btn_sounds[5]);  
			
		}else if (clickUIItem.name == "NoVoiceButton") {
			
			Utils.IS_VOICE = 0;	
			voice_btn.gameObject.SetActive(true);
			noVoice_btn.gameObject.SetActive(false);
						
			PlayerPrefs.SetInt("voice", Utils.IS_VOICE );			

			
		}else if (clickUIItem.name == "DoubleButton") {
		    // Restarts the tag fade from full opacity.
		    StartCoroutine(alpha());			
		}

		
	}
	
	private void OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
		// Swipes mirror the buttons: Down picks mode 1, Left 0, Right 2.
		if (direction == FingerGestures.SwipeDirection.Down){
			Utils.GAME_MODEL = 1;
			GameEventManager.TriggerGameGuide ();	
		}

		if (direction == FingerGestures.SwipeDirection.Left){
			Utils.GAME_MODEL = 0;
			GameEventManager.TriggerGameGuide ();	
		}
		if (direction == FingerGestures.SwipeDirection.Right){
			Utils.GAME_MODEL = 2;
			GameEventManager.TriggerGameGuide ();	
		}
		
		if (direction == FingerGestures.SwipeDirection.Up){
			isClicked=false;
			StartCoroutine(alpha());			
		}
		
	}
	
	/// <summary>
	/// Sets alpha to 1, then lowers it by 0.1 every 0.1 s while isClicked holds, so the tag
	/// disappears in about ten steps (roughly one second).
	/// </summary>
	IEnumerator alpha(){
		tag.color=new Color(tag.color.r,tag.color.g,tag.color.b,1);	
		
		isClicked=true;
		
		while (tag.color.a>0 && isClicked) {			
			tag.color=new Color(tag.color.r,tag.color.g,tag.color.b,tag.color.a -0.1f);	
			yield return new WaitForSeconds(0.1f);
		}
		
	}
}
