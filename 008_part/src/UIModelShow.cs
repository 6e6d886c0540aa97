using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The menu's 3-D preview of the chosen role and gun. It stands in the middle on the role screen
/// and moves to the left for the pre-match screen; it also plays the treasure box that opens a gift.
/// </summary>
public class UIModelShow : MonoBehaviour
{
    public const string c_name = "UIModelShow";

    public static UIModelShow instance;

    public UIModelHelper m_roleModel;
    public UIModelHelper m_gunModel;

    public Transform m_transModel;
    public Vector3 m_centerPos;
    public Vector3 m_leftPos;
    public float m_moveTime = 0.3f;

    public GameObject m_objectTreasure;
    public float m_treasureTime = 1f;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        instance.m_transModel.localPosition = instance.m_centerPos;
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(c_name);
    }

    /// <summary>
    /// Shows the role, and the gun in its hand; null shows none.
    /// </summary>
    public void init(Item role, Item gun)
    {
        m_roleModel.init(role, false);
        m_gunModel.init(gun, false);
    }

    public void MoveToLeft()
    {
        m_transModel.DOLocalMove(m_leftPos, m_moveTime);
    }

    public void PlayTreasureAnimation(CallBack_Void callback)
    {
        StartCoroutine(TreasureAnimation(callback));
    }

    private IEnumerator TreasureAnimation(CallBack_Void callback)
    {
        m_objectTreasure.SetActive(true);
        yield return new WaitForSeconds(m_treasureTime);
        m_objectTreasure.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }
}
