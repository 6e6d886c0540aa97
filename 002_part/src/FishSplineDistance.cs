/*
 * An inspector button calls CheckDistance, which initializes the sibling HowinSpline and logs each
 * non-control point's distance, then a total length.
 */
using UnityEngine;
using System.Collections.Generic;

    public class FishSplineDistance : MonoBehaviour
    {
	
	[HowinInspectorButton("查看长度","CheckDistance")]
		public bool f;

	private void CheckDistance()
	{
		HowinSpline hs = GetComponent<HowinSpline>();
		hs.Init();
		List<HowinSplinePointVO> l = hs.logic.pointList;
		List<float> cc = new List<float>();
		for(int i =0; i < l.Count;i++)
		{
			if(!l[i].isControl)
				cc.Add(l[i].distance);
		}



		HowinLog.Log(name +" 分点长度： ",cc.ToArray());

		// The last point's distance, control point or not, is logged as the total length.
		HowinLog.Log(name +" 总长度： ", l[l.Count-1].distance);
	}

}
