/*
 * Activates the panel and resets the cooldown of every listed prop button on Show, and deactivates
 * the panel on Hide.
 */
using System.Collections.Generic;
using UnityEngine;
public class GameRunPropUI : MonoBehaviour
{
    public List<GameRunPropButton> m_listButton;

    public void Show()
    {
        init();
    }
    void init()
    {
        gameObject.SetActive(true);
        foreach (var v in m_listButton)
        {
            v.init();
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
