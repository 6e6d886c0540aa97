/*
 * Lists fish data grouped by integer key, one expandable button per group, inside a scrolling
 * content area. init loads the groups from FishManager, and RefreshNodeButton activates or clones
 * buttons and links each one to the button before it. setPosition sizes the content from the group
 * count plus the open buttons' heights and moves the first button to the top.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFishReward : MonoBehaviour
{
  private const string c_name = "UIFishReward";
  private static UIFishReward s_instance;

  private Dictionary<int, List<FishData>> m_fish;

  public List<UIFishRewardButton> m_listButton;
  public float m_buttonInterval;
  public RectTransform m_transformContent;

  public static UIFishReward instance
  {
    get
    {
      return s_instance;
    }
  }

  public void Awake()
  {
    s_instance = this;
  }

  #region show & hide
  public void OnClose()
  {
    UIManager.instance.HidePanel(c_name);
  }

  public static void Show()
  {
    GameHelper.ShowPanelExpand(UIManager.instance, c_name);

    instance.init();
  }
  #endregion

  private void init()
  {
    m_fish = FishManager.instance.getFishDataData();
    Refresh();
  }

  private void Refresh()
  {
    RefreshNodeButton();
  }

  private void RefreshNodeButton()
  {
    setPosition();

    int count = m_fish.Count;
    int i = 0;
    foreach (KeyValuePair<int, List<FishData>> f in m_fish)
    {
      if (i >= m_listButton.Count)
      {
        UIFishRewardButton u = Instantiate(m_listButton[0]);
        m_listButton.Add(u);
        u.transform.parent = m_listButton[0].transform.parent;
        u.transform.localScale = m_listButton[0].transform.localScale;
        u.transform.localRotation = m_listButton[0].transform.localRotation;
      }
      m_listButton[i].gameObject.SetActive(true);
      // Only the first button has no predecessor; every later button places itself under the one
      // before it.
      m_listButton[i].init(f.Value, i == 0 ? null : m_listButton[i - 1]);
      ++i;
    }
    for (i = count; i < m_listButton.Count; ++i)
    {
      m_listButton[i].gameObject.SetActive(false);
    }
  }


  public void setPosition()
  {
    // Adds button heights from the start of the list up to the first inactive button. With 3
    // groups, interval 80 and one open button 120 high, the content is 360 high and the first
    // button sits at 180.
    float height = 0;
    foreach (UIFishRewardButton u in m_listButton)
    {
      if (u.isActiveAndEnabled)
        height += u.getHeight();
      else
        break;
    }
    m_transformContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_fish.Count * m_buttonInterval + height);
    Vector3 v = m_listButton[0].transform.localPosition;
    v.y = (m_fish.Count * m_buttonInterval + height) / 2;
    m_listButton[0].transform.localPosition = v;
  }
}
