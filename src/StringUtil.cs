/*
 * Removes every whitespace character, including interior ones, via the regex class \s.
 */
using System.Text.RegularExpressions;
using FairyGUI;
using UnityEngine;

public class StringUtil
{
    /// <summary>
    /// 对字符串进行所有空格的剔出
    /// </summary>
    public static string TrimAll(string strOrg)
    {
        return Regex.Replace(strOrg, @"\s", string.Empty);
    }
}
