using DG.Tweening;
using UnityEngine;

/// <summary>
/// The guess-the-size screen. Its card and marquee lights read the round's state from it and step
/// together on two shared frame counters: pukepaicount runs 0..PuKePaiSpeed - 1 and
/// paomadengcount 0..PaoMaDengSpeed - 1, both advanced once a frame after every light has read
/// them. It registers itself with UIGuessManager on waking.
/// </summary>
public class UIGuessMainPanel : MonoBehaviour, UIGuessInf
{
    public const string Name = "UIGuessMainPanel";
    public static UIGuessMainPanel instance;

    public int PuKePaiSpeed = 5;
    public int PaoMaDengSpeed = 10;
    public float m_shakeDuration = 0.3f;
    public Vector3 m_shakeStrength = new Vector3(15, 15);

    [HideInInspector]
    public int pukepaicount;
    [HideInInspector]
    public int paomadengcount;
    [HideInInspector]
    public GuessState guessState = GuessState.ChooseStart;
    [HideInInspector]
    public GuessResult guessResult = GuessResult.Win;

    public static UIGuessMainPanel SharedGuessTheSizeMain()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        if (UIGuessManager.instance != null)
        {
            UIGuessManager.instance.RegisterInf(this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void LateUpdate()
    {
        pukepaicount = (pukepaicount + 1) % Mathf.Max(1, PuKePaiSpeed);
        paomadengcount = (paomadengcount + 1) % Mathf.Max(1, PaoMaDengSpeed);
    }

    public void ShakeScreen()
    {
        transform.DOShakePosition(m_shakeDuration, m_shakeStrength, 50, 90, false);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
