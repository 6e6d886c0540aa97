using UnityEngine;using System.Collections;using UnityEngine.UI;[System.Serializable]public class BigOrSmallButton{public GameObject ButtonObj;public Image MainSprite;public Image EdgeSprite;}
