/*
 * Drives one indicator image, changing its sprite and colour from a shared colour table as the
 * guessing panel moves through its states. OnEnable sets the starting colour and flash state, and
 * each frame Update reads the panel's state and counter. While choosing, the image toggles its
 * flash sprite and steps to the next colour whenever the shared counter equals speed minus one.
 * After a result, a loss shows the unflashed sprite with the image's original colour, while any
 * other result shows the flashed sprite. The next choosing phase then restores the start settings
 * and zeroes the shared counter.
 */
using System;
using UnityEngine;
using ZPStudio;
using UnityEngine.UI;

public class PaoMaDeng : MonoBehaviour
{
    [HideInInspector]
    public int mStartColorId;
    [HideInInspector]
    public bool mStartFlash;

    [HideInInspector]
    public static string altasname_unflash = "daxiao_paomadeng_zhuangtai2";

    [HideInInspector]
    public static string altasname_flash = "daxiao_paomadeng_zhuangtai1";

    public Image point;
    private int colorcount;
    private int curColorId;
    private bool curFlash;
    private bool fromChoosedtoChoosing;
    /// <summary>
    /// Colour read from the image in Awake, which runs before OnEnable overwrites it, so that
    /// ResetColor can restore it.
    /// </summary>
    private Color oriColor;

    void Awake()
    {
        oriColor = point.color;
    }
    void Start()
    {
        fromChoosedtoChoosing = false;
    }

    void OnEnable()
    {
        PaoMaDengColorsConfig t = UIGuessManager.SharedUIGuessManager().pmdColorsConfigList[mStartColorId];
        // Config channels are integers from 0 to 255, so dividing by 255 maps 255 to 1.0 and 128
        // to about 0.5 for Unity's Color.
        point.color = new Color((float)t.r / 255, (float)t.g / 255, (float)t.b / 255, (float)t.a / 255);
        colorcount = UIGuessManager.SharedUIGuessManager().pmdColorsConfigList.Count;
        curColorId = mStartColorId;
        curFlash = mStartFlash;
    }

    public void ResetColor()
    {
        point.color = oriColor;
    }

    public bool getStartFlash()
    {
        return mStartFlash;
    }

    void Update()
    {
        // All updates are skipped while the shared begin-sequence flag is set.
        if (PaoMaDengsBegin.SharedPaoMaDengsBegin().doingPaoMaDengsBegin)
            return;

        int curpaomadengcount = UIGuessMainPanel.SharedGuessTheSizeMain().paomadengcount;
        int paomadengspeed = UIGuessMainPanel.SharedGuessTheSizeMain().PaoMaDengSpeed;

        switch (UIGuessMainPanel.SharedGuessTheSizeMain().guessState)
        {
            case GuessState.Choosed:
                if (UIGuessMainPanel.SharedGuessTheSizeMain().guessResult == GuessResult.Lose)
                {
                    ChangeFlash(false);
                    ResetColor();
                }
                    
                else
                {
                    ChangeFlash(true);
                    fromChoosedtoChoosing = true;
                }
                    
                //游戏结算状态要做的事情
                fromChoosedtoChoosing = true;
                break;
            case GuessState.ChooseStart:
            case GuessState.Choosing:

                if (fromChoosedtoChoosing)
                {
                    fromChoosedtoChoosing = false;
                    ChangeFlash(mStartFlash);
                    PaoMaDengColorsConfig t = UIGuessManager.SharedUIGuessManager().pmdColorsConfigList[mStartColorId];
                    point.color = new Color((float)t.r / 255, (float)t.g / 255, (float)t.b / 255, (float)t.a / 255);
                    UIGuessMainPanel.SharedGuessTheSizeMain().paomadengcount = 0;
                }

                // The step happens when the shared counter reads speed minus one; for example,
                // with a speed of 5 it happens when the counter reads 4.
                if (curpaomadengcount == (paomadengspeed - 1))
                {
                    curFlash = !curFlash;
                    ChangeFlash(curFlash);
                    ChangeColor();
                }
                break;
        }
    }

    public void ChangeFlash(bool flash)
    {
        ImageUtil.SetSprite(point, flash ? altasname_flash : altasname_unflash);
    }

    private void ChangeColor()
    {
        curColorId = curColorId + 1;
        // The index wraps: with 6 colours, id 5 steps to 6, which resets to 0.
        if (curColorId == colorcount)
        {
            curColorId = 0;
        }
        PaoMaDengColorsConfig t = UIGuessManager.SharedUIGuessManager().pmdColorsConfigList[curColorId];
        point.color = new Color((float)t.r / 255, (float)t.g / 255, (float)t.b / 255, (float)t.a / 255);
    }
}

[Serializable]
public class PaoMaDengColorsConfig
{
	public int colorid;
	public int r;
	public int g;
	public int b;
	public int a;
}
