/*
 * Editor menu tool that regroups a road hierarchy for mesh merging. It walks all descendants and
 * moves each mesh with one material and no mesh or box collider under a new group child of the
 * root. Each group is named after the mesh plus a timestamp taken for that run. Groups holding
 * more than one child get a CombineMeshes component and a GetChildMaterial message, and then this
 * component destroys itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using  LanbeRa;

public class CombineRoadMeshMaterialUtils : MonoBehaviour
{

	private Dictionary<string, GameObject> childDic;
	private Transform rootTrans;
	
	
	
	private Transform cChild ;
	private string nameTag = "";
	private MeshFilter mf = null;
	private MeshRenderer mr = null;
	GameObject go = null;
	
	[ContextMenu("重新为道路编排子对象层级")]
	public void resetRoadChilds(){
		if (childDic == null) childDic = new Dictionary<string, GameObject>();
		rootTrans = this.transform;
		// The timestamp suffix keeps group names from one run distinct from groups created by
		// earlier runs.
		nameTag = DateTime.Now.ToString();
		getAllChildName(this.transform);
		addCombineScript();
		DestroyImmediate(this);
	}
	
	private void addCombineScript(){
		foreach (string name in childDic.Keys) {
			if (childDic[name].transform.childCount > 1 ){
				childDic[name].AddComponent(Type.GetType("CombineMeshes"));
				childDic[name].SendMessage("GetChildMaterial",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private void getAllChildName(Transform p){
		// Stops recursion into a group created in this run, whose name is a dictionary key.
		if (childDic.ContainsKey(p.name)) return;
		int count = p.childCount;
		// Walks the children backwards because moving a child into a group removes it from p, and
		// the lower indices still to be visited stay valid.
		for ( int i = count -1 ; i >= 0; i--){
			cChild = p.GetChild(i);
			mf = cChild.GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null){
				mr = cChild.GetComponent<MeshRenderer>();
				if(mr.sharedMaterials.Length == 1 && mr.GetComponent<MeshCollider>() == null && mr.GetComponent<BoxCollider>() == null)
				{
					if (! childDic.ContainsKey(cChild.name + "_" + nameTag) && rootTrans.FindChild(cChild.name + "_" + nameTag)== null) {
						go = new GameObject();
						go.transform.parent = rootTrans;
						go.transform.localPosition = Vector3.zero;
						go.name = cChild.name + "_" + nameTag;
						childDic.Add(go.name,go);
						LanbeRa.Logger.Info("创建新组:"+go.name);
					}
					cChild.parent = childDic[cChild.name + "_" + nameTag].transform;
					LanbeRa.Logger.Info("把对象'" + cChild.name +"'放进组'" + childDic[cChild.name + "_" + nameTag].transform.name +"'中");
				}
			}
			// Recurses into the child's own children even after it has been moved into a group.
			if (cChild.childCount > 0 ){
				getAllChildName(cChild);
			}
		}
	}
}
