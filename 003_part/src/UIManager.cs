using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The UI root. Panels are views loaded by name from Resources/UI the first time they are shown and
/// kept under the root; a panel's depth z is stored as -localPosition.z, and the deepest panel is
/// drawn last.
/// </summary>
public class UIManager : MonoBehaviour
{
    private const string PanelPath = "UI/";
    private const string AlertTipName = "AlertTip";
    private const float AlertTipTime = 2f;

    public static UIManager instance;

    private Dictionary<string, GameObject> m_panels = new Dictionary<string, GameObject>();

    private void Awake()
    {
        instance = this;
    }

    public GameObject GetPanel(string name)
    {
        GameObject panel;
        if (m_panels.TryGetValue(name, out panel) && panel != null)
        {
            return panel;
        }
        return null;
    }

    /// <summary>
    /// Creates the panel without showing it, so a later ShowPanel is quick.
    /// </summary>
    public GameObject PrefarePanel(string name)
    {
        GameObject panel = GetPanel(name);
        if (panel == null)
        {
            GameObject prefab = Resources.Load(PanelPath + name, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("UIManager: no panel " + name);
                return null;
            }
            panel = Instantiate(prefab, transform);
            panel.name = name;
            panel.SetActive(false);
            m_panels[name] = panel;
        }
        return panel;
    }

    public GameObject ShowPanel(string name, int z = 0)
    {
        GameObject panel = PrefarePanel(name);
        if (panel != null)
        {
            MovePanel(name, z);
            panel.SetActive(true);
            Debug.Log("UIManager: show panel " + name);
        }
        return panel;
    }

    public void HidePanel(string name, bool destroy = false)
    {
        GameObject panel = GetPanel(name);
        if (panel == null)
        {
            return;
        }
        if (destroy)
        {
            m_panels.Remove(name);
            Destroy(panel);
        }
        else
        {
            panel.SetActive(false);
        }
    }

    public void MovePanel(string name, float z)
    {
        GameObject panel = GetPanel(name);
        if (panel == null)
        {
            return;
        }
        Vector3 pos = panel.transform.localPosition;
        panel.transform.localPosition = new Vector3(pos.x, pos.y, -z);
        SortPanels();
    }

    private void SortPanels()
    {
        List<GameObject> panels = new List<GameObject>(m_panels.Values);
        panels.RemoveAll(p => p == null);
        panels.Sort((a, b) => (-a.transform.localPosition.z).CompareTo(-b.transform.localPosition.z));
        foreach (GameObject panel in panels)
        {
            panel.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// The shown panel drawn last, or null when none is shown.
    /// </summary>
    public GameObject GetTopPanel()
    {
        GameObject top = null;
        foreach (GameObject panel in m_panels.Values)
        {
            if (panel != null && panel.activeSelf && (top == null || panel.transform.localPosition.z < top.transform.localPosition.z))
            {
                top = panel;
            }
        }
        return top;
    }

    public int GetTopPanelZ()
    {
        GameObject top = GetTopPanel();
        return top == null ? 0 : (int)-top.transform.localPosition.z;
    }

    /// <summary>
    /// Shows a short message above every panel and hides it again after a while.
    /// </summary>
    public void showAlertTip(string text)
    {
        GameObject tip = ShowPanel(AlertTipName, GetTopPanelZ() + 1);
        if (tip == null)
        {
            return;
        }
        tip.GetComponentInChildren<Text>(true).text = text;
        StopCoroutine("HideAlertTip");
        StartCoroutine("HideAlertTip");
    }

    private IEnumerator HideAlertTip()
    {
        yield return new WaitForSeconds(AlertTipTime);
        HidePanel(AlertTipName);
    }
}
