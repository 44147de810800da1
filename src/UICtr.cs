/*
 * Controls the in-game UI scene. Awake records scene ID 4, publishes the singleton and attaches
 * the panel components. Start forces modules active, hides the no-fire tip and initialises the
 * prop panel, which must already have been added in Awake. Update toggles the exit dialog on
 * Escape. The class also drives the no-fire countdown text and the floating coin numbers, which
 * are taken from the object pool and returned 1.5 s later. Its error path closes both login
 * sockets and, after the user confirms, loads the login scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UICtr : MonoBehaviour
{
    const string TAG = "UICtr-> ";

    public static UICtr instance;

    public GameObject nofireTipGo;

    public Text nofireTipTimeText;

    [HideInInspector]
    public bool nofireTipbool;

    int m_iNofireTipTime = 60;

	int m_iCurNoFireTime;

    string m_sChildName = "Content";

    void Awake()
    {
        GameScene.s_iCurSceneID = 4;
        instance = GetComponent<UICtr>();

        AddUIComponent();
    }

    void Start()
    {
        SetsCtr.ForceModuleActive();

        nofireTipGo.SetActive(false);

        UIGamePanelProp.instance.Init();
    }

    void Update()
    {
     

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles: it hides the exit dialog if it is showing, otherwise it opens it.
            if (UIPublicPanelTipExit.instance.ShowState) UIPublicPanelTipExit.instance.Hide();
            else ShowTipExit();
        }
    }

    /// <summary>
    /// 每个面板添加组件解决复杂的逻辑关系
    /// </summary>
    void AddUIComponent()
    {
        Util.AddAnyComponent<UIGamePanelWave>(gameObject);
        Util.AddAnyComponent<UIDropsCtr>(gameObject);
        Util.AddAnyComponent<UIGamePanelYuZhong>(gameObject);
        Util.AddAnyComponent<UIGamePanelMenu>(gameObject);
        Util.AddAnyComponent<UIGamePanelProp>(gameObject);
        Util.AddAnyComponent<UIGamePanelLevelUp>(gameObject);
        Util.AddAnyComponent<UIGamePanelTipFishCome>(gameObject);
        Util.AddAnyComponent<UIGamePanelMission>(gameObject);
        Util.AddAnyComponent<UIGamePanelReliefGold>(gameObject);
        Util.AddAnyComponent<UIGamePanelOnline>(gameObject);
        Util.AddAnyComponent<UIGamePanelBtns>(gameObject);
        Util.AddAnyComponent<UIGamePanelYuLei>(gameObject);
        Util.AddAnyComponent<UIGamePanelYuLeiUse>(gameObject);
        Util.AddAnyComponent<UIGamePanelUnlockGun>(gameObject);
        Util.AddAnyComponent<UIGamePanelUnlockInfo>(gameObject);
        Util.AddAnyComponent<UIPanelShangCheng>(gameObject);
        Util.AddAnyComponent<UIGamePanelShowPos>(gameObject);
        Util.AddAnyComponent<UIGamePanelZhaohuan>(gameObject);
        Util.AddAnyComponent<UIGamePanelFrozenBg>(gameObject);
		Util.AddAnyComponent<UIGamePanelCannonModel>(gameObject);
        Util.AddAnyComponent<UIPanelGoldFly>(gameObject);
        Util.AddAnyComponent<UIGamePanelShowGetGold>(gameObject);
        Util.AddAnyComponent<UIGamePanelVipPlus>(gameObject);
        Util.AddAnyComponent<UIGamePanelChat>(gameObject);
        Util.AddAnyComponent<UIGamePanelChatShow>(gameObject);
        Util.AddAnyComponent<UIGamePanelShareGame>(gameObject);
        Util.AddAnyComponent<UIGamePanelPropIDEffect>(gameObject);
        Util.AddAnyComponent<UIGamePanelMora>(gameObject);
    }

    public GameObject playerUIBase;

    public Transform GetPlayerUI(ushort chairID)
    {
        string sStr = "Player" + chairID;
        // The child name is "Player" followed by the chair number, for example "Player2" for
        // chairID 2. Lookup returns null when no such child exists.
        return playerUIBase.transform.FindChild(sStr.Trim());
    }

    #region  不开炮倒计时

    public Transform[] weponbaseTest;

    public Transform[] weponTest;
    public void ShowNoFireTip(int time)
    {
        // Only the first call activates the tip and starts the clock; later calls while it is
        // shown just update the displayed time.
        if (!nofireTipbool)
        {
            nofireTipbool = true;
            nofireTipGo.SetActive(true);
            StartNoFireTipClock(time);
        }
        else
        {
            SetNoFireClockTime(time);
        }
    }

	public void HideNoFireTip()
	{
		if(nofireTipbool)
		{
			nofireTipbool = false;
			nofireTipGo.SetActive(false);
			StopNoFireTipClock();
		}
	}

	public void StartNoFireTipClock(int time)
    {
        // A time of zero or less falls back to the default of 60.
        if (time > 0)
        {
            SetNoFireClockTime(time);
        }
        else
        {
            SetNoFireClockTime(m_iNofireTipTime);

        }
    }

    public void SetNoFireClockTime(int time)
    {
        // The text is rewritten only when the value changes.
        if (m_iCurNoFireTime != time)
        {
            m_iCurNoFireTime = time;
            nofireTipTimeText.text = time + string.Empty;
        }
    }

    public void StopNoFireTipClock()
    {
    }

    #endregion

  

 int m_iMaxNumLength = 9;

    public Transform m_trTipNumParent;

    /// <summary>
    /// 显示金币数字变化
    /// </summary>
    public void ShowCoinNum(bool bBaoJi, bool bGold, int iNum, Vector3 v3Pos)
    {
        // The digit count widens the horizontal margin, so for iNum = 1500 (4 digits) x is clamped
        // to [33.2, 1246.8]. A negative number's minus sign counts as one more character.
        int iPosAddNumber = iNum.ToString().Length;
        float fOneNumAddPos = 8.3f;
        float fHalfLimit = 20f;

        float fPosYIncrease = 30;
        // The label is raised 30 units above the hit point and then clamped vertically to [20,
        // 718].
        v3Pos.y += fPosYIncrease;
        v3Pos.y = Mathf.Clamp(v3Pos.y, fHalfLimit, 738f - fHalfLimit);
        v3Pos.x = Mathf.Clamp(v3Pos.x, iPosAddNumber * fOneNumAddPos, 1280f - iPosAddNumber * fOneNumAddPos);
        v3Pos.z = -5;

        GameObject goTipCoinNumPre;
        Dictionary<string, Sprite> dtySp;
        GameObjPoolCtr.EnObj emObj;
        // The critical flag takes priority over the gold flag. Whichever wins picks both the
        // pooled prefab and the digit sprite set, and silver is the fallback.
        if (bBaoJi)
        {
            emObj = GameObjPoolCtr.EnObj.TipBaoJiNum;
            dtySp = AssetsLoadCtr.s_dtyBaojiNumSp;
        }
        else if (bGold)
        {
            emObj = GameObjPoolCtr.EnObj.TipGoldNum;
            dtySp = AssetsLoadCtr.s_dtyGoldNumSp;
        }
        else
        {
            emObj = GameObjPoolCtr.EnObj.TipSliverNum;
            dtySp = AssetsLoadCtr.s_dtySilverNumSp;
        }

        goTipCoinNumPre = GameObjPoolCtr.instance.GetObj(emObj);
        goTipCoinNumPre.transform.localScale = Vector3.zero;
        goTipCoinNumPre.transform.localEulerAngles = Vector3.zero;
        // The parent is changed first, and then anchoredPosition3D overwrites whatever position
        // was kept from the world transform.
        goTipCoinNumPre.transform.SetParent(m_trTipNumParent, true);
        goTipCoinNumPre.GetComponent<RectTransform>().anchoredPosition3D = v3Pos;
        goTipCoinNumPre.SetActive(true);

        ChildList csList = Util.AddAnyComponent<ChildList>(goTipCoinNumPre);
        csList.SetList("+" + iNum, dtySp);
        // The same enum is passed on so the object goes back to the pool it came from.
        StartCoroutine(DelayReturnObj(goTipCoinNumPre, emObj, 1.5f));
    }

    /// <summary>
    /// 延迟回收
    /// </summary>
    System.Collections.IEnumerator DelayReturnObj(GameObject obj, GameObjPoolCtr.EnObj enObj, float time)
    {
        yield return new WaitForSeconds(time);

        // Unity's implicit bool is false for a destroyed object, so an object destroyed during the
        // wait is neither deactivated nor freed.
        if (obj)
        {
            obj.SetActive(false);
            GameObjPoolCtr.instance.FreeObj(obj, enObj);
        }
    }

    /// <summary>
    /// 延迟毁损
    /// </summary>
    System.Collections.IEnumerator DelayDestroyGameObject(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);

        if (obj)
        {
            Destroy(obj);
        }
    }


    /// <summary>
    /// 延迟隐藏
    /// </summary>
    System.Collections.IEnumerator DelayHide(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(false);
    }

    #region 错误面板逻辑

    public void ShowTipWarm(string text)
    {
        UIPublicPanelTip.instance.Show(text);
    }

    /// <summary>
    /// 显示退出面板
    /// </summary>
    public void ShowTipExit()
    {
        UIPublicPanelTipExit.instance.Show(ExitGame);
    }

    public void ExitGame()
    {
        // The keep-out panel is shown with its timing check on, so it hides itself after its
        // maximum hold time even if no reply arrives.
        UIPublicPanelKeepOut.instance.Show("正在退出房间...");
        MsgGameDeal.instance.CBCloseClientDo();
    }

    public void ShowTipErrorExit(string msg)
    {
      Debug.Log("UICtr-> ShowTipErrorExit 关闭大厅socket");
        // Both sockets are closed before the message appears, so the connection is gone whatever
        // the user does with the dialog.
        GlobalUnits.Instance().CloseRoomLoginSocket();
        GlobalUnits.Instance().CloseUserLoginSocket();

        UIPublicPanelTip.instance.Show(msg, () =>
        {
            StartCoroutine(ClickTipErrorSure());
        }, false);

    }

    System.Collections.IEnumerator ClickTipErrorSure()
    {
        // The login scene is loaded only when it is not already the current scene, and only after
        // the current frame has finished rendering.
        if (!GameScene.CheckScene(GameScene.c_iSceneLoginID))
        {
            yield return new WaitForEndOfFrame();
          SceneManager.LoadSceneAsync(GameScene.c_iSceneLoginID);
        }
    }
  
    #endregion
}
