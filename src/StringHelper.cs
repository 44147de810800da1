/*
 * Converts span markup in text into Unity rich-text color tags, and finds styled spans for later
 * substitution. FilterColorMsg rewrites the first "<span" tag, into <color=#RRGGBB> when it
 * carries color:(r,g,b) or by dropping the tag otherwise. It then calls itself on the result and
 * stops once no "<span" remains or a tag cannot be rewritten. ParsingSpanStyleColor and
 * ParsingSpanStyleNormal find the first span whose style starts with a given name and report its
 * position and inner text, plus a hex color for the color variant. CombineColor then wraps text in
 * a color tag using that hex value.
 */
using System;
using System.Text;
using UnityEngine;

public class StringHelper
{
    /// <summary>
    /// 过滤文本消息中的 颜色
    /// </summary>
    /// <param name="sMsg"></param>
    /// <returns></returns>
    public static string FilterColorMsg(string sMsg)
    {
        // A null message throws here, outside the try.
        if(!sMsg.Contains("<span"))
        {
            return sMsg;
        }
        try
        {
            int iSttime = sMsg.IndexOf("<span");
            int iEndtime = 0;
            if (iSttime >= 0)
            {
                iEndtime = sMsg.IndexOf(">", iSttime);
                if (iEndtime >= 0)
                {                    
                    // sPrefix is the whole opening tag, from "<span" up to and including its first
                    // ">".
                    string sPrefix = sMsg.Substring(iSttime, iEndtime - iSttime + 1);
                    int iColor = sPrefix.IndexOf("color:(");
                    int iEnd = 0;
                    if (iColor >= 0)
                    {
                        // The offset 7 skips the characters of "color:(", so sColor is the text
                        // inside the parentheses.
                        iEnd = sPrefix.IndexOf(")", iColor + 7);
                        if (iEnd >= 0)
                        {
                            string sColor = sPrefix.Substring(iColor + 7, iEnd - (iColor + 7));
                            string[] arrCol = sColor.Split(',');
                            if (arrCol.Length == 3)
                            {
                                string str16 = string.Empty;
                                for (int i = 0; i < arrCol.Length; i++)
                                {
                                    // Each component becomes two uppercase hex digits, so
                                    // "255,0,16" gives "FF0010"; a component that is not a number
                                    // throws and is handled by the catch below.
                                    str16 += int.Parse(arrCol[i]).ToString("X2");
                                }
                                string sColor16 = "<color=#" + str16 + ">";

                                StringBuilder sb = new StringBuilder();
                                sb.Append(sMsg.Substring(0, iSttime));
                                sb.Append(sColor16);
                                string sOri = sMsg.Substring(iEndtime + 1);
                                int iOriEnd = sOri.IndexOf("</span>");
                                if (iOriEnd >= 0)
                                {
                                    sb.Append(sOri.Substring(0, iOriEnd));
                                    sb.Append("</color>");
                                    // 7 is the length of "</span>", so the text after the closing
                                    // tag is kept.
                                    sb.Append(sOri.Substring(iOriEnd + 7));
                                }
                                // Each pass removes one "<span" tag, so the recursion ends after
                                // as many passes as there are span tags.
                                return FilterColorMsg(sb.ToString());
                            }
                        }
                    }
                    else
                    {                        
                        //常规处理
                        StringBuilder sb = new StringBuilder();
                        // A span without color:( is removed and only its inner text is kept.
                        sb.Append(sMsg.Substring(0, iSttime));
                        string sOri = sMsg.Substring(iEndtime + 1);
                        int iOriEnd = sOri.IndexOf("</span>");
                        if (iOriEnd >= 0)
                        {
                            sb.Append(sOri.Substring(0, iOriEnd));
                            sb.Append(sOri.Substring(iOriEnd + 7));
                        }
                        return FilterColorMsg(sb.ToString());
                    }
                }
            }
        }
        catch (Exception e)
        {
            // On any failure the error is logged and the message is returned as it was received.
            Debug.LogError("Error in FilterMsg:" + e);
        }
        return sMsg;
    }

    #region 动态处理
    /// <summary>
    /// Style names are matched directly after &lt;span style=" with a double quote, as in &lt;span
    /// style="VIP..."&gt;.
    /// </summary>
    public const string c_sStyleColor = "color";
    public const string c_sStyleVip = "VIP";
    public const string c_sStyleMoney = "Money";

    /// <summary>
    /// XXX and YYY are placeholders that CombineColor replaces with the hex color and the text.
    /// </summary>
    private static string s_sColorStr = "<color=#XXX>YYY</color>";

    /// <summary>
    /// 是否存在指定程式化
    /// </summary>
    /// <param name="sOriString"></param>
    /// <param name="sStyleName"></param>
    /// <returns></returns>
    public static bool HasSpanStyle(string sOriString, string sStyleName)
    {
        return sOriString.Contains("<span style=\"" + sStyleName);
    }

    /// <summary>
    /// 解析color程式化
    /// </summary>
    /// <param name="sOriString"></param>
    /// <returns></returns>
    public static SpanStyleColor ParsingSpanStyleColor(string sOriString)
    {
        SpanStyleColor ssc = new SpanStyleColor();
        ssc.bHas = false;
        // Strings shorter than 12 characters are reported as having no span.
        if (sOriString.Length < 12)
        {
            return ssc;
        }
        //'<span style='color:(255,0,0)'>剩余次数$$</span>'
        ssc.nStartIndex = sOriString.IndexOf("<span style=\"color");
        if (ssc.nStartIndex < 0)
        {
            return ssc;
        }
        else
        {
            ssc.bHas = true;
        }
        // Parentheses are searched from the span's start, and a color is taken only when at least
        // two characters sit between the first "(" and the first ")" after it.
        int iSttime = sOriString.IndexOf("(", ssc.nStartIndex);
        int iEndtime = sOriString.IndexOf(")", ssc.nStartIndex);
        if (iSttime > 0 && iEndtime > 0 && iEndtime - iSttime > 2)
        {
            string sColor = sOriString.Substring(iSttime + 1, iEndtime - iSttime - 1);
            string[] arrCol = sColor.Split(',');
            if (arrCol.Length == 3)
            {
                ssc.sColor = string.Empty;
                for (int i = 0; i < arrCol.Length; i++)
                {
                    ssc.sColor += int.Parse(arrCol[i]).ToString("X2");
                }
            }
        }
        int iSp_end = sOriString.IndexOf("</span>", ssc.nStartIndex);
        if (iSp_end < 0)//没有结尾
        {
            // Without a closing tag the span is taken to run to the last character.
            ssc.nEndIndex = sOriString.Length - 1;
        }
        else
        {
            // nEndIndex points at the final ">" of "</span>", 6 past its start; for a span at 0
            // with "</span>" at 20, nEndIndex and nLength are both 26, one less than the span's 27
            // characters.
            ssc.nEndIndex = iSp_end + 6;
        }
        ssc.nLength = ssc.nEndIndex - ssc.nStartIndex;
        // When no ">" is found, IndexOf gives -1 and iOriStart becomes 0; the second check needs a
        // closing tag after the inner text, so sAffect stays null without one.
        int iOriStart = sOriString.IndexOf(">", ssc.nStartIndex) + 1;
        if (iOriStart >= 0 && iOriStart < iSp_end)
        {
            ssc.sAffect = sOriString.Substring(iOriStart, iSp_end - iOriStart);
        }

        return ssc;
    }

    /// <summary>
    /// 解析普通程式化
    /// </summary>
    /// <param name="sOriString"></param>
    /// <param name="sStyleName"></param>
    /// <returns></returns>
    public static SpanStyleNormal ParsingSpanStyleNormal(string sOriString, string sStyleName)
    {
        // Works like ParsingSpanStyleColor without the color parse, matching any style name.
        SpanStyleNormal ssn = new SpanStyleNormal();
        ssn.bHas = false;
        if (sOriString.Length < 12)
        {
            return ssn;
        }

        //'<span style='color:(255,0,0)'>剩余次数$$</span>'
        ssn.nStartIndex = sOriString.IndexOf("<span style=\"" + sStyleName);
        if (ssn.nStartIndex < 0)
        {
            return ssn;
        }
        else
        {
            ssn.bHas = true;
        }
        int iSp_end = sOriString.IndexOf("</span>", ssn.nStartIndex);
        if (iSp_end < 0)//没有结尾
        {
            ssn.nEndIndex = sOriString.Length - 1;
        }
        else
        {
            ssn.nEndIndex = iSp_end + 6;
        }
        ssn.nLength = ssn.nEndIndex - ssn.nStartIndex;
        int iOriStart = sOriString.IndexOf(">", ssn.nStartIndex) + 1;
        if (iOriStart >= 0 && iOriStart < iSp_end)
        {
            ssn.sAffect = sOriString.Substring(iOriStart, iSp_end - iOriStart);
        }

        return ssn;
    }

    /// <summary>
    /// 合并颜色
    /// </summary>
    /// <param name="sColor"></param>
    /// <param name="sAffect"></param>
    /// <returns></returns>
    public static string CombineColor(string sColor, string sAffect)
    {
        // CombineColor("FF0000", "hi") gives <color=#FF0000>hi</color>.
        return s_sColorStr.Replace("XXX", sColor).Replace("YYY", sAffect);
    }
    #endregion
}

/// <summary>
/// Result of ParsingSpanStyleColor; sColor and sAffect stay null when they could not be found.
/// </summary>
public class SpanStyleColor
{
    public bool bHas;
    public string sColor;
    public int nStartIndex;
    public int nEndIndex;
    public int nLength;
    public string sAffect;
}

/// <summary>
/// Result of ParsingSpanStyleNormal; sAffect stays null when the span has no closing tag.
/// </summary>
public class SpanStyleNormal
{
    public bool bHas;
    public int nStartIndex;
    public int nEndIndex;
    public int nLength;
    public string sAffect;
}
