/*
 * Serializable level gift entry with defaults: level 1, count 10, reward item 1 ×1.
 */
using System;

[Serializable]
public class LevelGiftItem
{
    public int level = 1;
    public string spriteName = "";
    public int count = 10;
    public int rewardItemId = 1;
    public int rewardCount = 1;
    public int size;
    public string showName;
}
