/*
 * Reads sprite names from the first row of the "data/ImageShareInfo" XML into one ImageData, then
 * serves lookups from it. Grade letters A, B, C and S map to their sprite names in either case,
 * and a player rank maps to an entry of the comma-split rank list. The instance getter doesn't
 * load anything, so Init has to run before any lookup returns loaded names.
 */
using UnityEngine;
using System.Collections.Generic;
using ZPStudio;

/// <summary>
/// Field defaults show the expected format: single sprite names for grades and comma-separated
/// lists for rank and level sprites.
/// </summary>
public class ImageShareConfig
{
    public string A = "grade_A";
    public string B = "grade_B";
    public string C = "grade_C";
    public string S = "grade_S";
    public string PlayerRank = "b0,b1,b2,b3,b4,b5,b6,b7,b8,b9";
    public string LevelNum = "400,401,402,403,404,405,406,407,408,409";
}
public class ImageShareManager
{
    
  
    private const string m_xmlName = "ImageShareInfo";

    private static ImageShareManager m_instance;

    public static ImageShareManager instance
    {
        get 
        {
            if (m_instance == null)
            {
                m_instance = new ImageShareManager();

            }
            return m_instance; 
        }
    }

   

    private ImageData m_imageData = new ImageData();
    public void Init()
    {
        LoadXML();
    }

    private void LoadXML()
    {
        // Rows after the first are ignored; with no rows the ImageData fields stay unset.
        List<ImageShareConfig> data = ReflectionUtils.ReadXmlTest_SerializeData<ImageShareConfig>("data/"+m_xmlName);
        if (data != null && data.Count > 0)
        {
            m_imageData.m_A = data[0].A;
            m_imageData.m_B = data[0].B;
            m_imageData.m_C = data[0].C;
            m_imageData.m_S = data[0].S;
            m_imageData.m_playerRankSpriteNameArr = data[0].PlayerRank.Split(',');
            m_imageData.m_levelNum = data[0].LevelNum.Split(',');
        }   
    }
    
    /// <summary>
    /// 通过字符串A，B，C，S 获取图片名称
    /// </summary>
    /// <param name="ch"></param>
    /// <returns></returns>
    public string GetRankSpriteName(char ch)
    {
        // An unknown character is logged as an error and returns this empty string.
        string s = "";
        if (ch.Equals('A')||ch.Equals('a'))
        {
            s = m_imageData.m_A;
        }
        else if (ch.Equals('B') || ch.Equals('b'))
        {
            s = m_imageData.m_B;
        }
        else if (ch.Equals('C') || ch.Equals('c'))
        {
            s = m_imageData.m_C;
        }
        else if (ch.Equals('S') || ch.Equals('s'))
        {
            s = m_imageData.m_S;
        }
        else
        {
            ZPStudio.Logger.Error("不存在字符----="+ch);
        }

        return s;
    }

    public string GetPlayerRankSpriteName(int rank)
    {
        // The rank is used directly as an index, so rank 0 maps to the first name in the
        // PlayerRank list.
        return m_imageData.m_playerRankSpriteNameArr[rank];
    }



}
