using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the 3-D model of an item (role, pet, gun ...) inside a screen, under m_modelParent; the
/// model comes from the GameModelHelper that holds the item's id range. init(null) clears it.
/// </summary>
public class UIModelHelper : MonoBehaviour
{
    private const string c_layerName = "UI";

    public Transform m_modelParent;
    public Axis[] m_rotateAxis = { Axis.Y };
    public float m_rotateSpeed = 30f;

    private ModelInfoItem m_modelInfo;

    public void init(int itemID, bool isAutoRotate = false)
    {
        init(ItemManager.instance.GetItem(itemID), isAutoRotate);
    }

    /// <summary>
    /// isAutoRotate keeps the model turning.
    /// </summary>
    public void init(Item item, bool isAutoRotate = false)
    {
        Clear();
        if (item == null)
        {
            return;
        }
        GameModelHelper helper = FindHelper(item.itemId);
        if (helper == null)
        {
            return;
        }
        m_modelInfo = helper.loadModle(item.itemId);
        GameObject model = m_modelInfo.modelObj;
        if (model == null)
        {
            return;
        }
        model.transform.SetParent(m_modelParent, false);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        SetLayer(model.transform, LayerMask.NameToLayer(c_layerName));
        if (isAutoRotate)
        {
            AutoRotate rotate = model.AddComponent<AutoRotate>();
            rotate.m_axis = m_rotateAxis;
            rotate.m_speed = m_rotateSpeed;
        }
    }

    /// <summary>
    /// Turns the shown gun's particle effects on or off.
    /// </summary>
    public void SetGunEffect(bool isShow)
    {
        if (m_modelInfo == null || m_modelInfo.modelObj == null)
        {
            return;
        }
        foreach (ParticleSystem effect in m_modelInfo.modelObj.GetComponentsInChildren<ParticleSystem>(true))
        {
            effect.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Starts the shown role's default animation from its beginning.
    /// </summary>
    public void PlayRoleDefaultAnim()
    {
        if (m_modelInfo != null && m_modelInfo.modelAnim != null)
        {
            m_modelInfo.modelAnim.Play(0);
        }
    }

    private void Clear()
    {
        if (m_modelInfo != null && m_modelInfo.modelObj != null)
        {
            Destroy(m_modelInfo.modelObj);
        }
        m_modelInfo = null;
    }

    private static GameModelHelper FindHelper(int itemID)
    {
        foreach (KeyValuePair<ItemIDCustom, GameModelHelper> pair in GameModelHelper.getDictionary())
        {
            int start = pair.Value.getItemIDStart();
            if (itemID >= start && itemID < start + pair.Value.getCount())
            {
                return pair.Value;
            }
        }
        return null;
    }

    private static void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        foreach (Transform child in trans)
        {
            SetLayer(child, layer);
        }
    }
}
