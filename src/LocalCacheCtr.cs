/*
 * Keeps data under Application.persistentDataPath in two forms: whole files named by file type,
 * and per-key preference values in an INI file. Both forms go through DESHelp with the same key,
 * mode and padding. Awake records the data path and then loads the cached prop data into
 * DataStorage. SavePropVersion writes that data back, and ClearPropCacheData deletes the file.
 * Every preference access opens, uses and closes one shared INI parser under a static lock. The
 * typed readers parse the deciphered string and fall back to a default.
 */
using System;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;

public class LocalCacheCtr : MonoBehaviour
{
    private const string TAG = "LocalCacheCtr";
    /// <summary>
    /// Only the first component to run Awake assigns this.
    /// </summary>
    public static LocalCacheCtr instance;

    /// <summary>
    /// The integer value becomes the file-name suffix, so PropVersion (2) maps to "Local_2" through
    /// GetFileName.
    /// </summary>
    public enum EmFileType
    {
        Prefs = 0,
        ResVersion,
        PropVersion,
    }

    /// <summary>
    /// The integer value becomes the INI key, so Accounts maps to "key_0". LoginNoticeNoTip is
    /// pinned at 19, which leaves 17 and 18 unused after ThisOpenTime (16) and makes NoticeNeedTip
    /// 20. Inserting or reordering members changes the keys and cuts off values already stored.
    /// </summary>
    public enum EmPrefsKey
    {
        Accounts = 0,        //账号列表 a1|a2|a3|a4
        UserAccount,        //账号
        UserPwd,            //密码
        IsMusicMute,        //是否静音 背景声音
        IsEffectMute,       //是否静音 特效声音
        Width,              //宽度分辨率
        Height,             //高度分辨率
        FileNames,          //资源文件 已下载过的
        IP,                 //连接IP
        IPInput,            //登录界面IP输入框
        QuickLoginAccount,  //快捷登录 账号
        QuickLoginPwd,      //快捷登录 密码
        QuickLoginSMSSendSuc,  //快捷登录 验证码发送成功
        LastLoginTime,      //最近一次登录的时间
        ThisLoginTime,      //刚刚登录的时间
        LastOpenTime,       //最近一次打开游戏的时间
        ThisOpenTime,       //刚刚打开游戏的时间
        LoginNoticeNoTip = 19,
        NoticeNeedTip,
        AppVersion,
        TeHuiLastShowedTime,     // 特惠礼包
        YuLeiRateTip,           //房卡，玉石兑换比例的说明
        MeiRiLiBaoLastShowedTime, //每日特惠
        PropAutoTip,            //金币不足时自动弹出商城界面
    }

    //*************资源缓存

    /// <summary>
    /// 文件 缓存文件名
    /// </summary>
    private const string c_sFileBaseName = "Local_";
    /// <summary>
    /// 加密
    /// </summary>
    private const string c_sEncryptKey = "KEY_HERE";
    //*************环节

    private string m_sDataPath = string.Empty;
    private string m_sPropVersionFile = "LocalPropVersion.dat";
    /// <summary>
    /// The mode and padding are passed to every encrypt and decipher call, so changing either
    /// leaves existing files and prefs undecipherable.
    /// </summary>
    private const CipherMode c_CipherMode = CipherMode.ECB;
    private const PaddingMode c_PaddingMode = PaddingMode.PKCS7;

    void Awake()
    {
        // A second component returns here. It keeps an empty m_sDataPath and does not reload prop
        // data.
        if (instance)
        {
            //不继续处理
            return;
        }
        instance = this;
        // The path has to be set before ReadPropVersion, because ReadFile builds its location from
        // it.
        m_sDataPath = Application.persistentDataPath;
        //初始化 道具版本文件
        ReadPropVersion();
    }

    #region InPropVersionFile

    /// <summary>
    /// 保存道具版本
    /// </summary>
    public void SavePropVersion()
    {
        // Each part is serialized on its own and stored as a string in PropCacheData, which is
        // then serialized again, so the file holds JSON with nested JSON strings. Only
        // JsonException is caught here.
        try
        {
            PropCacheData propCacheData = new PropCacheData();
            propCacheData.PropInfo = JsonMapper.ToJson(DataStorage.PropInfo);
            propCacheData.PropType = ReadJson.ArrangeDtyToJson<int, GlobalDef.tagPropType>(DataStorage.PropTypeDty,"DataStorage.PropTypeDty");
            propCacheData.PropItem = ReadJson.ArrangeDtyToJson<int, GlobalDef.tagPropItem>(DataStorage.PropItemDty,"DataStorage.PropItemDty");
            
            string sContent = JsonMapper.ToJson(propCacheData);
            SaveToFile(LocalCacheCtr.EmFileType.PropVersion, sContent);
        }
        catch (JsonException e)
        {
            Debug.LogError("LocalCacheCtrSavePropVersion,JsonException:" + e.ToString());
        }
    }

    /// <summary>
    /// 读取道具版本
    /// </summary>
    void ReadPropVersion()
    {
        // Clearing first means an empty file or one that fails to parse leaves DataStorage empty
        // instead of keeping earlier values.
        ClearPropVersionDataList();
        ReadPropCacheData(ReadFile(LocalCacheCtr.EmFileType.PropVersion));
    }

    /// <summary>
    /// 读取道具版本 内容
    /// </summary>
    private void ReadPropCacheData(string sText)
    {
        // Empty text, such as when nothing was saved, keeps the just-cleared state.
        if (sText.Length == 0)
        {
            return;
        }

        PropCacheData propCacheData = new PropCacheData();
        try
        {
            ReadJson.ReadObj<PropCacheData>(sText, ref propCacheData);
            
            GlobalDef.tagPropInfo propInfo = new GlobalDef.tagPropInfo();
            ReadJson.ReadObj<GlobalDef.tagPropInfo>(propCacheData.PropInfo,ref propInfo);
            DataStorage.PropInfo = propInfo;
            
            // Both dictionaries are replaced with new instances built from their JSON strings.
            DataStorage.PropTypeDty = ReadJson.JsonToIntKeyArrangeDty<GlobalDef.tagPropType>(propCacheData.PropType, "propCacheData.PropType");
            DataStorage.PropItemDty = ReadJson.JsonToIntKeyArrangeDty<GlobalDef.tagPropItem>(propCacheData.PropItem, "propCacheData.PropItem");


        }
        catch (Exception e)
        {
            Debug.Log("LocalCacheCtr读取道具信息出错:" + e.ToString());
            // PropInfo may already have been replaced before a later step throws, so all three are
            // reset together to avoid a mix of old and new data.
            ClearPropVersionDataList();
        }

    }

    void ClearPropVersionDataList()
    {

        DataStorage.PropInfo = new GlobalDef.tagPropInfo();
        DataStorage.PropTypeDty.Clear();
        DataStorage.PropItemDty.Clear();
    }

    /// <summary>
    /// 清空道具缓存
    /// </summary>
    public void ClearPropCacheData()
    {
        // Only the file is removed. DataStorage in memory stays as it is until ReadPropVersion
        // runs again.
        DeleteFile(LocalCacheCtr.EmFileType.PropVersion);
    }

    #endregion

    #region Read && Write


    /// <summary>
    /// With bDecode false the stored text is returned raw. This flag has to match the bEncrypt used
    /// when the file was saved.
    /// </summary>
    public string ReadFile(LocalCacheCtr.EmFileType emFileType, bool bDecode = true)
    {
        string sText = UtilFile.ReadFile(m_sDataPath, GetFileName(emFileType));
        if (bDecode)
        {
            sText = DESHelp.Decipher(sText, c_sEncryptKey, c_CipherMode, c_PaddingMode);
        }
        return sText;
    }
    public void SaveToFile(LocalCacheCtr.EmFileType emFileType, string sText, bool bEncrypt = true, bool bAppend = false)
    {
        if (bEncrypt)
        {
            sText = DESHelp.Encrypt(sText, c_sEncryptKey, c_CipherMode, c_PaddingMode);
        }
        UtilFile.CreateFile(m_sDataPath, GetFileName(emFileType), sText, bAppend);
    }

    public void DeleteFile(LocalCacheCtr.EmFileType emFileType)
    {
        UtilFile.DeleteFile(m_sDataPath, GetFileName(emFileType));
    }


    private string GetFilePath(LocalCacheCtr.EmFileType emFileType)
    {
        // This joined path is used only for the INI prefs file. The file methods pass the
        // directory and name to UtilFile separately.
        return m_sDataPath + "//" + GetFileName(emFileType);
    }

    private string GetFileName(LocalCacheCtr.EmFileType emFileType)
    {
        return c_sFileBaseName + (int)emFileType;
    }

    #endregion

    #region 偏好设置

    //偏好设置
    private const string c_sDefultSection = "section_1";
    private const string c_sKeyBase = "key_";
    /// <summary>
    /// One static parser serves every instance, so each method does Open, its operation and Close
    /// inside s_Inilock to keep callers from interleaving.
    /// </summary>
    private static INIParser s_IniParser = new INIParser();
    private static object s_Inilock = new object();

    /// <summary>
    /// 是否存在
    /// </summary>
    public bool IsKeyExistPrefs(LocalCacheCtr.EmPrefsKey key)
    {
        lock (s_Inilock)
        {
            s_IniParser.Open(GetFilePath(LocalCacheCtr.EmFileType.Prefs));
            bool bRes = s_IniParser.IsKeyExists(c_sDefultSection, c_sKeyBase + (int)key);
            s_IniParser.Close();
            return bRes;
        }
    }
    /// <summary>
    /// 保存到偏好设定
    /// </summary>
    public void SaveToPrefs(LocalCacheCtr.EmPrefsKey key, string sValue)
    {
        //加密  对应文件是明文的
        sValue = DESHelp.Encrypt(sValue, c_sEncryptKey, c_CipherMode, c_PaddingMode);
        // The value is encrypted before the lock, so the INI file keeps ciphertext per key while
        // section and key names stay readable.
        lock (s_Inilock)
        {
            s_IniParser.Open(GetFilePath(LocalCacheCtr.EmFileType.Prefs));
            s_IniParser.WriteValue(c_sDefultSection, c_sKeyBase + (int)key, sValue);
            s_IniParser.Close();

        }
    }

    public string ReadPrefs(LocalCacheCtr.EmPrefsKey key, string sDefult = "")
    {

        lock (s_Inilock)
        {
            string sValue = string.Empty;
            s_IniParser.Open(GetFilePath(LocalCacheCtr.EmFileType.Prefs));
            // When the key is missing, sDefult is returned here and then also passes through
            // Decipher below.
            sValue = s_IniParser.ReadValue(c_sDefultSection, c_sKeyBase + (int)key, sDefult);
            s_IniParser.Close();

            //解密  对应文件是明文的
            sValue = DESHelp.Decipher(sValue, c_sEncryptKey, c_CipherMode, c_PaddingMode);

            return sValue;
        } 
    }

    /// <summary>
    /// Missing keys read as an empty string, so both a missing key and a value like "abc" return
    /// nDefult, while "42" returns 42.
    /// </summary>
    public int ReadIntFromPrefs(LocalCacheCtr.EmPrefsKey key, int nDefult = 0)
    {
        string sValue = ReadPrefs(key, string.Empty);
        int nValueTemp = 0;
        if (!int.TryParse(sValue, out nValueTemp))
        {
            nValueTemp = nDefult;
        }
        return nValueTemp;
    }

    /// <summary>
    /// bool.TryParse accepts only "true" or "false" in any letter case, so a stored "1" gives
    /// bDefult.
    /// </summary>
    public bool ReadBoolFromPrefs(LocalCacheCtr.EmPrefsKey key, bool bDefult = false)
    {
        string sValue = ReadPrefs(key, string.Empty);
        bool bValueTemp = false;
        if (!bool.TryParse(sValue, out bValueTemp))
        {
            bValueTemp = bDefult;
        }
        return bValueTemp;
    }
    
    /// <summary>
    /// A stored value that float.TryParse rejects, or a missing key, gives fDefult.
    /// </summary>
    public float ReadFloatFromPrefs(LocalCacheCtr.EmPrefsKey key, float fDefult = 0f)
    {
        string sValue = ReadPrefs(key, string.Empty);
        float fValueTemp = 0f;
        if (!float.TryParse(sValue, out fValueTemp))
        {
            fValueTemp = fDefult;
        }
        return fValueTemp;
    }

    #endregion

}
