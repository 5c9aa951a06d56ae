/*
 * Runs the tutorial screen shown before a round. The GameGuide event enables it, looks up the
 * child objects, builds the iTween move and scale settings and sets Utils.IS_GUIDE. While IS_GUIDE
 * is set, Update replays a finger animation every half second, four times over the correct row and
 * then four times over the wrong one, switching which label is red. A tap during the guide raises
 * the start event, and GameStart hides the guide, disables the component and clears IS_GUIDE.
 */
using UnityEngine;
using System.Collections;

public class Guide : MonoBehaviour {

    public GameObject guide;
    public tk2dSprite guideText;

    /// <summary>
    /// Demonstrations left in the current phase, reset to 4 at each switch between the correct and
    /// the wrong phase.
    /// </summary>
    private int times = 4;
    private Transform finger;
    private Transform right_text_black;
    private Transform right_text_red;
    private Transform error_text_black;
    private Transform error_text_red;
    private Transform start_text;
    private Vector3 finger_start_right;
    private Vector3 finger_end_right;
    private Vector3 finger_end_error;
    private Vector3 finger_start_error;
    private Vector3[] right_path;
    private Vector3[] error_path;
    private Hashtable right_args;
    private Hashtable error_args;
    private Hashtable scale_args;
    /// <summary>
    /// Time of the last demonstration, used to space them half a second apart.
    /// </summary>
    private float off_set;
    /// <summary>
    /// False while the correct swipe is demonstrated, true while the wrong one is.
    /// </summary>
    private bool is_error;
	// Use this for initialization
	void Start () {
        GameEventManager.GameGuide += GameGuide;
        GameEventManager.GameStart += GameStart;
	}
	
	// Update is called once per frame
	void Update () {
	    // GameGuide sets off_set to the opening time, so the first demonstration starts half a
	    // second after the guide appears.
	    if (Utils.IS_GUIDE&&Time.time-off_set>0.5f)
	    {
	        if (!is_error)
	        {
	            error_text_red.gameObject.SetActive(false);
                error_text_black.gameObject.SetActive(true);
	            right_text_red.gameObject.SetActive(true);
                right_text_black.gameObject.SetActive(false);
                // The finger is snapped back to the path start before each tween, so every run
                // replays from the same point instead of from where the last one ended.
                finger.position = finger_start_right;
                iTween.MoveTo(finger.gameObject, right_args);
                times--;
                if (times==0)
                {
                    is_error = true;
                    times = 4;
                }
	        }
	        else
	        {
	            right_text_red.gameObject.SetActive(false);
	            right_text_black.gameObject.SetActive(true);
	            error_text_red.gameObject.SetActive(true);
	            error_text_black.gameObject.SetActive(false);
	            // The wrong-row demonstration starts at the right end, because error_path runs
	            // from x 0.8 back to -1.7.
	            finger.position = finger_end_error;
                iTween.MoveTo(finger.gameObject, error_args);
	            times--;
	            if (times == 0)
	            {
	                is_error = false;
	                times = 4;
	            }
	        }
            off_set = Time.time;
	    }
	
	}
    /// <summary>
    /// Taps are listened for only while enabled, and OnFingerTap also checks IS_GUIDE before
    /// starting the game.
    /// </summary>
    void OnEnable()
    {
        FingerGestures.OnFingerTap += OnFingerTap;
    }


    void OnDisable()
    {
        FingerGestures.OnFingerTap -= OnFingerTap;

    }
    void OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
        if (Utils.IS_GUIDE)
        {
            Debug.Log("start");
            GameEventManager.TriggerGameStart();
        }
    }
    /// <summary>
    /// Must run before Update or TextAni touch the transforms; the children are found by exact
    /// name.
    /// </summary>
    void initItween()
    {
        finger = guide.transform.FindChild("Fingure");
        right_text_black = guide.transform.FindChild("RightTextBlack");
        right_text_red = guide.transform.FindChild("RightTextRed");
        error_text_black = guide.transform.FindChild("ErrorTextBlack");
        error_text_red = guide.transform.FindChild("ErrorTextRed");
        start_text = guide.transform.FindChild("Start");
        // Both paths run along x from -1.7 to 0.8 over 0.3 s, at height 2.2 for the correct row
        // and 0.1 for the wrong row.
        finger_start_right = new Vector3(-1.7f,2.2f,-1f);
        finger_end_right = new Vector3(0.8f, 2.2f, -1f);
        right_path =new Vector3[2];
        right_path[0]=finger_start_right;
        right_path[1]=finger_end_right;
        right_args = new Hashtable();
        right_args.Add("path", right_path);
        right_args.Add("time", 0.3f);
        error_path =new Vector3[2];
        finger_start_error = new Vector3(-1.7f, 0.1f, -1f);
        finger_end_error = new Vector3(0.8f, 0.1f, -1f);
        error_path[0] = finger_end_error;
        error_path[1] = finger_start_error;
        error_args = new Hashtable();
        error_args.Add("path",error_path);
        error_args.Add("time", 0.3f);

        // One looping scale setting is shared by the start label and both red labels.
        scale_args = new Hashtable();
        scale_args.Add("looptype", iTween.LoopType.loop);
        scale_args.Add("scale",new Vector3(0.9f,0.9f,1f));
        scale_args.Add("time", 0.4f);
    }
    void TextAni()
    {
        // ScaleFrom loops from 0.9 scale back to each label's current size, so the red labels
        // pulse.
        iTween.ScaleFrom(right_text_red.gameObject,scale_args);
        iTween.ScaleFrom(error_text_red.gameObject, scale_args);
    }
    void GameGuide()
    {
        this.enabled = true;
        guide.SetActive(true);
        string sprite_name = string.Empty;
        if (Utils.GAME_MODEL == 1)
        {
            sprite_name = "LimitText";
        }
        if (Utils.GAME_MODEL == 0)
        {
            sprite_name = "StreetText";
        }
        if (Utils.GAME_MODEL == 2)
        {
            sprite_name = "ClassicText";
        }
        guideText.SetSprite(sprite_name);
        initItween();
        iTween.ScaleTo(start_text.gameObject,scale_args);
        TextAni();
        is_error = false;
        // initItween fills the transforms and args before the tweens use them, and IS_GUIDE is set
        // last so Update only runs once everything exists.
        off_set = Time.time;
        Utils.IS_GUIDE = true;
    }
    void GameStart()
    {
        guide.SetActive(false);
        this.enabled = false;
        Utils.IS_GUIDE = false;
    }
}
