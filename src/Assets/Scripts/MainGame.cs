/*
 * Runs a round of the swipe game. GameStart creates five arrow sprites, places three at fixed
 * slots and records each one's style and direction in a judging queue kept in step with the
 * on-screen queue. Each swipe takes the front arrow and its judgement together. A correct swipe
 * plays the next note and recycles the arrow; a wrong one pulses it and ends the round after two
 * seconds. Modes differ in their ending: 30 hits timed, hits within 30 seconds, or hits until a
 * second passes without a swipe.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGame : MonoBehaviour
{
    public tk2dSprite prefab;
    public GameObject mainGame;
    public GameObject title;
    public tk2dTextMesh text;
    public EndGame end;
    public AudioClip[] sound;
    public AudioClip error;
    public Music music;
    //创建箭头队列，队列数量为5，队列元素为Sprite初始状态为不激活
    private Queue<tk2dSprite> queue_arrows;
    //存储每个唯一的箭头队列
    private Queue<tk2dSprite> queue_on_screen;

    /// <summary>
    /// Slot 0 is where a cleared arrow slides to; slots 1 to 3 run from the front of the line to
    /// the back, where new arrows appear smallest.
    /// </summary>
    private Vector3[] positions;
    private Vector3[] scales;
    /// <summary>
    /// Z rotation in degrees for each direction index 0 to 3.
    /// </summary>
    private int[] directions;
    /// <summary>
    /// Hits still needed in mode 2, hits made so far in mode 0.
    /// </summary>
    private int number=30;
    /// <summary>
    /// Arrow sent to slot 0 by the previous recycle; it is hidden on the next one.
    /// </summary>
    private tk2dSprite last_recycled;
    private tk2dSprite present_item;
    private bool operation;
    /// <summary>
    /// True until the first swipe of a round, which starts the mode's timer.
    /// </summary>
    private bool is_First;
    private bool limit_start;
    /// <summary>
    /// Set by every swipe and cleared once a second by StreetModel to detect an idle second.
    /// </summary>
    private bool has_gesture;
    private bool street;
    private int limit_numbers;
    private int music_index;
    private tk2dSprite[] sprites;
    private float start_time;
    private float end_time;
    private Queue<Arrow> queue_judge; //判定箭头方向与当前手势方向
    /// <summary>
    /// Length of the mode-1 round in seconds.
    /// </summary>
    private float all_time;
    /// <summary>
    /// Indexes into sound, played one per correct swipe in order.
    /// </summary>
    private int[] music_piano;



    /// <summary>
    /// Stays disabled, and so ignores swipes, until GameStart enables it.
    /// </summary>
    void Start()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GameRestart += GameRestart;
        music = new Music();
        this.enabled = false;
    
    }
    // Update is called once per frame
    void Update()
    {
        // Escape raises restart only while a round is running, since the component is otherwise
        // disabled.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameEventManager.TriggerGameRestart();
        }
 
    }
    /// <summary>
    /// 监听手指滑动事件
    /// </summary>
    void OnEnable()
    {
        FingerGestures.OnFingerSwipe += OnFingerSwipe;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerSwipe -= OnFingerSwipe;
    }
    /// <summary>
    /// Needs GameStart to have filled the queues. Both queues are dequeued together so the front
    /// sprite and the front judgement stay paired.
    /// </summary>
    void OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        has_gesture = true;
        operation = false;
        present_item = queue_on_screen.Dequeue();
        Arrow a = queue_judge.Dequeue();
        int arrow_direction = a.GetDirection();
        int material = a.GetMaterial();
        if (is_First)
        {
            if (Utils.GAME_MODEL == 2)
            {
                start_time = Time.time;
            }
            if (Utils.GAME_MODEL == 1)
            {
                limit_start = true;
                //开始限时倒计时
                StartCoroutine(changeTime());
            }
            if (Utils.GAME_MODEL == 0)
            {
                street = true;
                //街机模式开始
                StartCoroutine(StreetModel());
            }
            is_First = false;
            //获取音乐
            music_piano = music.getMusic();
        }
        //手势向右且箭头正好向左，纵向也相同
        if (direction == FingerGestures.SwipeDirection.Right)
        {
            // Style 1 reverses the rule of style 0, so for each direction index exactly one swipe
            // is correct. Example: index 1 needs Right for style 0 and Left for style 1.
            if ((material == 0 && arrow_direction == 1) || (material == 1 && arrow_direction == 3))
            {
                operation = true;
            }
        }
        //手势向左且箭头正好向右，纵向也相同
        if (direction == FingerGestures.SwipeDirection.Left)
        {
            if ((material == 0 && arrow_direction == 3) || (material == 1 && arrow_direction == 1))
            {
                operation = true;
            }
        }
        //手势向上且箭头正好向下，横向也相同
        if (direction == FingerGestures.SwipeDirection.Up)
        {
            if ((material == 0 && arrow_direction == 2) || (material == 1 && arrow_direction == 0))
            {
                operation = true;
            }
        }
        //手势向下且箭头正好向上，横向也相同
        if (direction == FingerGestures.SwipeDirection.Down)
        {
            if ((material == 0 && arrow_direction == 0) || (material == 1 && arrow_direction == 2))
            {
                operation = true;
            }
        }
        //成功消灭箭头
        if (operation)
        {
            // Once every note of the current list has been played, the index wraps to 0 and a
            // fresh list is fetched.
            if (music_index>music_piano.Length-1)
            {
                music_index = 0;
                //再获取到一组钢琴上
                music_piano = music.getMusic();
            }
            //播放音效
            Utils.PlayMusic(sound[music_piano[music_index]]);
            music_index++;
            if (Utils.GAME_MODEL == 2)
            {
                number--;
                text.text = string.Format("{0}", number);
                text.Commit();
            }
            if (Utils.GAME_MODEL == 1)
            {
                limit_numbers++;
            }
            if (Utils.GAME_MODEL == 0)
            {
                number++;
                text.text = string.Format("{0}", number);
                text.Commit();
            }
            if (Utils.GAME_MODEL == 1||Utils.GAME_MODEL==2)
            {
                recycle();
                //整体模式游戏结束
                if (number <= 0&&Utils.GAME_MODEL==2)
                {
                    //计算最后时间
                    end_time = Time.time;
                    // In mode 2 the 30th correct swipe brings number to 0. The time stored runs
                    // from the first swipe, not from GameStart. Disabling also detaches the swipe
                    // handler, so no later swipe is judged.
                    this.enabled = false;
                    Utils.IS_WIN = true;
                    Utils.PLAYING_TIME = end_time - start_time;
                    GameEventManager.TriggerGameOver();

                }
            }
            else
            {
                recycle();
            } 
             
          
        }
        else
        {
            //未消灭，游戏结束
            Utils.PlayMusic(error);
            // The wrong arrow switches to sprite 2 or 4 depending on its style and pulses in a
            // loop until GameOver hides it.
            if (material == 0)
            {
                present_item.SetSprite(2);
            }
            else
            {
                present_item.SetSprite(4);
            }
            Hashtable args = new Hashtable();
            args.Add("scale", new Vector3(0.55f, 0.55f, 1));
            args.Add("looptype", iTween.LoopType.loop);
            args.Add("time", 0.6f);
            iTween.ScaleTo(present_item.gameObject, args);
            limit_start = false;
            street = false;
            this.enabled = false;
            // In mode 0 a miss still ends the run as a win that keeps the count reached so far;
            // the other modes record a loss.
            if (Utils.GAME_MODEL==0)
            {
                Utils.STREET_NUMBERS = number;
                Utils.IS_WIN = true;
            }
            else
            {
                Utils.IS_WIN = false;
                Debug.Log("lose");
            }
            // GameOver is delayed two seconds so the pulsing arrow stays visible. It goes through
            // Invoke by name, so DelayGameOver must keep its name.
            Invoke("DelayGameOver", 2f); 
        }
    }
    //回收最底部箭头
    public void recycle()
    {
        // Needs present_item to be the arrow just dequeued from queue_on_screen. It slides that
        // arrow to slot 0, moves the others forward one slot and fills slot 3 with a pooled sprite
        // carrying a new judgement, so three arrows are on screen again.
        if (last_recycled)
        {
            last_recycled.gameObject.SetActive(false);
        }
        iTween.MoveTo(present_item.gameObject, positions[0], 0.15f);
        iTween.ScaleTo(present_item.gameObject, scales[0], 0.15f);

        last_recycled = present_item;
        present_item.SetSprite(3);
        queue_arrows.Enqueue(present_item);
        // The count stays fixed during the loop because each sprite is dequeued and re-enqueued;
        // with two left, they move to slots 1 and 2 in order.
        for (int i = 0; i < queue_on_screen.Count; i++)
        {
            tk2dSprite temp = queue_on_screen.Dequeue();
            iTween.MoveTo(temp.gameObject, positions[i + 1], 0.15f);
            iTween.ScaleTo(temp.gameObject, scales[i + 1], 0.15f);

            queue_on_screen.Enqueue(temp);
        }
        // With five sprites and three on screen, the pool holds two between calls. Because
        // present_item was enqueued behind them, the sprite taken here is never the one just sent
        // to slot 0.
        tk2dSprite last = queue_arrows.Dequeue();
        last.gameObject.SetActive(true);
        last.transform.localScale = scales[3];
        last.transform.position = positions[3];
        LaunchArrow(last);
        queue_on_screen.Enqueue(last);
    }
    /// <summary>
    /// Timer for mode 0. StartCoroutine runs this up to its first yield inside the first swipe, so
    /// number is reset to 0 before that swipe's hit makes it 1. has_gesture is already true then,
    /// so the first check passes.
    /// </summary>
    public IEnumerator StreetModel()
    {
        number = 0;
        while (street)
        {
            if (has_gesture)
            {
            }
            else
            {
                // No swipe in the last second: the unanswered front arrow is recycled to slot 0,
                // becomes last_recycled and is then pulsed as the losing arrow.
                present_item = queue_on_screen.Dequeue();
                street = false;
                recycle();
                this.enabled = false;
                Utils.STREET_NUMBERS = number;
                Utils.IS_WIN = true;
                last_recycled.SetSprite(2);
                Hashtable args = new Hashtable();
                args.Add("scale", new Vector3(0.55f, 0.55f, 1));
                args.Add("looptype", iTween.LoopType.loop);
                args.Add("time", 0.6f);
                iTween.ScaleTo(last_recycled.gameObject, args);
                Invoke("DelayGameOver", 2f);
            }
            has_gesture = false;
            yield return new WaitForSeconds(1);
        }

    }
    /// <summary>
    /// Countdown for mode 1, resumed about every 0.01 s but at most once per frame. It stops early
    /// if a miss clears limit_start. When no time is left it stores limit_numbers as the result and
    /// raises GameOver at once.
    /// </summary>
    public IEnumerator changeTime()
    {
        int s = 29;
        int ms = 99;
        float stop = Time.time + all_time;
        while (limit_start && Utils.GAME_MODEL == 1)
        {
            text.text = s + "'" + ms+"''";
            text.Commit();
            float left = stop - Time.time;
            // The label shows the values from the previous pass. The remainder splits into whole
            // seconds and hundredths: 12.345 s left gives s 12 and ms 34.
            ms = (int)(left * 100) % 100;
            s = (int)left;
            if (left <= 0)
            {
                limit_start = false;
                Utils.IS_WIN = true;
                Utils.LIMIT_NUMBERS = limit_numbers;
                Debug.Log("limit_numbers:"+limit_numbers);
                this.enabled = false;
                GameEventManager.TriggerGameOver();
               
            }
            yield return new WaitForSeconds(0.01f);
        }

    }
    /// <summary>
    /// Reached through Invoke by name two seconds after a miss or an idle second.
    /// </summary>
    void DelayGameOver()
    {
        GameEventManager.TriggerGameOver();
    }

    /// <summary>
    /// Gives a sprite a random style and direction and queues the matching judgement. It is called
    /// in the same order sprites join queue_on_screen, which keeps the two queues paired.
    /// </summary>
    void LaunchArrow(tk2dSprite temp)
    {
        //先调整角度
        temp.transform.rotation = Quaternion.Euler(0, 0, 0);
        //初始化arrow，来描述箭头静态信息 方向，形态
        Arrow arrow = new Arrow();
        //随机箭头风格
        int temp_material = Random.Range(0, 5);
        // Random.Range(0, 5) yields 0 to 4, so style 0 comes from 2, 3 or 4, three times in five,
        // and style 1 from 0 or 1.
        if (temp_material > 1)
        {
            temp_material = 0;
        }
        else
        {
            temp_material = 1;
        }
        int temp_direction = Random.Range(0, 4);
        temp.SetSprite(temp_material);
        //箭头对应的移动方向
        temp.transform.Rotate(0f, 0f, directions[temp_direction]);
        arrow.SetDirection(temp_direction);
        arrow.SetMaterial(temp_material);
        queue_judge.Enqueue(arrow);
    }
    /// <summary>
    /// Rebuilds the round from scratch: slot tables, counters, the mode's starting label, then five
    /// sprites, three of them placed in slots 1 to 3.
    /// </summary>
    void GameStart()
    {
        Utils.IS_WIN = false;
        sprites = new tk2dSprite[5];
        //初始化一些基础field
        positions = new Vector3[4];
        positions[3] = new Vector3(0, 3f, -1);
        positions[2] = new Vector3(0, 1.8f, -1);
        positions[1] = new Vector3(0, -0.5f, -1);
        positions[0] = new Vector3(0, -3.2f, -1);
        scales = new Vector3[4];
        scales[3] = new Vector3(0.12f, 0.12f, 1);
        scales[2] = new Vector3(0.25f, 0.25f, 1);
        scales[1] = new Vector3(0.75f, 0.75f, 1);
        scales[0] = new Vector3(0.35f, 0.35f, 1);
        directions = new int[4];
        directions[0] = 0;
        directions[1] = 90;
        directions[2] = 180;
        directions[3] = -90; 
        this.enabled = false;
        is_First = true;
        street = false;
        music_index = 0;
        all_time = 30;
        number = 30;
        limit_numbers = 0;
        if (Utils.GAME_MODEL == 2)
        {
            this.text.text = string.Format("{0}", number);
            Debug.Log("jidian");
            this.text.Commit();
           
        }
        if (Utils.GAME_MODEL == 1)
        {
            this.text.text = "30'00'";
            Debug.Log("xianshi");
            this.text.Commit(); 
        }
        if (Utils.GAME_MODEL == 0)
        {
            Debug.Log("jieji");
            this.text.text = "0"; 
            this.text.Commit();
        }
        
        //初始化队列
        queue_judge = new Queue<Arrow>();
        queue_on_screen = new Queue<tk2dSprite>();
        queue_arrows = new Queue<tk2dSprite>();
        //实例化5个箭头
        int i = 0;
        if (sprites[0] != null)
        {
            Debug.Log("null");
            for (i = 0;i<sprites.Length;i++ )
            {
                queue_arrows.Enqueue(sprites[i]);
            }
        }
        else
        {
            for (i = 0; i < sprites.Length; i++)
            {
                tk2dSprite temp = (tk2dSprite)Instantiate(prefab);
                temp.gameObject.SetActive(false);
                queue_arrows.Enqueue(temp);
                sprites[i]=temp;
            }
        }
        
        // Enabling attaches the swipe handler, so swipes are judged from here on.
        this.enabled = true;
        mainGame.SetActive(true);
        Utils.IS_GAMEOVER = false;
        //初始队列元素赋值
        for (i = 1; i < 4; i++)
        {
            // Slots are filled from 1 to 3, so the front arrow at slot 1 is first in both
            // queue_on_screen and queue_judge.
            tk2dSprite temp = queue_arrows.Dequeue();
            temp.gameObject.SetActive(true);
            temp.transform.position = positions[i];
            temp.transform.localScale = scales[i];
            queue_on_screen.Enqueue(temp);
            LaunchArrow(temp);

 
        }
    }
    /// <summary>
    /// Hides every sprite of the round and empties the queues, then lets EndGame.refresh read the
    /// results already written to Utils.
    /// </summary>
    void GameOver()
    {
        
        Utils.IS_GAMEOVER = true;
        mainGame.SetActive(false);
        //回收
        for (int i = 0; i < sprites.Length;i++ )
        {
            sprites[i].gameObject.SetActive(false);
        }
        queue_arrows.Clear();
        queue_on_screen.Clear();
        queue_judge.Clear();
        end.refresh(); 
    }
    /// <summary>
    /// Unlike GameOver, this also stops the timer coroutines and clears their flags, and it does
    /// not open the results panel.
    /// </summary>
    void GameRestart()
    {
        this.enabled = false;
        StopAllCoroutines();
        limit_start = false;
        street = false;
        Utils.IS_GAMEOVER = true;
        mainGame.SetActive(false);
        //回收
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].gameObject.SetActive(false);
        }
        queue_arrows.Clear();
        queue_on_screen.Clear();
        queue_judge.Clear();
    }
}
