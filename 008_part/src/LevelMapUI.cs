using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level map: one MapItemUI point per level in level order, and the finger on the next level to
/// play. Showing the map refreshes the points and centres the map on that level; its back button
/// returns to the pre-match screen.
/// </summary>
public class LevelMapUI : MonoBehaviour
{
    public const string PanelName = "LevelMapUI";

    public static LevelMapUI instance;

    public List<MapItemUI> m_listPoint;
    public string m_stringLevelFormat;
    public GameObject m_objectFinger;
    public Vector3 m_vec3FingerOffset;
    public Transform m_transMap;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        RefreshMapToCenter();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(PanelName);
    }

    /// <summary>
    /// A level was chosen, so the finger guide is put away until the map is refreshed.
    /// </summary>
    public void ClickStart()
    {
        m_objectFinger.SetActive(false);
    }

    public void OnClickBack()
    {
        Hide();
        UIMain.BackToPrepareGame();
    }

    public void RefreshMapToCenter()
    {
        for (int i = 0; i < m_listPoint.Count; i++)
        {
            m_listPoint[i].init(i, m_stringLevelFormat, m_objectFinger, m_vec3FingerOffset);
        }
        int next = Mathf.Min(ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count, m_listPoint.Count - 1);
        m_transMap.localPosition = new Vector3(0, -m_listPoint[next].transform.localPosition.y, 0);
    }
}
