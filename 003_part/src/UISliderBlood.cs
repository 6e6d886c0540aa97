/*
 * Health bar that shows a level label and a bar whose transform x scale is (value - min) / (max -
 * min). init sets the bar instantly, while hurtBlood animates it down with DOTween. The tweens
 * carry an id built from the instance, so pausing by that id affects only this bar.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UISliderBlood : MonoBehaviour
{
    public TextMesh m_textLevel;
    float m_IValue;
    int m_ILevel;
    public string m_stringFLevel;
    public float m_time;
    int m_maxValue;
    int m_minValue;
    public Transform  m_transformScale;
    string m_stringID;

    public void Awake()
    {
        // An instance-based id keeps each bar's tween separate from others when pausing.
        m_stringID = "ui_slider_blood_" + GetInstanceID();
    }

    public void init(int level, int value, int maxValue, int minValue = 0)
    {
        m_ILevel = level;
        m_maxValue = maxValue;
        m_minValue = minValue;
        m_IValue = value;
        // Pauses any running hurt tween so it cannot overwrite the scale that Refresh sets next.
        DOTween.Pause(m_stringID);

        Refresh();
    }

    public bool hurtBlood(int hurt)
    {
        // Returns false without animating if the value is already at or below the minimum.
        // Otherwise it returns whether any value remains after the hit.
        if (m_IValue <= m_minValue)
        {
            return false;
        }
        else
        {
            // The tween starts from the scale currently displayed, so a hit during a running tween
            // continues from where the bar is; that earlier tween is paused just before.
            float valueBegin = m_transformScale.localScale.x;
            // With max 100, min 0 and value 100, a hurt of 50 leaves 50 and targets scale 0.5. A
            // further hurt of 60 clamps to 0 and returns false.
            m_IValue = Mathf.Max(m_IValue -= hurt, m_minValue);
            float valueEnd = (m_IValue - m_minValue) / (m_maxValue - m_minValue);
            DOTween.Pause(m_stringID);
            DOTween.To((float value) => { m_transformScale.localScale = new Vector3(value, 1, 1); }, valueBegin, valueEnd, m_time)
                .SetId(m_stringID);
            return m_IValue > m_minValue;
        }

    }
    void Refresh()
    {
        RefreshLevel();
        RefreshBar();

    }
    void RefreshBar()
    {
        float valueEnd = (m_IValue - m_minValue) / (m_maxValue - m_minValue);
        m_transformScale.localScale = new Vector3(valueEnd, 1, 1);

    }
    void RefreshLevel()
    {
        // m_stringFLevel is a format string whose {0} receives the level.
        m_textLevel.text = string.Format(m_stringFLevel, m_ILevel);
    }

    [ContextMenu("init")]
    void test0()
    {
        init(5, 100, 100);
    }
    [ContextMenu("hurt")]
    void test1()
    {
        hurtBlood(50);
    }
}
