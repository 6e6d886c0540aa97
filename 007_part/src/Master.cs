/*
 * Holds global static game mode and state shared by other classes, with the previous mode and
 * state kept alongside. SetState and the GameState property write the same field.
 */
using UnityEngine;

using System;
using ZPStudio;
using Data;

public class Master : MonoBehaviour
{
	public static bool isLevelMode = false;
    
	/// <summary>
    /// 游戏模式
    /// </summary>
    public static GameMode gameMode = GameMode.NormalRun;
	public static GameMode preGameMode = GameMode.None;

    static GameState gameState = GameState.None;       
	public static GameState preGameState = GameState.Pause;

    public static Boolean showXiaobai = false;
    public static Boolean showMonkey = false;

    public static void SetState(GameState state)
    {
        gameState = state;
    }

    public static void SetPreState(GameState state)
    {
        preGameState = state;
    }

    /// <summary>
    /// True only in GameState.Running.
    /// </summary>
    public static bool IsGameRun()
    {
        return gameState == GameState.Running;
    }

    public static GameState GameState
    {
        get
        {
            return gameState;
        }
        set { gameState = value; }
    }

    public static GameState PreGameState
    {
        get
        {
            Logger.Info("get preGameState:"+ preGameState);

            return preGameState;
        }
        set
        {
            // Logs the old value, since the assignment comes after this line.
            Logger.Info("set preGameState:"+ preGameState);
     
            preGameState = value; 
        }
    }

}
