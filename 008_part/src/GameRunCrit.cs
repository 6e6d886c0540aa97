using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pooled crit number over the run: it shows its text, then drifts off and goes back to the pool
/// through the GameRunTipsUI above it.
/// </summary>
public class GameRunCrit : MonoBehaviour
{
    public Text m_text;

    public void init(string text)
    {
        m_text.text = text;
        GameRunTipsUI tips = GetComponentInParent<GameRunTipsUI>();
        if (tips != null)
        {
            tips.DestroyCritFlying(transform);
        }
    }
}
