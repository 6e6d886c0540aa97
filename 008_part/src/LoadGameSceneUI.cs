/*
 * Drives the scene-loading progress bar. On enable it zeroes a per-level saved value, stops music
 * and picks a random tip. Each frame it shows the larger of a slow timer and the reported load
 * progress, clamped to 0..1, and slides the light image along with it. Start sizes the panel to
 * the UIManager root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadGameSceneUI : MonoBehaviour
{

    public List<string> m_stringTips;
    public Slider progressBar;
    public Transform m_lightImage;
    public Vector3 m_startPos;
    public Vector3 m_endPos;
    public Text m_labelTips;

    static Vector2 _rect = Vector2.zero;
    static Vector2 s_rect
    {
        get
        {
            if (_rect == Vector2.zero)
            {
                _rect = (UIManager.instance.transform as RectTransform).sizeDelta;
            }
            return _rect;
        }
    }

    private void OnEnable()
    {
        PlayerUtils.Save("game_layer_free_privilege_" + GameDataManager.getVali(G_DataType.CURRENT_SELECTED_LEVEL_ID), 0);
        SetProgress(0);
        MusicManager.instance.StopBGM();
        progress = targetProgress = 0;
        m_labelTips.text = m_stringTips[UnityEngine.Random.Range(0, m_stringTips.Count)];
    }

    void Start()
    {
        RectTransform r = transform as RectTransform;
        if (r != null)
        {
            r.sizeDelta = s_rect;
        }
        uptime = 0;
    }

    float uptime;
    float targetProgress;
    float progress;

    private void Update()
    {
        targetProgress = Mathf.Clamp01(Mathf.Max(uptime, LTUIInterface.instance.GetLevelLoadProgress()));

        // Grows by 0.1 per second while below 0.8, so after about 8 seconds the bar shows at least
        // 0.8 even if reported progress lags.
        if (uptime < 0.8f)
        {
            uptime += Time.deltaTime * 0.1f;
        }

        progress = targetProgress;
        SetProgress(progress);
    }

    void OnDisable()
    {
        progressBar.value = 1;
    }

    #region 外部方法

    public void SetProgress(float p)
    {
        progressBar.value = p;
        m_lightImage.transform.localPosition = Vector3.Lerp(m_startPos, m_endPos, p);
    }

    #endregion
}
