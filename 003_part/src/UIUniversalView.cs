/*
 * A reusable confirmation dialog with a title, an optional item image, info text, one or two
 * buttons and pointer markers. The static Show opens the panel through GameHelper and UIManager,
 * then fills it by calling init on the instance captured in Awake. The panel must therefore have
 * awakened by the time Show reads instance. Both buttons report through one bool callback, true
 * for OK and false for close, and Hide closes the panel by its name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIUniversalView : MonoBehaviour
{
    private const string c_name = "UIUniversalView";

    private static UIUniversalView instance;

    public Text m_labelTitle;

    public Image m_spriteItem;
    public Text m_labelInfoItem;

    public Text m_labelInfo;

    public Text m_labelOK;
    public Text m_labelCancel;

    public Button m_buttonOK;
    public Button m_buttonCancel;

    /// <summary>
    /// m_listOne is active only in the single-button layout and m_listTwo only in the two-button
    /// layout, and RefreshButton always sets them to opposite states.
    /// </summary>
    public List<GameObject> m_listOne;
    public List<GameObject> m_listTwo;

    public GameObject m_objectFingerOK;
    public GameObject m_objectFingerCancel;

    // 深度
    public float m_uiDepth = -30000;

    /// <summary>
    /// 回调
    /// </summary>
    private CallBack_Void_B m_callback;

    /// <summary>
    /// Vector3.zero means "not recorded yet". initPosition fills these from the buttons on first
    /// use, so a button really placed at the local origin is read again on each call.
    /// </summary>
    private Vector3 m_vec3OK = Vector3.zero;
    private Vector3 m_vec3Cancel = Vector3.zero;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="tile">标题</param>
    /// <param name="info">信息</param>
    /// <param name="spriteName">物品图片</param>
    /// <param name="ok">ok标签</param>
    /// <param name="cancel">cancle标签</param>
    /// <param name="callback">回调</param>    
    /// <param name="fingerOK">显示ok手指</param>
    /// <param name="fingerCancel">看是cancle手指</param>
    /// <param name="depth">界面深度，-1为默认</param>
    public static void Show(string tile, string info, string spriteName, string ok, string cancel, CallBack_Void_B callback, bool fingerOK = false, bool fingerCancel = false, int depth = -1)
    {

        // A depth of -1 opens the panel with 0. Any other depth is added to the current top panel
        // Z, so depth 5 with a top of 100 gives 105, and the panel is then moved by m_uiDepth.
        if (depth == -1)
        {
            GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        }
        else 
        {
            GameHelper.ShowPanelExpand(UIManager.instance, c_name, depth + UIManager.instance.GetTopPanelZ());
            GameHelper.MovePanelZ(UIManager.instance, c_name, instance.m_uiDepth);
        }
        instance.init(tile, info, spriteName, ok, cancel, callback, fingerOK, fingerCancel);       
    }

    /// <summary>
    /// 记录两个按钮的初始位置。
    /// </summary>
    private void initPosition()
    {
        // This runs before RefreshButton on the first init, so the recorded OK position is the
        // layout's own and not the centered one.
        if (m_vec3OK == Vector3.zero)
        {
            m_vec3OK = m_buttonOK.transform.localPosition;
        }
        if (m_vec3Cancel == Vector3.zero)
        {
            m_vec3Cancel = m_buttonCancel.transform.localPosition;
        }      
    }

    /// <summary>
    /// 刷新标题和信息
    /// </summary>
    /// <param name="title"></param>
    private void RefreshTitleInfoItem(string title, string info, string item)
    {
        // A null or empty title hides the whole title container instead of showing blank text.
        if (string.IsNullOrEmpty(title))
        {
            m_labelTitle.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_labelTitle.transform.parent.gameObject.SetActive(true);
            m_labelTitle.text = title;
        }
        GameHelper.SetSpriteCustom(m_spriteItem, item);

        // Without an item image, the info goes to the plain label; with one, it goes to the label
        // beside the image. Only that label's container stays visible.
        if (string.IsNullOrEmpty(item))
        {
            m_labelInfo.text = info;
            m_labelInfo.transform.parent.gameObject.SetActive(true);
            m_labelInfoItem.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_labelInfoItem.text = info;
            m_labelInfoItem.transform.parent.gameObject.SetActive(true);
            m_labelInfo.transform.parent.gameObject.SetActive(false);
        } 
    }

    /// <summary>
    /// 刷新按钮
    /// </summary>
    /// <param name="ok"></param>
    /// <param name="cancel"></param>
    private void RefreshButton(string ok, string cancel)
    {
        m_labelOK.text = ok;
        m_labelCancel.text = cancel;
        // An empty cancel label switches to the single-button layout and centers OK between the
        // recorded positions. For example, OK at (-100,0,0) and Cancel at (100,0,0) put OK at the
        // origin.
        if (string.IsNullOrEmpty(cancel))
        {
           foreach(GameObject tempGo in m_listTwo)
           {
               tempGo.SetActive(false);
           }
           foreach (GameObject tempGo in m_listOne)
           {
               tempGo.SetActive(true);
           }
           m_buttonOK.transform.localPosition = (m_vec3OK + m_vec3Cancel) / 2f;      
        }
        else
        {
            foreach (GameObject tempGo in m_listOne)
            {
                tempGo.SetActive(false);
            }
            foreach (GameObject tempGo in m_listTwo)
            {
                tempGo.SetActive(true);
            }
            // Both buttons return to their recorded places, undoing any centering left by an
            // earlier single-button show.
            m_buttonOK.transform.localPosition = m_vec3OK;
            m_buttonCancel.transform.localPosition = m_vec3Cancel;
        }
    }
    
    /// <summary>
    /// 刷新手指显示
    /// </summary>
    /// <param name="fingerOK"></param>
    /// <param name="finggerCancel"></param>
    private void RefreshFinger(bool fingerOK, bool finggerCancel)
    {
        m_objectFingerOK.SetActive(fingerOK);
        m_objectFingerCancel.SetActive(finggerCancel);
    }

    #region UI响应方法

    /// <summary>
    /// 响应关闭
    /// </summary>
    public void OnClose()
    {
        // Neither handler hides the panel; closing is left to the callback or a Hide call.
        if (m_callback != null)
        {
            m_callback(false);
        }
    }

    /// <summary>
    /// 响应确认
    /// </summary>
    public void OnClickOK()
    {
        if (m_callback != null)
        {
            m_callback(true);
        }    
    }    

    #endregion

    #region 界面调用方法

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="tile"></param>
    /// <param name="info"></param>
    /// <param name="spriteName"></param>
    /// <param name="ok"></param>
    /// <param name="cancel"></param>
    private void init(string tile, string info, string spriteName, string ok, string cancel, CallBack_Void_B calback, bool fingerOK, bool fingerCancel)
    {

        // Each show replaces the previous callback, so a click reaches only the caller of the
        // latest Show.
        m_callback = calback;

        initPosition();
        RefreshTitleInfoItem(tile, info, spriteName);
        RefreshFinger(fingerOK, fingerCancel);
        RefreshButton(ok, cancel);
    }
    /// <summary>
    ///     关闭
    /// </summary>
    public static void Hide()
    {
        UIManager.instance.HidePanel(c_name, false);
    }
    #endregion
}
