/*
 * Static helpers that parse config strings into item lists or ints, roll percentage chances and
 * read the clock at whole-second precision.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModelLevelUtil
{
    /// <summary>
    /// Expects "id_count" pairs joined by commas, so "3_5,7_1" gives clones of item 3 ×5 and item 7
    /// ×1; an empty string, or a pair without '_', makes int.Parse or the array index throw.
    /// </summary>
    public static List<Item> ChangeStringToItems(string str)
    {
        List<Item> result = new List<Item>();
        foreach (string temp in str.Split(','))
        {
            string[] tempArray = temp.Split('_');
            Item addItem = ItemManager.instance.CloneItem(int.Parse(tempArray[0]), int.Parse(tempArray[1]));
            result.Add(addItem);
        }
        return result;
    }

    /// <summary>
    /// '#' separates groups, so "1_2#3_4" yields an array of two single-item lists.
    /// </summary>
    public static List<Item>[] ChangeStringToItemListArray(string str)
    {
        string[] temp = str.Split('#');
        List<Item>[] returnValue = new List<Item>[temp.Length];
        for (int i = 0; i < temp.Length; i++)
        {
            returnValue[i] = ChangeStringToItems(temp[i]);
        }
        return returnValue;
    }

    public static List<int> ChangeStringToIntList(string str)
    {
        string[] temp = str.Split(',');
        List<int> result = new List<int>();
        foreach (string s in temp)
        {
            result.Add(int.Parse(s));
        }
        return result;
    }

    /// <summary>
    /// Rolls 0–99 and succeeds when the roll is at most i, so i = 30 passes on 31 of 100 outcomes
    /// and any i of 99 or more always passes.
    /// </summary>
    public static bool Probability(int i)
    {
        return i >= new System.Random().Next(0, 100);
    }

    public static System.DateTime GetNowTime()
    {
        // Rebuilds the local time without its fraction of a second, so differences between two
        // results are whole seconds.
        var sDt = System.DateTime.Now;
        return new System.DateTime(sDt.Year, sDt.Month, sDt.Day, sDt.Hour, sDt.Minute, sDt.Second);
    }
}
