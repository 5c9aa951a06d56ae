/*
 * Shows the results panel after a round ends. refresh picks the background by game mode and shows
 * either the score or the failure marker. It compares the result with the best stored in
 * PlayerPrefs under a key for that mode, and saves it and shows the record badge when it is
 * beaten. The component stays disabled until refresh enables it, so Update polls Escape and Menu
 * only while the panel is up. Buttons and those keys raise the shared start or restart events,
 * whose handlers here hide the panel and disable the component again.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{

    public tk2dSprite bg_sprite;
    public GameObject endgame;
    public tk2dUIItem share_btn;
    public tk2dUIItem again_btn;
    public tk2dUIItem home_btn;
    public tk2dTextMesh score;
    public tk2dTextMesh history;
    public AudioClip chrees;
    //音效顺序：分享，首页，再来
    public AudioClip[] btn_sounds;
    private Transform failed;
    private Transform new_record;

    /// <summary>
    /// Best results cached from PlayerPrefs. Classic holds whole hundredths of a second, where
    /// lower is better. Street and limit hold counts, where higher is better.
    /// </summary>
    private int top_classic;
    private int top_street;
    private int top_limit;

    void Start()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameRestart += GameRestart;
        // Seeds every record key with zero on first launch so later GetInt reads find them; for
        // classic a stored zero means no time has been set yet.
        if (!PlayerPrefs.HasKey("first"))
        {
            PlayerPrefs.SetInt("first",0);
            PlayerPrefs.SetInt("classic",0);
            PlayerPrefs.SetInt("street", 0);
            PlayerPrefs.SetInt("limit", 0);
        }
        // Kept disabled so Update ignores keys until refresh shows the panel.
        this.enabled = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameEventManager.TriggerGameStart();
        }
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            GameEventManager.TriggerGameRestart();
        }
    }

    /// <summary>
    /// Button handlers are attached only while the component is enabled, that is while the panel is
    /// shown, and OnDisable detaches the same handler.
    /// </summary>
    void OnEnable()
    {
        share_btn.OnClickUIItem += onClick;
        again_btn.OnClickUIItem += onClick;
        home_btn.OnClickUIItem += onClick;

    }

    void OnDisable()
    {
        share_btn.OnClickUIItem -= onClick;
        again_btn.OnClickUIItem -= onClick;
        home_btn.OnClickUIItem -= onClick;
    }

    /// <summary>
    /// All three buttons share this handler and are told apart by their GameObject name; a click
    /// whose name matches none of them does nothing.
    /// </summary>
    void onClick(tk2dUIItem clickUIItem)
    {
        if (clickUIItem.name == "ShareButton")
        {
            string tail = null;
            Utils.PlayMusic(btn_sounds[0]);
            if (Utils.GAME_MODEL == 2)
            {
                // The time is turned into whole hundredths and split without zero padding: 12.345
                // s gives 1234, printed as 12'34'', and 12.05 s prints as 12'5''.
                int temp = (int)(Utils.PLAYING_TIME * 100);
                tail = "我刚才在滑你姐经典模式中花了" + temp / 100 +"'"+temp%100+"''时间";
            }
            if (Utils.GAME_MODEL == 1)
            {
                tail = "我刚才在滑你姐限时模式中狂摘" + Utils.LIMIT_NUMBERS + "分";
            }
            if (Utils.GAME_MODEL == 0)
            {
                tail = "我刚才在滑你姐街机模式中怒拿"+Utils.STREET_NUMBERS+"分，有种来战！";
            }
           // If GAME_MODEL is outside 0 to 2 the tail stays null, which concatenates as empty, so
           // only the fixed prefix is shared.
           EasySDK.CallShare("滑什么滑？滑你妹，不滑你姐，"+tail);
        }
        if (clickUIItem.name == "HomeButton")
        {
            Utils.PlayMusic(btn_sounds[1]);
            GameEventManager.TriggerGameRestart();
        }
        if (clickUIItem.name == "AgainButton")
        {
            Utils.PlayMusic(btn_sounds[2]);
            GameEventManager.TriggerGameStart();
        }
    }
    /// <summary>
    /// GameStart and GameRestart both hide the panel and disable the component, which also detaches
    /// the button handlers through OnDisable.
    /// </summary>
    void GameStart()
    {
        this.enabled = false;
        score.gameObject.SetActive(false);
        history.gameObject.SetActive(false);
        endgame.SetActive(false);
    }
    void GameRestart()
    {
        this.enabled = false;
        score.gameObject.SetActive(false);
        history.gameObject.SetActive(false);
        endgame.SetActive(false);
    }
    /// <summary>
    /// Reached only through Invoke by its name, one second after a new record, so renaming it
    /// silently stops the cheer sound.
    /// </summary>
    void delayInvoke()
    {
        Utils.PlayMusic(chrees);
    }
    /// <summary>
    /// Called from MainGame.GameOver after the round has written IS_WIN, GAME_MODEL and the mode's
    /// result into Utils, which this method reads.
    /// </summary>
    public void refresh()
    {
        this.enabled =true;
        endgame.SetActive(true);
        // The child lookups run on every refresh and expect children named Failed and NewRecord;
        // the badge is hidden first and shown again only for a new record.
        failed = endgame.transform.FindChild("Failed");
        new_record = endgame.transform.FindChild("NewRecord");
        new_record.gameObject.SetActive(false);
        // The background is chosen by sprite index, so sprite ids 0, 1 and 2 must line up with the
        // street, limit and classic modes.
        bg_sprite.SetSprite(Utils.GAME_MODEL);
        if (Utils.IS_WIN)
        {

            score.gameObject.SetActive(true);
            failed.gameObject.SetActive(false);
            if (Utils.GAME_MODEL == 2)
            {
                int temp = (int)(Utils.PLAYING_TIME*100);
                score.text = (temp / 100)+"'"+(temp%100)+"''";
                score.Commit();
                top_classic = PlayerPrefs.GetInt("classic");
                // A lower time wins, and a stored zero counts as no record, so the first won
                // classic run always sets it. Example: stored 1500, run 1423, which saves 1423 and
                // shows 14'23''.
                if (temp<top_classic||top_classic==0)
                {
                    top_classic = temp;
                    PlayerPrefs.SetInt("classic", top_classic);
                    new_record.gameObject.SetActive(true);
                    Invoke("delayInvoke", 1f);
                }
                history.text = (top_classic / 100) + "'" + (top_classic % 100) + "''"; 
                history.Commit();
            }
            if (Utils.GAME_MODEL == 1)
            {
                score.text = string.Format("{0}", Utils.LIMIT_NUMBERS);
                score.Commit();
                top_limit = PlayerPrefs.GetInt("limit");
                // A strictly higher count is needed; equalling the stored best is not a new
                // record.
                if (top_limit < Utils.LIMIT_NUMBERS)
                {
                    top_limit = Utils.LIMIT_NUMBERS;
                    PlayerPrefs.SetInt("limit",top_limit);
                    new_record.gameObject.SetActive(true);
                    Invoke("delayInvoke", 1f);

                }
                history.text = string.Format("{0}",top_limit);
                history.Commit();
            }
            if (Utils.GAME_MODEL==0)
            {
                score.text = string.Format("{0}", Utils.STREET_NUMBERS);
                score.Commit();
                top_street = PlayerPrefs.GetInt("street");
                if (top_street < Utils.STREET_NUMBERS)
                {
                    top_street = Utils.STREET_NUMBERS;
                    PlayerPrefs.SetInt("street", top_street);
                    new_record.gameObject.SetActive(true);
                    Invoke("delayInvoke", 1f);
                }
                history.text = string.Format("{0}", top_street);
                history.Commit();
            }
           history.gameObject.SetActive(true);
        }
        else
        {
            // On a loss the failure marker shows, the score label stays hidden, and only the
            // stored best is displayed.
            failed.gameObject.SetActive(true);
            if (Utils.GAME_MODEL==0)
            {
                top_limit = PlayerPrefs.GetInt("street");
                history.text = string.Format("{0}", top_street);
                history.gameObject.SetActive(true);
            }
            if (Utils.GAME_MODEL == 1)
            {
                top_limit= PlayerPrefs.GetInt("limit");
                history.text = string.Format("{0}", top_limit);
                history.gameObject.SetActive(true);
            }
           // Classic shows its best only once one exists, since a stored zero means no time yet.
           if (Utils.GAME_MODEL==2)
           {
               top_classic = PlayerPrefs.GetInt("classic");
               if (top_classic!=0)
               {
                   history.text = (top_classic/100)+"'"+(top_classic%100)+"''";
                   history.gameObject.SetActive(true);
               }
           }
        }
    }
   
}
