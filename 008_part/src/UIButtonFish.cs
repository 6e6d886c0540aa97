/*
 * Shows one fish for trading: its name with weight, current price, price change with up or down
 * markers, an icon and a row of quality stars. init stores the FishConfig, and Refresh redraws
 * every part from it. The buy and sell handlers open the trade dialog for the fish's item id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class UIButtonFish : MonoBehaviour
{
    public List<GameObject> m_listUp;
    public List<GameObject> m_listOff;
    public List<Text> m_listSpread;
    public List<Image> m_listQuality;
    public float m_qualityInterval;
    public string m_stringQuality;
    public string m_stringQualityEmpty;
    public Text m_labelName;
    private FishConfig m_fish;
    public Text m_labelPrice;
    public Image m_spriteItem;
    public void init(FishConfig fc)
    {
        m_fish = fc;
        Refresh();
    }
    public void Refresh()
    {
        RefreshName();
        RefreshUpOff();
        RefreshPrice();
        RefreshStar();
        RefreshItem();
        RefreshSpread();
    }
    private void RefreshSpread()
    {
        // Only a positive change gets a "+" prefix: current 12 and previous 10 shows "+2", 10 and
        // 12 shows "-2", and no change shows "0".
        string str = m_fish.getCurrentPrice() - m_fish.getPreviousPrice() > 0 ? "+{0}" : "{0}";
        foreach (Text tl in m_listSpread)
        {
            tl.text = string.Format(str, m_fish.getCurrentPrice() - m_fish.getPreviousPrice());
        }
    }
    private void RefreshItem()
    {
        ImageUtil.SetSprite(m_spriteItem, m_fish.Iitem.spriteName);
    }
    private void RefreshStar()
    {
        // Draws Quality stars centred on x 0, clones the first image when the list is too short
        // and hides the rest. With 3 stars and an interval of 20, startX is 40 and the stars sit
        // at -20, 0 and 20. The list must hold at least one image whenever Quality is positive.
        int num = m_fish.Quality;
        float startX = m_qualityInterval * (num - 1);
        for (int i = 0; i < num; i++)
        {
            if (i >= m_listQuality.Count)
            {
                Image image = Object.Instantiate(m_listQuality[0]);
                m_listQuality.Add(image);
                image.transform.parent = m_listQuality[0].transform.parent;
                image.transform.localScale = m_listQuality[0].transform.localScale;
            }
            m_listQuality[i].transform.localPosition = new Vector3((i) * m_qualityInterval - startX / 2, 0);
            m_listQuality[i].gameObject.SetActive(true);
        }
        for (int i = num; i < m_listQuality.Count; i++)
        {
            m_listQuality[i].gameObject.SetActive(false);
        }
    }
    private void RefreshPrice()
    {
        m_labelPrice.text = m_fish.getCurrentPrice().ToString();
    }
    private void RefreshUpOff()
    {
        // A change of zero counts as not up, so the off markers show.
        bool isUp = m_fish.getCurrentPrice() - m_fish.getPreviousPrice() > 0;
        foreach (GameObject go in m_listOff)
        {
            go.SetActive(!isUp);
        }
        foreach (GameObject go in m_listUp)
        {
            go.SetActive(isUp);
        }
    }
    private void RefreshName()
    {
        // The weight is printed with one decimal, e.g. 3 becomes "3.0", followed by the unit
        // character.
        m_labelName.text = string.Format("{0} {1:N1}斤", m_fish.Iitem.name, m_fish.weight);
    }
    public void OnClickBuy()
    {
        UIFishBuySell.Show(m_fish.itemID, TypeFishBuySell.Buy);
    }
    public void OnClickSell()
    {
        UIFishBuySell.Show(m_fish.itemID, TypeFishBuySell.Sell);
    }
}
