/*
 * One expandable group in the fish reward list: a header with the first fish's sprite and name and
 * the group's count, and one item row per fish below it. A click toggles m_isDrop. Each frame then
 * eases m_scale, the arrow's rotation and the item container's vertical scale toward open or
 * closed by deltaTime over m_duration. A button with a predecessor follows it using the
 * predecessor's eased scale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIFishRewardButton : MonoBehaviour
{
  private List<FishData> m_fish;

  public List<UIFishRewardButtonItem> m_listItem;

  public float m_fishInterval;

  public Image m_spriteItem;
  public Text m_labelName;
  public Text m_labelCount;

  private UIFishRewardButton m_buttonPrevious;

  private float m_scale;
  private bool m_isDrop;
  public float m_duration;

  public GameObject m_objectArrow;

  public GameObject m_itemScale;

  /// <summary>
  /// Resets the open state and the eased scale to closed for the new group.
  /// </summary>
  public void init(List<FishData> fd, UIFishRewardButton button = null)
  {
    m_fish = fd;
    m_buttonPrevious = button;
    m_scale = 0;
    m_isDrop = false;
    Refresh();
  }

  private void Refresh()
  {
    RefreshInfo();
    RefreshFishItem();
  }

  private void RefreshInfo()
  {
    // Header values come from the first entry, so the list must not be empty.
    ImageUtil.SetSprite(m_spriteItem, m_fish[0].FfishConfig.Iitem.spriteName);
    m_labelName.text = m_fish[0].FfishConfig.Iitem.name;
    m_labelCount.text = string.Format("{0}条", m_fish.Count);
  }


  private void RefreshFishItem()
  {
    for (int i = 0; i < m_fish.Count; ++i)
    {
      if (i >= m_listItem.Count)
      {
        UIFishRewardButtonItem u = Instantiate(m_listItem[0]);
        m_listItem.Add(u);
        u.transform.parent = m_listItem[0].transform.parent;
        u.transform.localScale = m_listItem[0].transform.localScale;
        u.transform.localRotation = m_listItem[0].transform.localRotation;
      }
      m_listItem[i].gameObject.SetActive(true);
      m_listItem[i].init(m_fish[i]);
      // Rows start half an interval below the header and then step one interval each: with
      // interval 40 they sit at -20, -60 and -100.
      m_listItem[i].transform.localPosition = new Vector3(0, -(0.5f + i) * m_fishInterval);
    }
    for (int i = m_fish.Count; i < m_listItem.Count; ++i)
    {
      m_listItem[i].gameObject.SetActive(false);
    }
  }

  public void Update()
  {
    UpdateDrop();
    UpdateTransform();
    UpdateArrow();
    UpdateItemObject();
  }

  private void UpdateItemObject()
  {
    m_itemScale.transform.localScale = Vector3.Lerp(m_itemScale.transform.localScale, m_isDrop ? Vector3.one : new Vector3(1, 0, 1), Time.deltaTime / m_duration);
  }

  public void UpdateArrow()
  {
    m_objectArrow.transform.rotation = Quaternion.Lerp(m_objectArrow.transform.rotation, m_isDrop ? (Quaternion.LookRotation(new Vector3(0, 0, 90))) : (Quaternion.LookRotation(new Vector3(0, 0, -90))), Time.deltaTime / m_duration);
  }

  public void UpdateDrop()
  {
    m_scale = Mathf.Lerp(m_scale, m_isDrop ? 1 : 0, Time.deltaTime / m_duration);
  }

  public void UpdateTransform()
  {
    if (m_buttonPrevious)
    {
      // Follows the previous button every frame, one button interval below it plus its eased fish
      // count times its fish interval. Fully open with 3 fish, intervals 80 and 40, that is 200 lower.
      transform.localPosition = m_buttonPrevious.transform.localPosition - new Vector3(0, UIFishReward.instance.m_buttonInterval + m_buttonPrevious.getScalePosition() * m_buttonPrevious.m_fishInterval);
    }    
  }

  /// <summary>
  /// Goes from 0 when closed to the fish count when fully open.
  /// </summary>
  public float getScalePosition()
  {
    return m_scale * m_fish.Count;
  }

  #region 按钮
  public void OnClickDrop()
  {
    m_isDrop = !m_isDrop;
    UIFishReward.instance.setPosition();
  }
  #endregion

  /// <summary>
  /// Counts one interval per active item up to the first inactive one, and only while open; it
  /// reads the target state rather than the eased one, so the height jumps on a click.
  /// </summary>
  public float getHeight()
  {
    float height = 0;
    foreach (UIFishRewardButtonItem u in m_listItem)
    {
      if (u.isActiveAndEnabled)
      {
        if(m_isDrop)
          height += m_fishInterval;
      }
      else
        break;
    }
    return height;
  }
}
