/*
 * Parses an XML payment list. Each Item element under /Results/Items becomes a PayItem, stored in
 * the shared static dictionary under its position: "0", "1" and so on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class SDKReadXML {

	private string xml2= "<?xml version=\"1.0\" encoding=\"gb2312\" ?>\n<Results>\n"+
		"\t<Result Result=\"100\" message=\"\" />\n"+
			"\t<Items>\n\t\t<Item id=\"\" amount=\"6.00\" getjb=\"60000\" payDescription=\"游戏服务\" vip=\"红钻4天\" />\n"+
			"\t\t<Item id=\"\" amount=\"12.00\" getjb=\"120000\" payDescription=\"游戏服务\" vip=\"红钻8天\" />\n"+
			"\t\t<Item id=\"\" amount=\"30.00\" getjb=\"300000\" payDescription=\"游戏服务\" vip=\"蓝钻7天\" />\n"+
			"\t\t<Item id=\"\" amount=\"50.00\" getjb=\"500000\" payDescription=\"游戏服务\" vip=\"蓝钻15天\" />\n"+
			"\t\t<Item id=\"\" amount=\"98.00\" getjb=\"980000\" payDescription=\"游戏服务\" vip=\"金钻7天\" />\n"+
			"\t\t<Item id=\"\" amount=\"198.00\" getjb=\"1980000\" payDescription=\"游戏服务\" vip=\"金钻15天\" />\n"+
			"\t</Items>\n</Results>";

	/// <summary>
	/// Static and shared by all callers; Read clears it before parsing.
	/// </summary>
	public static Dictionary<string,PayItem> payItemDty = new Dictionary<string,PayItem>();

	public static void Read(string xml){
		payItemDty.Clear();

		XmlDocument doc = new XmlDocument (); 
		// With a null resolver, LoadXml does not fetch any external DTD or entity.
		doc.XmlResolver = null;
		doc.LoadXml (xml);

		XmlNode xn = doc.SelectSingleNode ("/Results/Items");

		if (xn != null) {
			XmlNodeList xnl =xn.ChildNodes;
			if (xnl != null && xnl.Count >0) {
				int i=0;
				// Children not named Item are skipped without using up an index, so the keys stay
				// consecutive.
				foreach (XmlNode xn1 in xnl) {

					if(xn1.Name.Equals("Item")){
						PayItem payItem = new PayItem();
						for(int j=0;j<xn1.Attributes.Count;j++){
							XmlAttribute xa=xn1.Attributes[j];

							if(xa.Name=="id"){
								payItem.setId(xa.Value);

							}else if(xa.Name=="amount"){
								string valueStr = xa.Value;

								// Keeps the whole-number part: "6.00" becomes "6" and then 6. A
								// value without a dot makes IndexOf return -1 and Substring throw,
								// which ends Read with only the entries added so far.
								valueStr=valueStr.Substring(0,valueStr.IndexOf("."));
								int value=int.Parse(valueStr);
								payItem.setAmount(int.Parse(valueStr));

							}else if(xa.Name=="getjb"){
								int value=int.Parse(xa.Value);
								payItem.setGetjb(value);

							}else if(xa.Name =="payDescription"){
								payItem.setPayDescription(xa.Value);
							}else if(xa.Name =="vip"){
								payItem.setVip(xa.Value);
							} 
						}

						payItemDty.Add(i+"",payItem);
						i++;
					}
				}
			}
		}else{
			Debug.Log("name:null");
		}
	}

}
