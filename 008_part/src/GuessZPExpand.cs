/*
 * Serializable data for guess game broadcast messages, together with the panel object and text
 * that display them.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GuessBroadCastConfig
{
	public int id;
	public string desc="";
	public string itemname = "";
	public int  itemnum;
	public int  chance;
}
[System.Serializable]
public class GuessBroadCastPanel
{
	public GameObject BroadCastPanelObj;
	public  UnityEngine.UI.Text showInfo;
}
