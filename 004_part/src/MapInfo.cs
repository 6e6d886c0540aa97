/*
 * Serializable map record with a Name and an integer fromLevel.
 */
using System;

[Serializable]
public class MapInfo
{
    public string Name;
    public int fromLevel;
}
