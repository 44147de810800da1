/*
 * Turns JSON text into account lists, generic objects, int and typed lists, share results, web
 * view messages and an ordered dictionary, all through LitJson's JsonMapper. Most readers catch
 * only JsonException, log it with the TAG prefix and fall back to an empty list, false or a partly
 * filled object. An ordered dictionary is written as an ArrangeDty whose Keys and Values hold two
 * separately serialized JSON arrays. JsonToIntKeyArrangeDty reverses that through ReadObj,
 * ReadListInt and ReadListT, then pairs keys with values by index. ReadString and ReadInt swallow
 * every exception and return an empty string or zero.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using RENLADOR;


/// <summary>
/// 读Json类
/// </summary>
public class ReadJson : MonoBehaviour
{
    /// <summary>
    /// Prefix put in front of every log line this class writes.
    /// </summary>
    private const string TAG = "ReadJson-> ";

    /// <summary>
    /// 读保存文件中的账号密码信息
    /// </summary>
    /// <param name="sJson"></param>
    /// <returns></returns>
    public static List<SavedAccount> ReadSavedAccount(string sJson)
    {
        // The list is created before the try, so a parse failure still returns an empty, non-null
        // list.
        List<SavedAccount> liSaved = new List<SavedAccount>();
        try
        {
            JsonData jdValue = JsonMapper.ToObject(sJson);
            // A top level that is not an array is only logged, and the empty list is returned.
            if (jdValue.IsArray)
            {
                for (int i = 0; i < jdValue.Count; i++)
                {
                    SavedAccount saveAccount = new SavedAccount();
                    // Each element must be an object with sAccount and sPwd keys; an empty value
                    // leaves that SavedAccount field unassigned.
                    string sAccount = jdValue[i]["sAccount"].ToString();
                    if (sAccount != null && !sAccount.Equals(string.Empty))
                    {
                        saveAccount.sAccount = sAccount;
                    }
                    string sPwd = jdValue[i]["sPwd"].ToString();
                    if (sPwd != null && !sPwd.Equals(string.Empty))
                    {
                        saveAccount.sPwd = sPwd;
                    }
                    // Every array element adds one entry, even when both of its fields were empty.
                    liSaved.Add(saveAccount);
                }
            }
            else
            {
                Debug.Log(TAG + "ReadSavedAccount:不是数组");
            }
        }
        catch (JsonException e)
        {
            Debug.LogError(TAG + "Error in ReadSavedAccount:" + e);
        }
        return liSaved;
    }

    /// <summary>
    /// 读取Json对应的一个对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="sJson">JSON字符串</param>
    /// <param name="t">对应的T对象</param>
    /// <returns>true-成功 false-失败</returns>
    public static bool ReadObj<T>(string sJson, ref T t)
    {
        try
        {
            // On success t is replaced; on JsonException t keeps the value passed in and false is
            // returned.
            t = JsonMapper.ToObject<T>(sJson);
            return true;
        }
        catch (JsonException e)
        {
            Debug.LogError(TAG + "Error in ReadObj:" + e);
        }
        return false;
    }

    /// <summary>
    /// 读取Json对应的List对象,注意：这个List是一个非Json的对象，自己是个Json数组
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="sJson">JSON字符串</param>
    /// <param name="liT">对应的T对象列表</param>
    /// <returns>true-成功 false-失败</returns>
    public static bool ReadListT<T>(string sJson, ref List<T> liT)
    {
        try
        {
            JsonData jdValue = JsonMapper.ToObject(sJson);
            // The input must be a JSON array; each element is turned back into JSON text and
            // mapped to T on its own, and results are appended, so the caller's earlier entries
            // and any added before a failure stay in the list.
            for (int i = 0; i < jdValue.Count; i++)
            {
                liT.Add(JsonMapper.ToObject<T>(jdValue[i].ToJson()));
            }
            return true;
        }
        catch (JsonException e)
        {
            Debug.LogError(TAG + "Error in ReadListT:" + e);
        }
        return false;
    }

    /// <summary>
    /// 读取Json对应的IntList对象,注意：这个IntList是一个非Json的对象，自己是个Json数组
    /// </summary>
    /// <param name="sJson">JSON字符串</param>
    /// <param name="liT">对应的int列表</param>
    /// <returns>true-成功 false-失败</returns>
    public static bool ReadListInt(string sJson, ref List<int> liT)
    {
        try
        {
            JsonData jdValue = JsonMapper.ToObject(sJson);
            for (int i = 0; i < jdValue.Count; i++)
            {
                // Each element's JSON text goes through int.Parse, so [1,2,3] appends 1, 2 and 3;
                // a non-integer element raises FormatException, which this JsonException catch
                // does not handle, so it reaches the caller.
                liT.Add(int.Parse(jdValue[i].ToJson()));
            }
            return true;
        }
        catch (JsonException e)
        {
            Debug.LogError(TAG + "Error in ReadList:" + e);
        }
        return false;
    }

    /// <summary>
    /// 读分享游戏返回
    /// </summary>
    /// <param name="sJson"></param>
    /// <returns></returns>
    public static bool ReadWebShareGameResult(string sJson, ref WebShareGameResult ShareGameResult)
    {
        try
        {
            JsonData jdTable = JsonMapper.ToObject(sJson);
            // The caller's object is replaced before any field is read; a missing field comes back
            // as an empty string or 0 from ReadString or ReadInt instead of failing.
            ShareGameResult = new WebShareGameResult();
            ShareGameResult.Result = ReadInt(jdTable, "Result");
            ShareGameResult.Message = ReadString(jdTable, "Message");
            ShareGameResult.ShareTitle = ReadString(jdTable, "ShareTitle");
            ShareGameResult.ShareURL = ReadString(jdTable, "ShareURL");
            ShareGameResult.ShareDescribe = ReadString(jdTable, "ShareDescribe");
            ShareGameResult.ShareInviteTop = ReadString(jdTable, "ShareInviteTop");
            ShareGameResult.Shareimg = ReadString(jdTable, "Shareimg");
            ShareGameResult.ShareID = ReadInt(jdTable, "ShareID");
            return true;
        }
        catch (JsonException e)
        {
            Debug.LogError(TAG + "Error in ReadWebShareGameResult:" + e);
        }
        return false;
    }

    /// <summary>
    /// 一个定制化的dictionay序列化
    /// 有序词典
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="K"></typeparam>
    /// <param name="dty"></param>
    /// <param name="sTag"></param>
    /// <returns></returns>
    public static string ArrangeDtyToJson<T, K>(ArrangeDictionary<T, K> dty, string sTag = "")
    {
        try
        {
            // Keys and Values are each serialized to JSON text first, so the final output is an
            // object holding two JSON-encoded strings rather than nested arrays.
            ArrangeDty buffDty = new ArrangeDty();//中转对象
            buffDty.Keys = JsonMapper.ToJson(dty.Keys);
            buffDty.Values = JsonMapper.ToJson(dty.Values);
            return JsonMapper.ToJson(buffDty);
        }
        catch (JsonException e)
        {
            Debug.LogError(TAG + "ArrangeDtyToJson:" + "sTag:" + sTag + ",JsonException:" + e);
            // The exception is logged together with sTag and then rethrown to the caller.
            throw e;
        }
    }

    /// <summary>
    /// 一个定制化的dictionay反序列化,key类型为Int32
    /// </summary>
    /// <typeparam name="K"></typeparam>
    /// <param name="sJson"></param>
    /// <param name="sTag"></param>
    /// <returns></returns>
    public static ArrangeDictionary<int, K> JsonToIntKeyArrangeDty<K>(string sJson, string sTag = "")
    {
        try
        {
            ArrangeDictionary<int, K> dty = new ArrangeDictionary<int, K>();
            ArrangeDty buffDty = new ArrangeDty();//中转对象
            // The bool results of these three reads are not checked; only the count comparison
            // below decides whether the data is accepted.
            ReadObj<ArrangeDty>(sJson, ref buffDty);
            List<int> listKeys = new List<int>();
            ReadListInt(buffDty.Keys, ref listKeys);
            List<K> listValues = new List<K>();
            ReadListT<K>(buffDty.Values, ref listValues);
            // Keys and values pair by position, so keys [3,7] with values [a,b] give 3 to a and 7
            // to b; unequal counts raise a plain Exception, which the JsonException catch below
            // does not intercept.
            if (listKeys.Count == listValues.Count)
            {
                for (int i = 0; i < listKeys.Count; i++)
                {
                    dty.Add(listKeys[i], listValues[i]);
                }
            }
            else
            {
                throw new Exception(sTag + ",字典数据长度不均");
            }
            return dty;
        }
        catch (JsonException e)
        {
            Debug.LogError(TAG + "JsonToArrangeDty:" + "sTag:" + sTag + ",JsonException:" + e);
            throw e;
        }
    }

    /// <summary>
    /// 读Web消息
    /// </summary>
    /// <param name="sJson"></param>
    /// <returns></returns>
    public static WebViewMsg ReadWebViewMsg(string sJson)
    {
        // The message is created before the try, so a parse failure returns an object whose fields
        // are unset.
        WebViewMsg msg = new WebViewMsg();
        try
        {
            JsonData jdValue = JsonMapper.ToObject(sJson);
            msg.cmd = ReadString(jdValue, "cmd");
            msg.subcmd = ReadString(jdValue, "subcmd");
            // body is read with bJson set to true, so a nested object or array comes back as its
            // JSON text instead of LitJson's ToString form.
            msg.body = ReadString(jdValue, "body", true);
        }
        catch (JsonException e)
        {
            Debug.LogError(TAG + "Error in ReadWebViewMsg:" + e);
        }
        return msg;
    }

    #region 私有

    /// <summary>
    /// 读JsonValue string值
    /// </summary>
    /// <param name="jsonData"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    private static string ReadString(JsonData jsonData, string key, bool bJson = false)
    {
        try
        {
            // Any exception from the lookup or the conversion is swallowed and gives string.Empty,
            // the same result as a null value.
            JsonData value = jsonData[key];
            if (value != null)
            {
                if (bJson)
                {
                    return value.ToJson();
                }
                else
                {
                    return value.ToString();
                }
            }
        }
        catch (Exception)
        {
        }
        return string.Empty;
    }

    /// <summary>
    /// 读JsonValue结构为int的值
    /// </summary>
    /// <param name="jsonData"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    private static int ReadInt(JsonData jsonData, string key)
    {
        try
        {
            JsonData value = jsonData[key];
            if (value != null)
            {
                // A failing cast or lookup falls into the empty catch, so the caller gets 0 and
                // cannot tell it apart from a real zero.
                return (int)value;//这里强转要求Json解析时对应类型为int
            }
        }
        catch (Exception)
        {
        }
        return 0;
    }
    #endregion
}
