/*
 * Plays the opening animation for the child lamps named PMDeng_ plus an index. A coroutine first
 * collects and hides the lamps, giving each a starting color index that cycles through the
 * configured color list and a start flash on odd indices. It then switches the lamps on one by one
 * from the highest index down, and afterwards sets each lamp's Point sprite to its flash or
 * unflash atlas. doingPaoMaDengsBegin stays true until both passes finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PaoMaDengsBegin : MonoBehaviour
{
    public static PaoMaDengsBegin instance;
    public bool doingPaoMaDengsBegin = true;
    public float BeginSpeed = 0f;
    public float LightSpeed = 0f;

    public Dictionary<int, Transform> PaoMaDengs;

    void Awake()
    {
        instance = this;
        doingPaoMaDengsBegin = true;
    }

    // Use this for initialization
    void Start()
    {
        doingPaoMaDengsBegin = true;
        StartCoroutine(DoPaoMaDengsBegin());
    }

    IEnumerator DoPaoMaDengsBegin()
    {
        yield return null;
        int PmdsNum = this.gameObject.transform.childCount;
        PaoMaDengs = new Dictionary<int, Transform>();
        for (int i = 0; i < PmdsNum; i++)
        {
            if (this.gameObject.transform.FindChild("PMDeng_" + i) != null)
            {
                PaoMaDengs.Add(i, this.gameObject.transform.FindChild("PMDeng_" + i));
                PaoMaDengs[i].gameObject.SetActive(false);
                // With four configured colors, lamp 6 starts at color 2 and, being even, does not
                // start flashing.
                PaoMaDengs[i].gameObject.GetComponent<PaoMaDeng>().mStartColorId = i % UIGuessManager.SharedUIGuessManager().pmdColorsConfigList.Count;
                PaoMaDengs[i].gameObject.GetComponent<PaoMaDeng>().mStartFlash = (i % 2 == 0 ? false : true);
            }
        }

        yield return null;
        for (int i = PmdsNum - 1; i >= 0; i--)
        {
            PaoMaDengs[i].gameObject.SetActive(true);
            PaoMaDengs[i].GetComponent<PaoMaDeng>().ChangeFlash(false);
            // BeginSpeed is the delay in seconds between lamps, so this pass lasts about the lamp
            // count times BeginSpeed.
            yield return new WaitForSeconds(BeginSpeed);
        }

        for (int i = PmdsNum - 1; i >= 0; i--)
        {
            PaoMaDengs[i].gameObject.SetActive(true);
            ImageUtil.SetSprite(PaoMaDengs[i].FindChild("Point").gameObject.GetComponent<UnityEngine.UI.Image>(), PaoMaDengs[i].GetComponent<PaoMaDeng>().getStartFlash() ? PaoMaDeng.altasname_flash : PaoMaDeng.altasname_unflash);
            // The second pass repeats the same order with LightSpeed as the per-lamp delay.
            yield return new WaitForSeconds(LightSpeed);
        }

        this.doingPaoMaDengsBegin = false;
        yield return null;
    }

    public static PaoMaDengsBegin SharedPaoMaDengsBegin()
    {
        return instance;
    }
}
