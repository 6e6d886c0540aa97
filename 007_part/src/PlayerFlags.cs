/*
 * Scene singleton for per-run flags. Init stamps the local start time, sets the 游戏次数 data value to
 * 1 and clears the shield, magnet and double-coin flags. PlayGameNum is stored directly in
 * PlayerPrefs.
 */
using System;
using UnityEngine;
using ZPStudio;
using DG.Tweening;

public class PlayerFlags : MonoBehaviour
{
    public static PlayerFlags instance;
	/// <summary>
	/// Defaults to 0; each write is saved to disk immediately.
	/// </summary>
	public int PlayGameNum
	{
		get {
			return PlayerPrefs.GetInt ("playGameNum",0);
		}
		set
		{
			PlayerPrefs.SetInt ("playGameNum", value);
			PlayerPrefs.Save ();
		}
	}
    public string startTime;
    public bool isShield;
    public bool isMagnet;
    public bool isDoubleCoin;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        startTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        GameDataManager.setVal(G_DataType.游戏次数, 1);
        isShield = false;
        isMagnet = false;
        isDoubleCoin = false;
    }

	
}
