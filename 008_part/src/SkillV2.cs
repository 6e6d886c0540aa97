/*
 * Holds one skill's cooldown, duration and distance, chosen per level from comma-separated strings
 * and then adjusted by bonuses. Init splits the three strings into float lists, initByLevel picks
 * each value by level index, and add_count then scales and offsets cooldown and duration, so the
 * calls are meant to run in that order. The linked item is looked up lazily from itemID.
 */
using UnityEngine;
using System.Collections.Generic;
public class SkillV2 : IItemData
{
    public int skillID = 1;
    public int itemID = 150;
    private float _cdTime = 10.0f;
    public float cdTime
    {
        get { return _cdTime; }
    }
    private float _duration = 2.0f;
    private float _distance = 50.0f;
    public string cdTimeStr = "";
    public string durationStr = "";
    public string distanceStr = "";
    private List<float> cdTimeList = new List<float>();
    private List<float> durationList = new List<float>();
    private List<float> distanceList = new List<float>();

    public string skill_Type;

    public TypeSkill skillType;

    public string desc;

    public string icon;

    public int payID;
    public int payItemID;
    public int payNum;
    public int buyNum;

    private Item _item;

    /// <summary>
    /// Cooldown is cut by the rate, then by the flat amount, and floored at zero: 10 with rate 0.2
    /// and flat 1 gives 10*0.8-1 = 7. Duration grows the same way: 2 with rate 0.5 and flat 0.5
    /// gives 3.5. Each special entry is split as name,value and adds its value only when the name
    /// equals the enum name of skillType.
    /// </summary>
    public void add_count(AdditionCount ac)
    {
        _cdTime *= (1.0f - ac.skillCDTimeRateValue);
        _cdTime -= ac.skillCDTimeNumicValue;
        _cdTime = Mathf.Max(0, _cdTime);

        _duration *= (1.0f + ac.skillDurationTimeRateValue);
        _duration += ac.skillDurationTimeNumicValue;

        string[] splits;
        foreach (string v in ac.listSkillSpecial)
        {
            splits = v.Split(',');
            if (skillType.ToString() == splits[0])
            {
                _duration += float.Parse(splits[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// The level is a zero-based index, so level 0 takes the first entry. A level past the end of a
    /// list sets that value to 0, and so does every level if Init has not filled the lists yet.
    /// </summary>
    public void initByLevel(int level)
    {
        if (level < durationList.Count)
            _duration = durationList[level];
        else
            _duration = 0.0f;

        if (level < cdTimeList.Count)
            _cdTime = cdTimeList[level];
        else
            _cdTime = 0.0f;

        if (level < distanceList.Count)
            _distance = distanceList[level];
        else
            _distance = 0.0f;
    }

    public void Init()
    {
        cdTimeList = Utils.ParseStringToFloatList(cdTimeStr, ',');
        durationList = Utils.ParseStringToFloatList(durationStr, ',');
        distanceList = Utils.ParseStringToFloatList(distanceStr, ',');
    }

    public SkillV2 Clone()
    {
        // The lists are assigned by reference, so the copy and this skill share the same List
        // objects.
        return new SkillV2()
        {
            skillID = this.skillID,
            itemID = this.itemID,
            _cdTime = this._cdTime,
            _duration = this._duration,
            cdTimeList = this.cdTimeList,
            durationList = this.durationList,
            cdTimeStr = this.cdTimeStr,
            durationStr = this.durationStr,
            skill_Type = this.skill_Type,
            skillType = this.skillType,
        };
    }

    public Item Iitem
    {
        get
        {
            // A null lookup is not cached, so it is tried again on the next access.
            if (null == _item) _item = ItemManager.instance.GetItem(itemID);
            return _item;
        }
    }
}
