/*
 * Static helpers that turn JSON strings from the native SDK and the account server into the data
 * classes, using LitJson's JsonMapper. Each one catches JsonException, logs it, and still returns
 * something: a partly or default-filled object, the contacts read so far, false, or an empty
 * string. The class derives from MonoBehaviour, but all its members are static, so it is used
 * without an instance.
 */
using LitJson;
using System; 
using System.Collections.Generic;
using UnityEngine;

public class SDKReadJson : MonoBehaviour 
{
	private const string TAG = "SDKReadJson-> ";
	#region  微信
	//读取微信返回的用户信息
	public static WXUser ReadWXUser(string json)
	{
		// WXUser fields have no initializers, so any field whose JSON value is an empty string
		// stays null and sex stays 0.
		WXUser userData = new WXUser();
		try
		{
			JsonData jd = JsonMapper.ToObject(json);
			
			string temp = jd["openid"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				userData.openid = temp;
			}
			
			temp = jd["nickname"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				userData.nickname = temp;
			}
			
			// sex arrives as text and goes through int.Parse, so "1" becomes 1.
			temp = jd["sex"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				userData.sex = int.Parse(temp);
			}
			
			temp = jd["province"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				userData.province = temp;
			}
			
			temp = jd["city"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				userData.city = temp;
			}
			
			temp = jd["country"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				userData.country = temp;
			}
			
			temp = jd["headimgurl"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				userData.headimgurl = temp;
			}
			
			// unionid is the only key checked with ContainsKey first, so it alone may be left out
			// of the JSON; it then stays null.
			temp = jd.ContainsKey("unionid") ? jd["unionid"].ToString() : string.Empty;
			if(temp != null && !temp.Equals(string.Empty))
			{
				userData.unionid = temp;
			}
		}
		catch(JsonException e)
		{
			Debug.LogError("SDKReadJson-> Error in ReadWXUser:"+e.ToString());
		}
		return userData;
	}
	#endregion
	#region  dorvinix
	//读取服务器接口返回的post数据（/account/sms_register_login.aspx）91y账号
	public static AccountFor91yData ReadAccountFor91yData(string sJson)
	{
		// The result fields start empty and stay empty when the matching Accounts or Password
		// value is empty.
		AccountFor91yData sendData = new AccountFor91yData();
		try
		{
			JsonData jd = JsonMapper.ToObject(sJson);
			
			string temp = jd["Accounts"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				sendData.sAccounts = temp;
			}
			
			temp = jd["Password"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				sendData.sPassword = temp;
			}
		}
		catch(JsonException e)
		{
			Debug.LogError("SDKReadJson-> Error in ReadAccountFor91yData:"+e.ToString());
		}
		return sendData;
	}
	//读取服务器接口返回的get数据（/account/receive_phone_sms.aspx）给早期接口使用
	public static ReturnDataFrom91y ReadReturnDataFrom91y(string sJson)
	{
		ReturnDataFrom91y sendData = new ReturnDataFrom91y();
		try
		{
			JsonData jd = JsonMapper.ToObject(sJson);
			
			string temp = jd["Accounts"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				sendData.sAccounts = temp;
			}
			
			temp = jd["Password"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				sendData.sPassword = temp;
			}
			
			temp = jd["Result"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				sendData.sResult = temp;
			}
			
			temp = jd["Message"].ToString();
			if(temp != null && !temp.Equals(string.Empty))
			{
				sendData.sMessage = temp;
			}
		}
		catch(JsonException e)
		{
			Debug.LogError("SDKReadJson-> Error in ReadReturnDataFrom91y:"+e.ToString());
		}
		return sendData;
	}
	#endregion

	#region  获取通讯录
	//读取手机通讯录
	public static List<ContactItem> ReadContact(string sJson)
	{
		List<ContactItem> contactList = new List<ContactItem>();
		try
		{
			JsonData jd = JsonMapper.ToObject(sJson);
			// A root that is not an array is logged and gives an empty list.
			if(jd.IsArray == true)
			{
				for(int i=0;i<jd.Count;i++)
				{
					ContactItem item = new ContactItem();
					string temp = jd[i]["name"].ToString();
					// A name is kept even when empty, while a phone is copied only when non-empty;
					// both default to empty in ContactItem.
					if(temp != null)
					{
						item.sName = temp;
					}
					temp = jd[i]["phone"].ToString();
					if(temp != null && !temp.Equals(string.Empty))
					{
						item.sPhone = temp;
					}
					contactList.Add(item);
				}
			}
			else
			{
				Debug.Log("SDKReadJson-> ReadContact:不是数组");
			}
		}
		catch(JsonException e)
		{
			Debug.LogError("SDKReadJson-> Error in ReadContact:"+e.ToString());
		}
		return contactList;
	}
	#endregion

	#region  SDKCBResult
	/// <summary>
	/// On success t is replaced by the new object and true is returned. On a JsonException t keeps
	/// what the caller passed in and false is returned. The callers in SDKFunction pass a new
	/// instance, so after a failure they still hold a default object.
	/// </summary>
	public static bool ReadObj<T>(string sJson,ref T t)
	{
		try
		{
			t = JsonMapper.ToObject<T>(sJson);
			return true;
		}
		catch(JsonException e)
		{
			Debug.LogError("SDKReadJson-> Error in ReadObj:"+e.ToString());
		}
		return false;
	}
	#endregion

	#region  共用
	/// <summary>
	/// Any exception, not only JsonException, is logged and turns into an empty string.
	/// </summary>
	public static string ToJsonStr(object obj)
	{
		try
		{
			return JsonMapper.ToJson(obj);
		}
		catch(Exception e)
		{
			Debug.LogError("Error in ToJsonStr:"+e);
			return string.Empty;
		}
	}
	#endregion
}
