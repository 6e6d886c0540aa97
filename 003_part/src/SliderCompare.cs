/*
 * Sets the values of two Slider components in one call, the upper slider first and the lower
 * second.
 */
using UnityEngine;
using UnityEngine.UI;
public class SliderCompare : MonoBehaviour {
    public Slider m_upSlider;
    public Slider m_downSlider;

    public void Init(float upSliderRate, float downSliderRate)
    {
        m_upSlider.value = upSliderRate;
        m_downSlider.value = downSliderRate;
    }

}
