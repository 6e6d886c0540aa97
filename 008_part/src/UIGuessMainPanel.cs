using DG.Tweening;
using UnityEngine;

/// <summary>
/// The guess-the-size screen as its card, marquee lights and star read it: the round's state and two
/// shared frame counters, pukepaicount running 0..PuKePaiSpeed - 1 and paomadengcount
/// 0..PaoMaDengSpeed - 1, both advanced once a frame after every light has read them.
/// </summary>
public class UIGuessMainPanel : MonoBehaviour
{
    public static UIGuessMainPanel instance;

    public int PuKePaiSpeed = 5;
    public int PaoMaDengSpeed = 10;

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
    }

    void LateUpdate()
    {
        pukepaicount = (pukepaicount + 1) % PuKePaiSpeed;
        paomadengcount = (paomadengcount + 1) % PaoMaDengSpeed;
    }

    public void ShakeScreen()
    {
        transform.DOShakePosition(0.3f, new Vector3(15, 15), 50, 90, false);
    }
}
