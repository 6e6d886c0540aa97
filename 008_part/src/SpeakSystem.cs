/*
 * A lazily created singleton whose constructor reads two XML tables, speak items and speak model
 * levels, into dictionaries keyed by ID. isVisit and visit track a per-level flag stored through
 * PlayerUtils under the key "speak_system_level" plus the ID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class SpeakSystem
{
    private const string c_speak_attrs_name = "speaksItemsAttrs";

    private static SpeakSystem s_instance;


    private Dictionary<int, SpeakItem> m_dicSpeakItems = new Dictionary<int, SpeakItem>();



    private const string c_speak_model_level_name = "speakModelLevels";

    private Dictionary<int, SpeakModelLevel> m_dicSpeakModel = new Dictionary<int, SpeakModelLevel>();

    /// <summary>
    /// A repeated ID makes Add throw, and so does a null list in foreach.
    /// </summary>
    private SpeakSystem()
    {
        foreach (SpeakItem item in ReflectionUtils.ReadXmlTest_SerializeData<SpeakItem>("data/" + c_speak_attrs_name))
        {
            m_dicSpeakItems.Add(item.ID, item);
        }
        foreach (SpeakModelLevel model in ReflectionUtils.ReadXmlTest_SerializeData<SpeakModelLevel>("data/" + c_speak_model_level_name))
        {
            m_dicSpeakModel.Add(model.ID, model);
        }
    }

    public static SpeakSystem instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new SpeakSystem();

            return s_instance;
        }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for an unknown ID.
    /// </summary>
    public SpeakModelLevel getSpeakModelLevel(int id)
    {
        return m_dicSpeakModel[id];
    }

    public SpeakItem getSpeakItem(int id)
    {
        return m_dicSpeakItems[id];
    }

    /// <summary>
    /// Models with onlyOne false report false whatever was saved; the others report true only once
    /// visit has stored 1. For example, ID 3 reads the key speak_system_level3.
    /// </summary>
    public bool isVisit(int id)
    {
        SpeakModelLevel model = SpeakSystem.instance.getSpeakModelLevel(id);

        if (!model.onlyOne)
        {
            return false;
        }

        return PlayerUtils.GetInt("speak_system_level" + id, 0) == 1;
    }

    public void visit(int id)
    {
        PlayerUtils.Save("speak_system_level" + id, 1);
    }
}
