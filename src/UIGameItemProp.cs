/*
 * Shows one prop button with its count, or its diamond price when the count is zero, plus an
 * optional auto-use toggle. A click either asks the game to use the prop or, when diamonds fall
 * short, offers the diamond shop. UseSuc reports a successful use: it disables the button, runs a
 * cooldown fill keyed by prop ID and re-enables the button when the fill ends. In auto mode, each
 * cooldown end triggers another use after 0.3 s, until the count runs out or 20 uses are reached.
 * UpdateCount and SetShowAutoBtn decide whether the auto toggle appears, based on VIP level and
 * count.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGameItemProp : MonoBehaviour
{
    Button m_btnItem;
    Image m_imgIcon;
    Image m_imgCD;
    ChildList m_CLCount;
    ChildList m_CLDiamondCost;
    GameObject m_goDiamondCost;

    GameObject m_goPanelEffect;
    GameObject m_goBtnAutoUse;
    GameObject m_goImageAuto;
    GameObject m_goImageCancel;
    int m_nCount;
    int m_nPropID;
    float m_fPropCD;

    bool m_bEnable = true;
    bool m_bInited;
    /// <summary>
    /// True while auto-use is on. It is turned off by the toggle, by a zero count, by the 20-use
    /// limit or by an empty count at the end of a cooldown.
    /// </summary>
    public bool m_bAuto;             //道具自动使用
    int m_bAutoCount;                //道具自动释放时计算使用次数
    int m_bMaxAutoCount = 20;        //道具自动使用的最大使用次数
    int m_nPriceDiamond;
    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        Transform tfItem = transform.FindChild("ButtonItem");
        m_imgIcon = tfItem.GetComponent<Image>();
        m_btnItem = tfItem.GetComponent<Button>();
        m_imgCD = transform.FindChild("ImageCD").GetComponent<Image>();
        m_CLCount = Util.AddChildListComponent(transform.FindChild("PanelNum").gameObject);
        m_goDiamondCost = transform.FindChild("PanelDiamond").gameObject;
        m_CLDiamondCost = Util.AddChildListComponent(m_goDiamondCost.transform.FindChild("PanelCount").gameObject);
        m_goPanelEffect = transform.FindChild("PanelEffect").gameObject;
        m_goBtnAutoUse = transform.FindChild("ButtonAuto").gameObject;
        m_goImageAuto = m_goBtnAutoUse.transform.FindChild("ImageAuto").gameObject;
       
        m_goImageCancel = m_goBtnAutoUse.transform.FindChild("ImageCancel").gameObject;

        // Both the prop button and the auto toggle send clicks to OnClick, which tells them apart
        // by GameObject.
        CustomEventTrigger.Get(m_btnItem.gameObject, 0.2f).onClick += OnClick;
        CustomEventTrigger.Get(m_goBtnAutoUse, 0.5f).onClick += OnClick;
        
        m_goBtnAutoUse.SetActive(false);
        m_goPanelEffect.SetActive(false);
        m_imgCD.gameObject.SetActive(false);
        m_goImageAuto.SetActive(true);
        m_goImageCancel.SetActive(false);
    }

    void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();

        if (goBtn == m_btnItem.gameObject)
        {
            // Only the empty-with-too-few-diamonds case shows the prompt, whose confirm opens the
            // shop's diamond page. If the local player is missing from the table, the use request
            // is sent anyway.
            if (m_nCount == 0 && GameLogic.s_dtyPlayers.ContainsKey(GameLogic.s_iSelfChairID) && GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].m_lDiamond < m_nPriceDiamond)
            {
                UIPublicPanelTipMore.instance.ShowWithBts("您的云钻不足，是否立即获得？", UIPublicPanelTipMore.EnBtnType.HuoDe,  UIPublicPanelTipMore.EnBtnType.BuL, (bool bFlag) =>
                {
                    if (bFlag)
                    {
                        UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond, false);
                    }
                },true);
            }
            else
            {
                GameLogic.instance.UseProp(m_nPropID);
                DataeyeStatistic.Record("游戏-道具-使用-"+DataStorage.GetPropName(m_nPropID));
            }               
        }
        if (goBtn == m_goBtnAutoUse)
        {          
            // Turning auto on fires one use at once if the button is enabled, then resets the
            // session counter and the player's auto-prop timer. Turning it off only changes the
            // sprites and the effect.
            m_bAuto = !m_bAuto;
            ShowAutoSprite(m_bAuto);
            if (m_bAuto)
            {
                if (m_bEnable)
                {
                    GameLogic.instance.UseProp(m_nPropID);
                }
                m_bAutoCount = 0;
                if (GameLogic.s_dtyPlayers.ContainsKey(GameLogic.s_iSelfChairID))
                {
                    GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].ResetAutoPropTime();
                }
                DataeyeStatistic.Record("游戏-道具-自动-" + DataStorage.GetPropName(m_nPropID));
            }
        }
        // Runs after every click on either button.
        UIGamePanelProp.instance.RecordTipShow();
    }
    void ShowAutoSprite(bool bAuto)
    {
        m_goImageAuto.SetActive(!bAuto);
        m_goImageCancel.SetActive(bAuto);
        m_goPanelEffect.SetActive(bAuto);
    }
    public void Set(int nPropID, int nCount, int nPriceDiamond)
    {
        CheckInit();

        // Enabling also closes any running cooldown, so a fresh Set clears the fill left over from
        // the previous prop.
        EnableButton();

        m_fPropCD = Util.GetPropCD(nPropID);
        m_nPropID = nPropID;
        m_nPriceDiamond = nPriceDiamond;

        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);

        m_CLDiamondCost.SetList(nPriceDiamond.ToString(), AssetsLoadCtr.s_dtyVipPayNumSp);
        UpdateCount(nCount, true);
    }

    public void UpdateCount(int nCount,bool bReset)
    {
        CheckInit();
        // With reset the value replaces the count; without it the value is a delta, and a result
        // below zero is floored at 0.
        m_nCount =  bReset == true ? nCount : m_nCount + nCount;
        if (m_nCount < 0) m_nCount = 0;


        // An empty slot shows its diamond price instead of a count and always drops auto mode.
        if (m_nCount == 0)
        {
            m_CLCount.gameObject.SetActive(false);
            m_goDiamondCost.SetActive(true);
            CancelAuto();
        }
        else
        {
            m_CLCount.gameObject.SetActive(true);
            m_CLCount.SetList(m_nCount.ToString(), AssetsLoadCtr.s_dtyPropCountNumSp);

            m_goDiamondCost.SetActive(false);
        }

        SetShowAutoBtn();
    }

    void DisableButton()
    {
        m_bEnable = false;
    }
    public void EnableButton()
    {
        CheckInit();

        m_bEnable = true;
        CloseCD();
    }

    public void UseSuc(float fLastTime)
    {
        CheckInit();

        DisableButton();
        if (m_bAuto)
        {
            m_bAutoCount++;
            // The twentieth successful auto use cancels auto mode and posts a tip naming the limit
            // and the prop.
            if (m_bAutoCount >= m_bMaxAutoCount)
            {
                CancelAuto();
                UIPublicSmallTip.instance.AddMsg("您已连续使用了" + m_bMaxAutoCount + "个" + DataStorage.GetPropName(m_nPropID) + ",休息一会儿吧！");
            }
        }

        // A cooldown runs only when both the remaining time and the prop's configured CD are
        // positive; otherwise the button is enabled right away.
        if (fLastTime > 0 && m_fPropCD > 0)
        {
            PropsBtnTiming(m_imgCD, fLastTime, m_fPropCD, "UIGameItemProp" + m_nPropID,
                () =>
                {
                    EnableButton();
                    if (m_bAuto)
                    {
                        // Auto mode chains uses: each cooldown end starts CheckAutoUse, which
                        // requests the next use.
                        StartCoroutine("CheckAutoUse");
                    }
                });
        }
        else
        {
            EnableButton();
        }
    }

    IEnumerator CheckAutoUse()
    {
        // With props left it waits 0.3 s and uses one. With none left it turns auto off and hides
        // the toggle on the next frame.
        if (m_nCount > 0)
        {
            yield return new WaitForSeconds(0.3f);
            GameLogic.instance.UseProp(m_nPropID);

        }
        else
        {
            yield return new WaitForSeconds(0);
            m_bAuto = false;
            ShowAutoSprite(m_bAuto);
            m_goBtnAutoUse.SetActive(false);
        }     
    }

    public void CloseCD()
    {
        CheckInit();
        UnRegisterTimer();

        m_imgCD.gameObject.SetActive(false);
    }

    void PropsBtnTiming(Image imgCd, float fLastTime, float fCD, string sClockName, Action AcCallBack)
    {
        imgCd.gameObject.SetActive(true);       
        
        TimerUnAffectMgr.Register(sClockName, fLastTime, 0.05f,(float fTime)=>
        {
            // The fill is the tick time over the full CD, so a tick reporting 6 with a 10-second
            // CD shows 0.6.
            imgCd.fillAmount = fTime / fCD;
        },
        ()=>
        {
            // At expiry the fill is zeroed and hidden before the callback re-enables the button.
            imgCd.fillAmount = 0;
            imgCd.gameObject.SetActive(false);
            if (AcCallBack != null)
            {
                AcCallBack();
            }
        });
    }

    void OnDestroy()
    {
        UnRegisterTimer();
    }

    void UnRegisterTimer()
    {
        // The timer key depends on m_nPropID, so it only matches the timer PropsBtnTiming
        // registered while the ID is unchanged.
        TimerUnAffectMgr.UnRegister("UIGameItemProp" + m_nPropID);
    }
    public void SetShowAutoBtn()
    {
        // Prop 4 never has its toggle changed here. For other props, the m_dtyVip table must hold
        // the prop ID, or the lookup throws.
        if (m_nPropID != 4)
        {
             int ss=UIGamePanelProp.instance.m_dtyVip[m_nPropID];
            // The toggle appears at the required VIP level or above with more than one prop.
            // Otherwise it is hidden only while the button is enabled, so it stays during a
            // cooldown.
            if (DataStorage.FishParamResult.nVipOrder >= UIGamePanelProp.instance.m_dtyVip[m_nPropID] && m_nCount > 1)
            {
                m_goBtnAutoUse.SetActive(true);
            }
            else if (m_bEnable)
            {
                m_goBtnAutoUse.SetActive(false);
            }
        }
    }
    public void CancelAuto()
    {
        m_bAuto = false;
        m_bAutoCount = 0;
        ShowAutoSprite(m_bAuto);
       
    }

    /// <summary>
    /// Reports whether the auto toggle is currently active.
    /// </summary>
    public bool GetShowTip()
    {
        if (m_goBtnAutoUse.activeSelf)
        {
            return m_goBtnAutoUse.activeSelf;
        }
        return false;
    }

    public Vector3 GetPosition()
    {
        return this.transform.position;
    }
}
