/*
 * Merges the meshes of all child objects into one mesh on this object while keeping their
 * lightmaps. Child vertices are moved into this object's local space, and each child's lightmap
 * scale and offset are baked into the second UV set. Child index lists are shifted so they point
 * into the shared vertex array. The child renderers and filters are then destroyed, and this
 * renderer takes the material of the first child renderer. ResetChildMaterial later gives each
 * child a mesh, material and lightmap settings again from a pooled object.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineBuildMaterial : MonoBehaviour
{

	public bool combinePrefab = false;
	/// <summary>
	/// With combinePrefab set, the merge runs as soon as the object wakes, so the child renderers
	/// are gone before the first frame.
	/// </summary>
	void Awake()
	{
		if (combinePrefab)
		{
			
			CombineWithLightMap();
		}
		
	}
	public void CombineWithLightMap()
	{
		GetChildMaterial();
		MeshFilter[] filters = transform.GetComponentsInChildren<MeshFilter>();
		Mesh mesh;
		
		// Multiplying this object's world-to-local matrix by each child's local-to-world matrix
		// maps child vertices straight into this object's space.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		
		Vector3[] vertexsOriginal = null;
		int[] trianglesOriginal = null;
		Vector2[] uvs = null;
		Vector2[] uvs2 = null;
		Vector4[] tangents = null;
		
		int vertexIndex = 0;
		
		// Holds the lightmap index of the last child that has one; if no child is lightmapped it
		// stays -1.
		int lightmapIndex = -1;
		GameObject gameObject = null;
		Matrix4x4 transformMatrix = Matrix4x4.identity;
		
		Vector2[] oUVs = null;
		Vector2[] oUVs2 = null;
		Vector3[] oVertices = null;
		Vector4[] oTangents = null;
		int[] oTriangles = null;
		Vector3 localVertex = Vector3.zero;
		int offset2 = 0;
		int triangleIndex = 0;
		int i = 0;
		for (i = 0; i < filters.Length; i++)
		{
			if (filters[i].gameObject != this.gameObject)
			{
				mesh = filters[i].sharedMesh;
				// Buffers are sized from the summed vertex and triangle index counts of all child meshes.
				if (vertexsOriginal == null)
				{
					int totalVertices = 0;
					int totalTriangles = 0;
					for (int f = 0; f < filters.Length; f++)
					{
						if (filters[f].gameObject != this.gameObject)
						{
							totalVertices += filters[f].sharedMesh.vertices.Length;
							totalTriangles += filters[f].sharedMesh.triangles.Length;
						}
					}
					vertexsOriginal = new Vector3[totalVertices];
					uvs = new Vector2[totalVertices];
					uvs2 = new Vector2[totalVertices];
					trianglesOriginal = new int[totalTriangles];
					tangents = new Vector4[totalVertices];
				}
				gameObject = filters[i].gameObject;
				transformMatrix = myTransform * gameObject.transform.localToWorldMatrix;
				if (gameObject.GetComponent<Renderer>().lightmapIndex != -1)
				{
					lightmapIndex = gameObject.GetComponent<Renderer>().lightmapIndex;
				}
				// A lightmap scale of (0.5,0.5) with offset (0.25,0) turns a second-UV coordinate
				// of (1,1) into (0.75,0.5), so the merged mesh samples the same lightmap region.
				Vector4 offsetVals = gameObject.GetComponent<Renderer>().lightmapScaleOffset;
				
				Vector2 scale = new Vector2(offsetVals.x, offsetVals.y);
				Vector2 offset = new Vector2(offsetVals.z, offsetVals.w);
				
				
				oVertices = mesh.vertices;
				oUVs = mesh.uv;
				oUVs2 = mesh.uv2;
				oTriangles = mesh.triangles;
				oTangents = mesh.tangents;
				int VC = mesh.vertices.Length;
				for (int V = 0; V < VC; V++)
				{
					localVertex = transformMatrix.MultiplyPoint3x4(oVertices[V]);
					vertexsOriginal[vertexIndex] = localVertex;
					// A child with fewer UVs or tangents than vertices leaves those slots at zero.
					if (oUVs.Length > V) uvs[vertexIndex] = oUVs[V];
					if (oTangents.Length > V) tangents[vertexIndex] = oTangents[V];
					if (oUVs2.Length > V)
					{
						Vector2 vec = new Vector2();
						vec.x = scale.x * oUVs2[V].x;
						vec.y = scale.y * oUVs2[V].y;
						uvs2[vertexIndex] = offset + vec;
					}
					vertexIndex++;
				}
				int tc = 0;
				if (mesh.triangles != null)
				{
					tc = mesh.triangles.Length;
				}
				// A negative product of the three scale axes means the child is mirrored. Reading
				// its index list backwards flips each triangle's winding so its faces still point
				// outward.
				if (gameObject.transform.localScale.x * gameObject.transform.localScale.y * gameObject.transform.localScale.z < 0)
				{
					for (int T = tc - 1; T >= 0; T--)
					{
						trianglesOriginal[triangleIndex] = oTriangles[T] + offset2;
						triangleIndex++;
					}
				}
				else
				{
					for (int T = 0; T < tc; T++)
					{
						trianglesOriginal[triangleIndex] = oTriangles[T] + offset2;
						triangleIndex++;
					}
				}
				// Indices of later children are shifted by the vertices already written; after a
				// 24-vertex child, the next child's index 0 becomes 24.
				offset2 += oVertices.Length;
				
				// The child's renderer and filter are removed so its geometry is not drawn twice.
				DestroyImmediate(filters[i].GetComponent<Renderer>());
				DestroyImmediate(filters[i]);
			}
		}
		// Normals are not copied from the children, so they are rebuilt from the merged triangles.
		Mesh objMesh = new Mesh();
		objMesh.vertices = vertexsOriginal; //网格顶点      
		objMesh.triangles = trianglesOriginal; //网格三角面
		objMesh.tangents = tangents;
		objMesh.uv = uvs; //基本贴图UV
		objMesh.uv2 = uvs2; //光照贴图UV
		objMesh.RecalculateNormals();
		GetComponent<MeshFilter>().sharedMesh = objMesh;
		(GetComponent<Renderer>() as MeshRenderer).lightmapIndex = lightmapIndex;
		
	}
	/// <summary>
	/// GetComponentsInChildren lists this object's own renderer first, so index 1 is the first
	/// child renderer whose material is used.
	/// </summary>
	public void GetChildMaterial()
	{
		MeshRenderer[] meshr = GetComponentsInChildren<MeshRenderer>();
		MeshRenderer temp = GetComponent<MeshRenderer>();
		
		if (meshr.Length > 1)
		{
			temp.material = meshr[1].sharedMaterial;
		}
		
	}
	
	
	/// <summary>
	/// Spawns a pooled object from the "Build" pool named after the first child. Every child then
	/// gets that object's mesh, material and lightmap settings back.
	/// </summary>
	public void ResetChildMaterial()//还原
	{
		GameObject go = LTPoolManager.Instance.Spawn("Build", transform.GetChild(0).name);
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			t.gameObject.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().sharedMesh;
			MeshRenderer HH = go.GetComponent<MeshRenderer>();
			MeshRenderer xx = t.gameObject.AddComponent<MeshRenderer>();
			xx.sharedMaterial = HH.sharedMaterial;
			xx.lightmapIndex = HH.lightmapIndex;
			xx.lightmapScaleOffset = HH.lightmapScaleOffset;
		}
	}
	
}
