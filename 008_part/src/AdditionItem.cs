using System.Xml.Serialization;

/// <summary>
/// One bonus of the table "additionCfg": for each effect a kind (none, a flat number or a rate in
/// percent) and its value, the special bullet and skill settings, an item given for free with it
/// (-1 for none) and its text "name:value", split by Init into descList.
/// </summary>
public class AdditionItem
{
    public int id;
    public string desc = "";
    public int freeItemID = -1;

    public AdditionType propTimeType;
    public float propTimeValue;
    public AdditionType propCDTimeType;
    public float propCDTimeValue;
    public AdditionType scoreAddType;
    public float scoreAddValue;
    public AdditionType coinAddType;
    public float coinAddValue;
    public AdditionType skillCDTimeType;
    public float skillCDTimeValue;
    public AdditionType skillDurationType;
    public float skillDurationValue;
    public AdditionType dropAddType;
    public float dropAddValue;
    public AdditionType dropProbalityAddType;
    public float dropProbalityAddValue;
    public AdditionType bossHurtAddType;
    public float bossHurtAddValue;
    public AdditionType rewardAddType;
    public float rewardAddValue;
    public AdditionType letteryAddType;
    public float letteryAddValue;
    public AdditionType privilegeAddType;
    public float privilegeAddValue;
    public AdditionType resurrectionAddType;
    public float resurrectionAddValue;
    public AdditionType hitAddType;
    public float hitValue;
    public AdditionType critAddType;
    public float critAddValue;
    public AdditionType attackType;
    public float attackValue;
    public AdditionType attackSpeedType;
    public float attackSpeedValue;
    public AdditionType attackDistanceType;
    public float attackDistanceValue;

    public bool autoShootAdd;
    public int luckyAdd;
    public string skillDurationTimeSpecial;
    public float fishCostCoin;
    public float weightValue;

    public float bulletSpeeds;
    public float bulletNumbers;
    public float bulletAngles;
    public int bulletType = -1;
    public int bulletEffect = -1;
    public float bulletInterval;
    public float bulletCrazy;

    [XmlIgnore]
    public string[] descList = { "", "" };

    public void Init()
    {
        string text = desc ?? "";
        int split = text.IndexOfAny(new char[] { ':', '：' });
        if (split < 0)
        {
            descList = new string[] { text, "" };
        }
        else
        {
            descList = new string[] { text.Substring(0, split), text.Substring(split + 1) };
        }
    }
}
