/*
 * Builds two screen-covering quads at startup, a droplet overlay parented under MainCam and a
 * Rainbow plane on the UI layer, and leaves both inactive. TouchBound maps a screen rectangle to
 * world corners through the given camera, and CreatPlane turns four corners into a textured
 * two-triangle mesh.
 */
using UnityEngine;
public class CameraEffectPlane : MonoBehaviour {

	public Camera Cam;
	public Transform MainCam;
	public GameObject WaterDroplet;

	public Material WaterDropletMat;
	public GameObject Spe;
	public Material SpeMat;

	void Awake () {
		if(Cam == null)
			return;

		WaterDroplet = TouchBound("UI_WaterDroplet",new Rect(0,0,Screen.width,Screen.height),2,Cam,WaterDropletMat);
		//using the empty parent transform
		WaterDroplet.transform.parent = MainCam;
		// The corners become mesh-local vertices with z = 2, so under MainCam the quad sits at
		// local z 2 - 0.6 = 1.4, with its x/y size taken from Cam's view at distance 2.
		WaterDroplet.transform.localPosition = new Vector3(0, 0, -0.6f);
		WaterDroplet.transform.localRotation = Quaternion.identity;

		WaterDroplet.SetActive(false);

		Spe = TouchBound("Rainbow",new Rect(0,0,Screen.width,Screen.height),1,Cam,SpeMat);
       
		Spe.layer = LayerMask.NameToLayer("UI");
		Spe.transform.position = new Vector3(0, 0, -0.6f);

		Spe.SetActive(false);
	}
	/// <summary>
	/// 屏幕的像素换成污点材质的范围；
	/// </summary>
	/// <param name="Bound"></param>
	/// <param name="Cameras"></param>
	GameObject TouchBound(string Name,Rect Bound,int deep,Camera Cameras,Material mat)
	{
		Vector3 ver0 = new Vector3(Bound.x,Bound.y,deep);
		Vector3 ver1 = new Vector3(Bound.x, Bound.height + Bound.y,deep);
		Vector3 ver2 = new Vector3(Bound.width + Bound.x, Bound.height + Bound.y, deep);
		Vector3 ver3 = new Vector3(Bound.width + Bound.x, Bound.y, deep);
		// Screen corners are unprojected at deep units from Cam and z is then replaced by deep, so
		// the vertices span exactly what Cam sees at that distance.
		Vector3 v0 = new Vector3(Cameras.ScreenToWorldPoint(ver0).x,Cameras.ScreenToWorldPoint(ver0).y,deep);
		Vector3 v1 = new Vector3(Cameras.ScreenToWorldPoint(ver1).x,Cameras.ScreenToWorldPoint(ver1).y,deep);
		Vector3 v2 = new Vector3(Cameras.ScreenToWorldPoint(ver2).x,Cameras.ScreenToWorldPoint(ver2).y,deep);
		Vector3 v3 = new Vector3(Cameras.ScreenToWorldPoint(ver3).x,Cameras.ScreenToWorldPoint(ver3).y,deep);
		

		
		return CreatPlane(Name,v0,v1,v2,v3,mat);
	}

	/// <summary>
	/// Expects corners in the order bottom-left, top-left, top-right, bottom-right. They are stored
	/// as BL, BR, TL, TR so the UVs run from (0,0) to (1,1), and the triangles wind so the face
	/// shows toward a camera looking along +z, matching the back-facing normals.
	/// </summary>
	GameObject CreatPlane(string Name,Vector3 vertices1,Vector3 vertices2,Vector3 vertices3,Vector3 vertices4,Material mat)
	{
		GameObject NewPlane = new GameObject();
		MeshFilter NMF = NewPlane.AddComponent<MeshFilter>();
		NewPlane.AddComponent<MeshRenderer>();
		NewPlane.name = Name;
		Mesh NM = new Mesh();
		NMF.mesh = NM;
		//生成如图的平面 
		NM.vertices = new Vector3[]{vertices1,vertices4,vertices2,vertices3};
		//构建顶点顺序 
		NM.triangles = new int[]{0,2,1,1,2,3};
		//构建法线 
		NM.normals = new Vector3[]{Vector3.back,Vector3.back,Vector3.back,Vector3.back};
		//设定贴图按照顶点顺序的贴图坐标 
		NM.uv = new Vector2[]{new Vector2(0,0),new Vector2(1,0),new Vector2(0,1),new Vector2(1,1)}; 
		NewPlane.GetComponent<Renderer>().material = mat;

		return NewPlane;
	}

	[ContextMenu("CreateNewPlane")]
	void CreateNewPlane()
	{
		CreatPlane("NewPlane",Vector3.right + Vector3.up, Vector3.left + Vector3.up, Vector3.left + Vector3.down, Vector3.right+Vector3.down,null);
	}

}
