/*
 * Lists fish as buttons stacked around the centre and counts down to the next price roll, shown as
 * hours:minutes:seconds. Awake and every expired countdown set a new deadline m_second ahead and
 * ask FishManager to randomize prices. The coroutine checks once a second and refreshes every
 * button after a roll. While enabled, FishManager listeners reload the fish list and rebuild the
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using System;

public class UIFish : MonoBehaviour
{
  private const string c_name = "UIFish";
  private static UIFish s_instance;

  public List<UIButtonFish> m_buttonfish;
  private List<FishConfig> m_fish;
  public float m_buttonInterval;

  private DateTime m_time;
  public Text m_labelTime;

  public float m_second;

  public static UIFish instance
  {
    get
    {
      return s_instance;
    }
  }

  public void Awake()
  {
    s_instance = this;
    initTime();
  }

  private void initTime()
  {
    m_time = DateTime.Now.AddSeconds(m_second);
    FishManager.instance.randomFishPrice();
  }

  public static void Show()
  {
    int z = UIManager.instance.GetTopPanelZ();
    GameHelper.ShowPanelExpand(UIManager.instance, c_name, z + 800);
    instance.init();
  }

  /// <summary>
  /// Started by name in OnEnable, so OnDisable can stop it with the same name.
  /// </summary>
  IEnumerator UpdateTime()
  {
    while (true)
    {
      if (DateTime.Compare(DateTime.Now, m_time) >= 0)
      {
        initTime();
        foreach (UIButtonFish u in m_buttonfish)
        {
          u.Refresh();
        }
      }
      TimeSpan t = m_time - DateTime.Now;
      // Only the hours, minutes and seconds parts are shown, each padded to two digits, so whole
      // days are dropped.
      m_labelTime.text = string.Format("{0:D2}", t.Hours) + ":" + string.Format("{0:D2}", t.Minutes) + ":" + string.Format("{0:D2}", t.Seconds);
      yield return new WaitForSeconds(1);
    }
  }

  public void OnEnable()
  {
    FishManager.instance.addListener(iniFish);
    FishManager.instance.addListener(RefreshFishList);
    StartCoroutine("UpdateTime");
  }

  public void OnDisable()
  {
    FishManager.instance.removeListener(iniFish);
    FishManager.instance.removeListener(RefreshFishList);
    StopCoroutine("UpdateTime");
  }

  private void init()
  {
    iniFish();
    Refresh();
  }

  private void iniFish()
  {
    m_fish = FishManager.instance.getFishConfigList();
  }

  private void Refresh()
  {
    RefreshFishList();
    RefreshSrollView();
  }

  // scroll view
  private void RefreshSrollView()
  {
  }

  // fish list
  private void RefreshFishList()
  {
    // Buttons are spaced m_buttonInterval apart and centred on zero: with 3 fish and interval 100,
    // position is 200 and the buttons sit at -100, 0 and 100. The first button is the template for
    // extra copies, so the list needs at least one entry, and any leftover buttons are hidden.
    float position = m_buttonInterval * (m_fish.Count - 1);
    for (int i = 0; i < m_fish.Count; ++i)
    {
      if (i >= m_buttonfish.Count)
      {
        UIButtonFish ui = Instantiate(m_buttonfish[0]);
        m_buttonfish.Add(ui);
        ui.transform.parent = m_buttonfish[0].transform.parent;
        ui.transform.localScale = m_buttonfish[0].transform.localScale;
      }
      m_buttonfish[i].gameObject.SetActive(true);
      m_buttonfish[i].transform.localPosition = new Vector3(0, i * m_buttonInterval - position / 2);
      m_buttonfish[i].init(m_fish[i]);
    }
    for (int i = m_fish.Count; i < m_buttonfish.Count; ++i)
    {
      m_buttonfish[i].gameObject.SetActive(false);
    }
  }

  public void OnClose()
  {
    UIManager.instance.HidePanel(c_name);
  }
}
