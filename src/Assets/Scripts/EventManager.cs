/*
 * Static publish/subscribe hub: code elsewhere attaches handlers to four parameterless events, and
 * each Trigger method runs the attached handlers, doing nothing when none are attached.
 */
using UnityEngine;

public static class GameEventManager
{
    public delegate void GameEvent();

    //定义4个游戏事件
    public static event GameEvent GameStart;
    public static event GameEvent GameOver;
    public static event GameEvent GameRestart;
    public static event GameEvent GameGuide;

    //定义自定义触发函数
    public static void TriggerGameStart()
    {
        // An event with no subscribers is null, and invoking it would throw
        // NullReferenceException, so each trigger checks first.
        if (GameStart != null)
        {
            //执行游戏事件
            GameStart();
        }
    }
    public static void TriggerGameOver()
    {
        if (GameOver != null)
        {
            GameOver();
        }
    }
    public static void TriggerGameGuide()
    {
        if (GameGuide != null)
        {
            GameGuide();
        }
    }
    public static void TriggerGameRestart()
    {
        if (GameRestart != null)
        {
            GameRestart();
        }
    }
    
}
