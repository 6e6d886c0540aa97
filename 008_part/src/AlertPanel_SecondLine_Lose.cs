/*
 * Serializable group: a line's GameObject, a count Text and an Image.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
	[Serializable]
	public class AlertPanel_SecondLine_Lose
	{
		public GameObject SecondLine_LoseObj;
		public Text ContinueNum;
		public Image daibi_Sprite;
	}
