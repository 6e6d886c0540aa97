using UnityEngine;using System.Collections;using System.Collections.Generic;using System;[System.Serializable]public class BigWheelDengColorsConfig{public int colorid;public int r,g,b,a;}
