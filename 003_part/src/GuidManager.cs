/*
 * Drives a step-by-step on-screen guide. Each call to ShowNextStep or
 * SetFingerPosWithoutSetAsLastSibling uses the step at curStep and moves a pointer image under
 * that step's parent. ShowNextStep also moves an optional covering shelter and the step's
 * highlighted objects. Both methods share curStep, so calls to either one still walk the list in
 * order. Once curStep reaches steps.Count, advancing ends the guide: the pointer is parked under
 * the shelter and the shelter is hidden, or only the pointer is hidden when there is no shelter.
 * isGuiding reads that active state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class GuidStep
{
    /// <summary>
    /// Local position given to the pointer after it is parented under transformParentFinger.
    /// </summary>
    public Vector3 vec3Finger;
    public Transform transformParentFinger;
    public Transform transformParnetHighLight;
    public List<GameObject> listHighLight;
}

public class GuidManager : MonoBehaviour {
    public Image spFinger;
    public GameObject m_objectShelter;
    public List<GuidStep> steps;
    GuidStep curStepItme;
    /// <summary>
    /// Index of the next step to show. It only grows, and any value at or past steps.Count means
    /// the guide is finished.
    /// </summary>
    int curStep = 0;

    public bool ShowNextStep()
    {
        if (!isGuidFinished())
        {
            if (m_objectShelter != null)
            {
                m_objectShelter.SetActive(true);
                m_objectShelter.transform.parent = steps[curStep].transformParnetHighLight;
                // Objects placed last among their siblings render over the rest of that parent's
                // children. The highlighted items and the pointer are placed after the shelter, so
                // they end up above it.
                m_objectShelter.transform.SetAsLastSibling();
                Vector3 pos = m_objectShelter.transform.localPosition;
                pos.z -= 1000;
                m_objectShelter.transform.localPosition = pos;
            }

            foreach(GameObject item in steps[curStep].listHighLight)
            {
                item.transform.parent = steps[curStep].transformParnetHighLight;
                item.transform.SetAsLastSibling();
            }
            spFinger.transform.parent = steps[curStep].transformParentFinger;
            spFinger.transform.SetAsLastSibling();
            spFinger.transform.localPosition = steps[curStep].vec3Finger;
            curStep++;
            return true;
        }
        else {
            if (m_objectShelter != null)
            {
                spFinger.transform.SetParent(m_objectShelter.transform);
                m_objectShelter.SetActive(false);
            }
                
            else
                spFinger.gameObject.SetActive(false);
            return false;
        }
    }

    public void SetFingerPosWithoutSetAsLastSibling()
    {
        if (!isGuidFinished())
        {
            spFinger.transform.parent = steps[curStep].transformParentFinger;
            spFinger.transform.localPosition = steps[curStep].vec3Finger;
            curStep++;
        }
        else
        {
            if (m_objectShelter != null)
            {
                spFinger.transform.SetParent(m_objectShelter.transform);
                m_objectShelter.SetActive(false);
            }
            else
                spFinger.gameObject.SetActive(false);
        }
    }

    public bool isCurStep(int step) {
        return step == curStep;   
    }

    public bool isGuidFinished()
    {
        return steps.Count <= curStep;
    }

    public bool isGuiding()
    {
        bool b = false;
        if (m_objectShelter != null)
            b = m_objectShelter.activeSelf;
        else
            b = spFinger.gameObject.activeSelf;
        return b;
    }

    public void SetEnd()
    {
        if (m_objectShelter != null)
        {
            spFinger.transform.parent = m_objectShelter.transform;
            m_objectShelter.SetActive(false);
        }
        else
            spFinger.gameObject.SetActive(false);
    }
}
