/*
 * Places pooled "PickUp" coins at stored local positions under this object and removes them again.
 * In play, ShowCoin resets the state and starts InitCoin, which spawns one coin per entry in
 * goldPosition, one per frame. Each coin is parented here, tilted 90 degrees on X, initialised and
 * recorded in coins. HideGold then returns them to LTPoolManager. In the editor, Serialize turns
 * child objects into goldPosition and deletes them, and Deserialize spawns pooled pickups back
 * from those positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldSpawn : MonoBehaviour {
    /// <summary>
    /// 金币位置
    /// </summary>
    public Vector3[] goldPosition;
    /// <summary>
    /// 金币
    /// </summary>
    public GameObject[] coins;
    /// <summary>
    /// 自己的transform
    /// </summary>
    Transform Self;
    bool isDropBinggan;
    bool isDropBox;
    public void Awake() {
        Self = transform;
    }
    int boxPosId = -1;
    public void ShowCoin() {
        coins = null;
        // One slot per position, indexed the same way, so HideGold can walk both in step.
        coins = new GameObject[goldPosition.Length];
        boxPosId = -1;
        isDropBinggan = isDropBox = false;
        StartCoroutine("InitCoin");
    }

    IEnumerator InitCoin() {
        GameObject coin = null;
        for (int i = 0; i < goldPosition.Length; i++) {
            if (i == boxPosId) {
                if (isDropBox) coin = null;
                else {
                    int boxType = Random.Range(0, 3);
                    if (boxType == 0) coin = null;
                    else if (boxType == 1) coin = null;
                    else if (boxType == 2) coin = null;
                }
                coin.transform.parent = Self;
                coin.transform.localPosition = goldPosition[i];
                coin.transform.rotation = Quaternion.Euler(90, 0, 0);
                coin.SetActive(true);
            }
            else {
                coin = LTPoolManager.Instance.Spawn("PickUp", 1).gameObject;
                coin.transform.parent = Self;
                coin.transform.localPosition = goldPosition[i];
                coin.transform.rotation = Quaternion.Euler(90, 0, 0);
                coin.SetActive(true);
            }
            if (i == boxPosId) {
                if (isDropBox) coin.GetComponent<TresureBox>().Init();
            }
            else {
                // Non-box slots initialise their PickupSpawn component after being placed and
                // activated.
                coin.GetComponent<PickupSpawn>().Init(true, null);
            }
            coins[i] = coin;
            // Yields after each coin so a long row is spread over several frames.
            yield return 1;
        }
    }

    public void HideGold() {
        for (int i = 0; i < coins.Length; i++) {
            if (boxPosId == i) Destroy(coins[i]);
            else if (coins[i] != null && coins[i].transform.parent == Self) {
                LTPoolManager.Instance.Despawn(coins[i], 0);
            }
            coins[i] = null;
        }
        boxPosId = -1;
    }

    [ContextMenu("Serialize")]
    public void Serialize() {
        int len = transform.childCount;
		if(len == 0) return;
		// If the children are "point" markers, the components on this object are asked by message
		// to create the coins and hide the spline first. The child count is then read again.
		if (transform.GetChild(0).name.StartsWith("point", System.StringComparison.Ordinal))
        {
            ZPStudio.Logger.Info("CreateGolds");
            //金币克隆点发生的变化
            gameObject.SendMessage("CreateGolds");
            gameObject.SendMessage("HideSplineController");
            //reset
            len = transform.childCount;
        }
        goldPosition = new Vector3[len];
        for (int i = 0; i < len; i++)
        {
            goldPosition[i] = transform.GetChild(i).localPosition;
        }
        // Deletes every child right away so only the serialized positions remain.
        while (transform.childCount > 0)
        { 
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }

    public void Deserialize()
	{
	    // Does nothing if children already exist, so repeated calls do not stack duplicates.
	    // Pickups are spawned with identity rotation here, unlike the 90 degree tilt in InitCoin.
	    if(transform.childCount > 0) return;
	    GameObject go = null;
        for (int i = 0; i < goldPosition.Length; i++)
        {
            go = LTPoolManager.Instance.Spawn("PickUp",1);
            go.transform.parent = transform;
            go.transform.localPosition = goldPosition[i];
            go.transform.rotation = Quaternion.identity;
            go.SetActive(true);
        }
    }
}
