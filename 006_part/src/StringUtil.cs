/*
 * Static helpers that convert between byte arrays and Base64 text using the .NET Convert class.
 */
using UnityEngine;

/// <summary>
/// 字符串辅助
/// </summary>
public class StringUtil
{
    static System.Collections.Generic.List<string> stringFilterHelper = new System.Collections.Generic.List<string>(32);

     /// <summary>
    /// 编码成BASE64字符串
    /// </summary>
    public static string EncodeTo64(byte[] toEncode)
    {
        return System.Convert.ToBase64String(toEncode);
    }

    /// <summary>
    /// 由BASE64字符串解码成字节数组
    /// </summary>
    public static byte[] DecodeFrom64ToByteArray(string encodedData)
    {
        // A null string returns null instead of throwing; malformed Base64 still throws
        // FormatException.
        return encodedData != null ? System.Convert.FromBase64String(encodedData) : null;
    }
}
