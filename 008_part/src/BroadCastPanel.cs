using System;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;[System.Serializable]public class BroadCastPanel{public GameObject BroadCastPanelObj;public Text showInfo;}
