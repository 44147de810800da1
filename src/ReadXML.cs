/*
 * Parses the XML reply of a gold purchase into PayItemGold entries and returns a message string:
 * empty on success, the server's message when the result code is not "100", or a fixed failure
 * text when anything throws. PayItemGold and PayItemDiamond are plain holders with the same four
 * fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class ReadXML
{
    private const string TAG = "ReadXML-> ";

    /// <summary>
    /// 读取购买返回的金币支付道具的备注信息
    /// </summary>
    public static string ReadSCPayGold(string xml, ref List<PayItemGold> liPayGold)
    {
        try
        {
            // The caller's list is reused, so it is emptied first and entries from an earlier call
            // never remain.
            liPayGold.Clear();

            XmlDocument xdoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities named in the
            // document.
            xdoc.XmlResolver = null;
            xdoc.LoadXml(xml);

            XmlNode rootNode = xdoc.SelectSingleNode("/Results/Result");
            // A missing Result node or Result attribute throws here and ends in the catch, which
            // returns the failure text.
            string sResult = rootNode.Attributes["Result"].Value;
            // Any code other than "100" counts as a refusal. Its message attribute is returned and
            // the list stays empty.
            if (!sResult.Equals("100"))
            {
                string sMsg = rootNode.Attributes["message"].Value;
                Debug.Log(TAG + "sMsg:" + sMsg);
                return sMsg;
            }
            XmlNode nodeItems = xdoc.SelectSingleNode("/Results/Items");

            if (nodeItems != null)
            {
                XmlNodeList itemList = nodeItems.ChildNodes;
                if (itemList != null && itemList.Count > 0)
                {
                    foreach (XmlNode item in itemList)
                    {
                        // Only child elements named Item become entries. Unknown attributes are
                        // ignored, and a missing attribute leaves its field at the default, null
                        // or 0.
                        if (item.Name.Equals("Item"))
                        {
                            PayItemGold payItem = new PayItemGold();
                            for (int i = 0; i < item.Attributes.Count; i++)
                            {
                                XmlAttribute attribute = item.Attributes[i];
                                if (attribute.Name == "id")
                                {
                                    payItem.id = attribute.Value;
                                }
                                else if (attribute.Name == "amount")
                                {
                                    // Parsing uses the invariant culture, so "9.99" reads the same
                                    // on devices whose locale uses a comma as the decimal mark.
                                    payItem.amount = double.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                else if (attribute.Name == "getjb")
                                {
                                    // Counts are parsed as double with the invariant culture and
                                    // then truncated: "12.9" -> 12. A bad number throws and ends
                                    // in the catch.
                                    payItem.getjb = (int)double.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                else if (attribute.Name == "senddiamond")
                                {
                                    payItem.senddiamond = (int)double.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                            liPayGold.Add(payItem);
                        }
                    }
                }
            }
            else
            {
                Debug.Log("name:null");
            }

            // An empty string means success, even when there is no Items node and the list stays
            // empty.
            return string.Empty;
        }
        catch (Exception e)
        {
            // On any error the list is emptied, so partly parsed items never come back together
            // with the failure text.
            liPayGold.Clear();
            Debug.LogError(TAG + "ReadSCPayGold:" + e.ToString());
            return "解析数据失败";
        }
    }


}

/// <summary>
/// 购买金币的道具
/// </summary>
public class PayItemGold
{
    public string id;            //道具Id
    public double amount;        //需要消费金额
    public int getjb;             //能获得金币
    public int senddiamond;       //赠送钻石
}

/// <summary>
/// 购买钻石的道具
/// </summary>
public class PayItemDiamond
{
    public string id;            //道具Id
    public double amount;        //需要消费金额
    public int getjb;             //能获得金币
    public int senddiamond;       //赠送钻石
}
