/*
 * Static helpers shared by the game's scripts. They cover trimming display names, prop cooldowns
 * and torpedo item IDs, coordinate conversions, adding components only when missing, a star
 * string, and random shuffling and number formatting. They also keep first-of-the-day login and
 * open checks, which rely on LocalCacheCtr prefs. Scene units are one tenth of a 1280-wide
 * reference screen, and several conversions depend on that factor of 0.1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Util : MonoBehaviour
{
    private const string TAG = "Util-> ";

    /// <summary>
    /// 昵称长度切割
    /// </summary>
    public static string NameStrClamp(string sName)
    {
        // Names longer than 7 UTF-16 characters keep the first 7 and get "...". A 10-character
        // name becomes 7 characters plus the dots, and shorter names come back unchanged.
        int iEndIndex = 7;
        if (sName.Length > iEndIndex)
        {
            sName = sName.Substring(0, iEndIndex) + "...";
        }
        return sName;
    }

    /// <summary>
    /// 虎鲳换成海盗船
    /// </summary>
    public static string ReplaceHuChang(string sOri)
    {
        return sOri.Replace("虎鲳", "海盗船");
    }

    /// <summary>
    /// 道具发射cd
    /// </summary>
    public static  int GetPropCD(int nPropID)
    {
        // IDs 9 to 13 fall through to share 15, as does ID 15. Any ID not listed gives 0.
        switch (nPropID)
        {
            case 3:             //geigeimaniao
                return 20;

            case 4:             //suoding
                return 10;

            case 5:             //jiqingguli
                return 20;

            case 6:             //xiaoyangguan
                return 20;

            case 15:          //shu
                return 15;

            case 7:             //juergenxin
                return 3;

            case 8:             //xiaochouwa
                return 10;

            case 9:             //yu lei
            case 10:
            case 11:
            case 12:
            case 13:
                return 15;

            default:
                return 0;
        }
    }

    private static List<int> s_liYuLeiLevel = new List<int>();
    public static List<int> YuLeiLevelList
    {
        get
        {
            // The getter returns the shared list itself, so callers can change it. The list is
            // refilled whenever it is found null or empty. Its order starts with 15, unlike
            // YuLeiList.
            if(s_liYuLeiLevel == null || s_liYuLeiLevel.Count == 0)
            {
                s_liYuLeiLevel = new List<int>();
                s_liYuLeiLevel.Add(15);
                s_liYuLeiLevel.Add(9);
                s_liYuLeiLevel.Add(10);
                s_liYuLeiLevel.Add(11);
                s_liYuLeiLevel.Add(12);
                s_liYuLeiLevel.Add(13);
            }
            return s_liYuLeiLevel;
        }
    }

    private static List<int> s_liYuLei = new List<int>();
    public static List<int> YuLeiList
    {
        get {
            // The same lazy fill is used here. Positions in this list are what GetYuLeiSelfTypeID
            // and GetYuLeiItemID convert from and to.
            if (s_liYuLei == null || s_liYuLei.Count == 0)
            {
                s_liYuLei = new List<int>();
                s_liYuLei.Add(9);
                s_liYuLei.Add(10);
                s_liYuLei.Add(11);
                s_liYuLei.Add(12);
                s_liYuLei.Add(13);
                s_liYuLei.Add(15);
            }
            return s_liYuLei;
        }
    }

    /// <summary>
    /// 获取 program4 中的 主角炮台里的 鱼雷索引
    /// </summary>
    public static int GetYuLeiSelfTypeID(int nItemID)
    {
        List<int> liYuLei = YuLeiList;
        for (int i = 0; i < liYuLei.Count; i++)
        {
            if(liYuLei[i] == nItemID)
            {
                // The result is 1-based: item 9 gives 1 and item 15 gives 6. An item not in the
                // list gives -1.
                return i + 1;
            }
        }
        return -1;
    }

    public static int GetYuLeiItemID(int nYuLeiSelfTypeID)
    {
        List<int> liYuLei = YuLeiList;
        // The argument indexes YuLeiList from 0, so 0 gives 9 and 5 gives 15. Anything outside 0
        // to 5 gives -1.
        int iIndex = nYuLeiSelfTypeID;
        if (iIndex >= 0 && iIndex < liYuLei.Count)
        {
            return liYuLei[iIndex];
        }
        return -1;
    }

    /// <summary>
    /// 转换成Json字符串
    /// </summary>
    public static string ToJsonStr(System.Object obj)
    {
        try
        {
            // Serialization errors are logged and turned into an empty string, so callers must
            // treat an empty result as failure.
            return LitJson.JsonMapper.ToJson(obj);
        }
        catch (Exception e)
        {
            Debug.LogError("Error in ToJsonStr:" + e);
            return string.Empty;
        }
    }

    /// <summary>
    /// 玩家是否是左边的
    /// </summary>
    public static bool IsPlayerLeft(int nChairID)
    {
        // Only chairs 1 and 3 count as left. Every other number, including 0 and 2, returns false.
        return (nChairID == 1 || nChairID == 3);
    }

    /// <summary>
    /// 获取屏幕中心 坐标(螺旋阵的 中心点)
    /// </summary>
    public static Vector2 GetSceenMiddlePos()
    {
        // The point is in scene units. At the 0.1 scale of SceneToScreen it is (640, 369), half of
        // 1280 by 738.
        return new Vector2(64, 36.9f);
    }

    public static CMD_GameScene.Point Vector3ToPoint(Vector3 v3Pos)
    {
        CMD_GameScene.Point point = new CMD_GameScene.Point();
        point.x = v3Pos.x;
        point.y = v3Pos.y;
        point.z = v3Pos.z;
        return point;
    }

    public static Vector3 PointToVector3(CMD_GameScene.Point point)
    {
        return new Vector3(point.x, point.y, point.z);
    }

    public static Vector3 PointToVector3Real(CMD_GameScene.Point point)
    {
        // Unlike PointToVector3, this scales by 0.1, so (640, 360, 0) becomes (64, 36, 0).
        return new Vector3(point.x, point.y, point.z) * 0.1f;
    }

    /// <summary>
    /// 场景 ---> 屏幕(1280 * 720 等比缩放)
    /// </summary>
    public static Vector2 SceneToScreen(Vector3 v3Scene)
    {
        // Scene (64, 36) maps to screen (640, 360), and z is dropped. ScreenToScene reverses this
        // and sets z to 0.
        return new Vector2(v3Scene.x / 0.1f, v3Scene.y / 0.1f);
    }

    /// <summary>
    /// 屏幕(1280 * 720 等比缩放) ---> 场景
    /// </summary>
    public static Vector3 ScreenToScene(Vector2 v2Screen)
    {
        return new Vector3(v2Screen.x * 0.1f, v2Screen.y * 0.1f, 0);
    }

    /// <summary>
    /// 坐标整个取反( x y 轴都取反 )
    /// </summary>
    public static Vector2 ScreenReverse(Vector2 v2Ori)
    {
        // Mirrors the point through the centre of a 1280 by 738 area scaled by Exe_Width_RealRate.
        // Both axes use the width rate. With a rate of 1, (100, 50) becomes (1180, 688).
        v2Ori.x = 1280f * Constant.Exe_Width_RealRate - v2Ori.x;
        v2Ori.y = 738f * Constant.Exe_Width_RealRate - v2Ori.y;
        return v2Ori;
    }

    /// <summary>
    /// 坐标的 y方向 取反(客户端位置 ---> 服务端位置) 默认左下角为（0, 0)
    /// </summary>
    public static Vector2 ScreenServerPosChange(Vector2 v2SourcePos)
    {
        // With a rate of 1, y = 38 becomes 700 and x stays as it is. Applying it twice gives back
        // the input.
        v2SourcePos.y = 738f * Constant.Exe_Width_RealRate - v2SourcePos.y;
        return v2SourcePos;
    }

    /// <summary>
    /// 是否在场景里
    /// </summary>
    public static bool IsInScene(Vector3 v3Pos)
    {
        // Both bounds are inclusive, and each Constant range is a (min, max) pair. z is not
        // checked.
        return Util.IsBetween(v3Pos.x, Constant.s_v2InSceneX.x, Constant.s_v2InSceneX.y) &&
                Util.IsBetween(v3Pos.y, Constant.s_v2InSceneY.x, Constant.s_v2InSceneY.y);
    }

    public static bool IsBetween(float fValue, float fMin, float fMax)
    {
        return fValue >= fMin && fValue <= fMax;
    }

    public static bool GetLookAtEuler(Vector3 v3Ori, Vector3 v3Tar, ref Vector3 v3Result)
    {
        Vector3 forward = v3Tar - v3Ori;
        // LookRotation needs a non-zero direction. Identical points return false and leave
        // v3Result unchanged.
        if (forward.Equals(Vector3.zero))
        {
            return false;
        }
        Quaternion qua = Quaternion.LookRotation(forward);
        // eulerAngles gives degrees from 0 to 360 for the rotation whose forward axis points from
        // v3Ori to v3Tar.
        v3Result = qua.eulerAngles;

        return true;
    }

    public static GlobalDef.tagPropItemInfo CreateAnPropItemInfo(uint nPropID, uint nCount)
    {
        GlobalDef.tagPropItemInfo propItemInfo = new GlobalDef.tagPropItemInfo();
        propItemInfo.dwPropID = nPropID;
        propItemInfo.dwCount = nCount;

        return propItemInfo;
    }

    /// <summary>
    /// 是否还没加Monobehaviour之类的组件, 如果没有增加一个
    /// </summary>
    public static T AddAnyComponent<T>(GameObject obj) where T : Component
    {
        // An existing component of type T is returned as is, so repeated calls never add a second
        // copy.
        T compent =  obj.GetComponent<T>();
        if (compent == null)
        {
            compent = obj.AddComponent<T>();
        }
        return compent;
    }

    /// <summary>
    /// 是否还没加Monobehaviour之类的组件, 如果没有增加一个
    /// </summary>
    public static T AddAnyComponent<T>(Transform obj) where T : Component
    {
        T compent = obj.GetComponent<T>();
        if (compent == null)
        {
            compent = obj.gameObject.AddComponent<T>();
        }
        return compent;
    }

    /// <summary>
    /// 是否还没加Monobehaviour之类的组件, 如果没有增加一个 ， ChildList 专用
    /// </summary>
    public static ChildList AddChildListComponent(GameObject obj)
    {
        ChildList compent = obj.GetComponent<ChildList>();
        if (compent == null)
        {
            compent = obj.AddComponent<ChildList>();
        }
        return compent;
    }

    /// <summary>
    /// 是否还没加Monobehaviour之类的组件, 如果没有增加一个 ， CurveMove 专用
    /// </summary>
    public static CurveMove AddCurveMoveComponent(GameObject obj)
    {
        CurveMove compent = obj.GetComponent<CurveMove>();
        if (compent == null)
        {
            compent = obj.AddComponent<CurveMove>();
        }
        return compent;
    }

    /// <summary>
    /// 根据某一可列索引找到Sprite并修改
    /// </summary>
    public static void MatchingSpriteFromDty(Image image, string sKey , Dictionary<string, Sprite> dty, bool bSetNativeSize = false)
    {
        // A missing key leaves the current sprite in place and only logs the key. SetNativeSize
        // resizes the image to the sprite's pixel size.
        if (dty.ContainsKey(sKey))
        {
            image.sprite = dty[sKey];
            if (bSetNativeSize)
            {
                image.SetNativeSize();
            }
        }
        else
        {
            Debug.Log("需要增加这个string key" + sKey);
        }
    }

    /// <summary>
    /// 星级转成100100 这种格式
    /// </summary>
    public static string StarLevelToString(int iLevel)
    {
        if(iLevel < 0)
        {
            return string.Empty;
        }

        string sResult = string.Empty;
        // The three digits are built by prepending, so the 1s end up on the right. Level 2 gives
        // "011", 0 gives "000", 3 or more gives "111", and a negative level gives an empty string.
        for (int i = 0; i < 3; i++)
        {
            if(iLevel-- > 0)
            {
                sResult = "1" + sResult;
            }
            else
            {
                sResult = "0" + sResult;
            }
        }

        return sResult;
    }

    /// <summary>
    /// 坐标 随机在fRange范围内取值
    /// </summary>
    public static Vector3 RangePos(Vector3 v3Pos, float fRange)
    {
        // Float Random.Range includes both ends, so x and y each shift by at most fRange. z is
        // kept.
        v3Pos.x += UnityEngine.Random.Range(-fRange, fRange);
        v3Pos.y += UnityEngine.Random.Range(-fRange, fRange);
        return v3Pos;
    }

    /// <summary>
    /// 记录登陆时间
    /// </summary>
    public static void RecordLoginTime()
    {
        // The old ThisLoginTime moves into LastLoginTime before the current time is stored, so the
        // pair holds the two latest logins. Call this on login before IsFirstLoginTheDay.
        LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.LastLoginTime, LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.ThisLoginTime, string.Empty));
        LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.ThisLoginTime, DateTime.Now.ToString());
    }

    /// <summary>
    /// 当天第一次登陆
    /// </summary>
    public static bool IsFirstLoginTheDay()
    {
        bool bResult = true;

        string sLastTime = LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.LastLoginTime, string.Empty);
        string sThisTime = LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.ThisLoginTime, string.Empty);
        // If either time is missing, as on the very first login, the result stays true. A parse
        // failure is swallowed and also gives true.
        if (!sLastTime.Equals(string.Empty) && !sThisTime.Equals(string.Empty))
        {
            try
            {
                DateTime lastTime = TimeUtil.StringToDateTime(sLastTime);
                DateTime thisTime = TimeUtil.StringToDateTime(sThisTime);
                bResult = !TimeUtil.IsTheSameDay(lastTime, thisTime);
            }
            catch (Exception)
            {
            }
        }

        return bResult;
    }

    /// <summary>
    /// 记录打开游戏时间
    /// </summary>
    public static void RecordOpenTime()
    {
        LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.LastOpenTime, LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.ThisOpenTime, string.Empty));
        LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.ThisOpenTime, DateTime.Now.ToString());
    }

    /// <summary>
    /// 是否是当天第一次打开游戏(从桌面)
    /// </summary>
    public static bool IsFirstOpenTheDay()
    {
        bool bResult = true;

        string sLastTime = LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.LastOpenTime, string.Empty);
        string sThisTime = LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.ThisOpenTime, string.Empty);
        // This follows the same rule as IsFirstLoginTheDay, using the times written by
        // RecordOpenTime.
        if (!sLastTime.Equals(string.Empty) && !sThisTime.Equals(string.Empty))
        {
            try
            {
                DateTime lastTime = TimeUtil.StringToDateTime(sLastTime);
                DateTime thisTime = TimeUtil.StringToDateTime(sThisTime);
                bResult = !TimeUtil.IsTheSameDay(lastTime, thisTime);
            }
            catch (Exception)
            {
            }
        }

        return bResult;
    }

    //随机排序 list
    public static List<T> RangeList<T>(List<T> liOri)
    {
        // Works on a copy, so the caller's list is untouched. Each round moves one random
        // remaining item to the result, and each RemoveAt shifts the remaining items.
        liOri = new List<T>(liOri);
        List<T> tGet = new List<T>();
        while(liOri.Count > 0){
            int nIndex = UnityEngine.Random.Range(0, liOri.Count);
            tGet.Add(liOri[nIndex]);
            liOri.RemoveAt(nIndex);
        }

        return tGet;
    }

    public static string NumToStrWithComma4(long lNum)
    {
        // Returns plain digits with no grouping, so 1234567 gives "1234567".
        return lNum.ToString();
    }
    public static string NumToStrWithComma3(long lNum)
    {
        // # 不显示不必要的0
        // , 3位一隔
        return lNum.ToString("#,###");
    }
}
