/*
 * Shows an activity's introduction. The static Show opens the panel, then init stores the activity
 * type and the callback and fills the text with a random entry from that type's list. Starting the
 * game closes the panel first and then invokes the stored callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UILib;
using UnityEngine.UI;

public class UIActivityIntroduction : MonoBehaviour 
{
    public const string c_name = "UIActivityIntroduction";
    public static UIActivityIntroduction instance;

    public List<string> m_listIntroductionFish;
    public List<string> m_listIntroductionShoot;
    public Text m_textIntroduction;

    private TypeActivity m_type;
    private CallBack_Void m_callback;
    public void Awake()
    {
        instance = this;
    }

    public static void Show(TypeActivity type, CallBack_Void callback)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        instance.init(type, callback);
    }

    private void init( TypeActivity type, CallBack_Void callback)
    {
        m_type = type;
        m_callback = callback;
        Refresh();
    }

    private void Refresh()
    {
        RefreshIntroduction();
    }

    private void RefreshIntroduction()
    {
        switch (m_type)
        {
            case TypeActivity.Fish:
                // The int overload of Random.Range excludes its upper bound, so any index from 0
                // to Count-1 can be chosen. Each list must be non-empty, or the index is out of
                // range.
                m_textIntroduction.text = m_listIntroductionFish[UnityEngine.Random.Range(0, m_listIntroductionFish.Count)];
                break;
            case TypeActivity.Shoot:
                m_textIntroduction.text = m_listIntroductionShoot[UnityEngine.Random.Range(0, m_listIntroductionShoot.Count)];
                break;
        }
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, false);
    }

    public void OnClickStartGame()
    {
        // With a null callback, as for the shoot activity, the start button does nothing and the
        // panel stays open.
        if (m_callback != null)
        {
            OnClose();
            m_callback();
        }
    }
}
