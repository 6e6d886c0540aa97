/*
 * Serializable pair of Text labels for an alert's hint line.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
	[Serializable]
	public class AlertPanel_HintLine
	{
		public Text NotSaveLabel;
		public Text SaveLabel;
	
	}
