/*
 * Serializable set of UI references for one item: name, description, icon and root object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RedPaperItemData
{
    public Text m_labelDescription;
    public Image m_spriteIcon;
    public GameObject m_objectItem;
    public Text m_labelName;
}
