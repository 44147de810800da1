/*
 * A popup for gifting an owned prop to another user by numeric ID. Show(PropItem, UserPropItem)
 * stores both items and fills the icon, name and owned count. It also looks up today's remaining
 * giftable count for the prop ID and clears both inputs. The Give button is wired through
 * CustomEventTrigger, so it reaches the GameObject overload of OnClick. That overload parses the
 * inputs, checks them against the daily limit and the owned count, records a statistic and sends
 * the gift request. Exit and the background button use the Button overload, and Hide is overridden
 * to do nothing while the panel is not showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelPropGive : UIPanelBase {
    public static UIPanelPropGive instance;
    Transform m_trSelfPanel;
    Button m_btnExit;
    Button m_btnBlack;
    Button m_btnGive;
    Image m_imgIcon;
    Text m_txPropName;
    Text m_txPropCount;
    Text m_txLeftSendCount;
    InputField m_inputUserID;
    InputField m_inputSendCount;

    string m_sPropName = string.Empty;
    GlobalDef.tagPropItem m_PropItem;
    GlobalDef.tagUserPropItem m_UserPropItem;
    int m_nToUserID;
    /// <summary>
    /// Today's remaining giftable amount for the current prop. Show sets it to 0 when the prop has
    /// no entry.
    /// </summary>
    uint m_uLastCanSendCout;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelPackage").FindChild("PanelPropGive");
        Transform trTmp = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trTmp, UIPanelBase.EmShowType.Shadow, DG.Tweening.Ease.Linear);
        Hide(false);
        m_btnExit = trTmp.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trTmp.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnGive = trTmp.FindChild("ButtonGive").GetComponent<Button>();
        m_imgIcon = trTmp.FindChild("ImageIcon").GetComponent<Image>();
        m_txPropName = trTmp.FindChild("TextName2").GetComponent<Text>();
        m_txPropCount = trTmp.FindChild("TextCount2").GetComponent<Text>();
        m_txLeftSendCount = trTmp.FindChild("TextLeftSendCount2").GetComponent<Text>();
        m_inputUserID = trTmp.FindChild("InputFieldID").GetComponent<InputField>();
        m_inputSendCount = trTmp.FindChild("InputFieldCount").GetComponent<InputField>();

        m_btnExit.onClick.AddListener(() =>
        {
            OnClick(m_btnExit);
        });
        m_btnBlack.onClick.AddListener(() =>
        {
            OnClick(m_btnBlack);
        });
        // Give is hooked through CustomEventTrigger with a 2f argument instead of onClick. Its
        // clicks therefore arrive at OnClick(GameObject), not OnClick(Button).
        CustomEventTrigger.Get(m_btnGive.gameObject, 2f).onClick += OnClick;
    }

    private void OnEndEdit(string sValue)
    {
        m_nToUserID = int.Parse(sValue);
        if (m_nToUserID < 0)
        {
             return;
        }
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(false);
        }
    }

    void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();
        if (goBtn.gameObject == m_btnGive.gameObject)
        {
            uint uCountSend = 0;
            uint uID = 0;
            try
            {
                // Both values are parsed inside one try block. An empty input, a non-numeric
                // value, a minus sign or a value beyond the uint range all lead to the same tip.
                // Show clears both fields, so pressing Give straight away always fails here.
                uCountSend = uint.Parse(m_inputSendCount.text);
                uID = uint.Parse(m_inputUserID.text);
            }
            catch (System.Exception)
            {
                UIPublicSmallTip.instance.AddMsg("请输入正确的受赠者ID号及赠送数量！");
                return;
            }

            // The daily limit is checked first. With a limit of 0 (no table entry), every positive
            // count stops here with the daily-limit message.
            if (uCountSend > m_uLastCanSendCout)
            {
                UIPublicSmallTip.instance.AddMsg("当日剩余可赠送数量不足！");
                return;
            }
            // The count must be between 1 and the owned amount. For example, with 3 owned and a
            // limit of 10, entering 5 is rejected here. A count of 0 passes the daily check and is
            // caught here instead.
            if (!(uCountSend > 0 && uCountSend <= m_UserPropItem.dwPropCount))
            {
                UIPublicSmallTip.instance.AddMsg("请输入正确的受赠者ID号及赠送数量！");
                return;
            }


            DataeyeStatistic.Record("大厅-背包-赠送-" + m_sPropName);
            // The panel stays open after sending, and the daily count shown is not reduced here.
            MsgHallDeal.instance.SendUserPropLargess(m_PropItem.dwPropID, uCountSend, uID);
        }
    }

    public void Show(GlobalDef.tagPropItem PropItem, GlobalDef.tagUserPropItem UserPropItem)
    {
        Show();
        m_PropItem = PropItem;
        m_UserPropItem = UserPropItem;

        Util.MatchingSpriteFromDty(m_imgIcon, PropItem.dwPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_sPropName = DataConvert.ByteToString(PropItem.szName);
        m_txPropName.text = m_sPropName;

        m_txPropCount.text = UserPropItem.dwPropCount.ToString();
        // The table is keyed by the prop ID cast to int.
        if (DataStorage.FishCanSendYuLeiCountDty.ContainsKey((int)PropItem.dwPropID))
        {
            m_uLastCanSendCout = DataStorage.FishCanSendYuLeiCountDty[(int)PropItem.dwPropID];
        }
        else
        {
            m_uLastCanSendCout = 0;
        }
        m_txLeftSendCount.text = m_uLastCanSendCout.ToString();
        m_inputUserID.text = string.Empty;
        m_inputSendCount.text = string.Empty;
    }

    override
    public void Show()
    {
        base.Show();
    }

    override
    public void Hide(bool bHasAni = true)
    {
        // The base hide logic is skipped whenever ShowState is false, so repeated close clicks on
        // a hidden panel do nothing.
        if (!ShowState)
        {
            return;
        }
        base.Hide(bHasAni);
    }
}
