/*
 * A confirmation popup for buying one prop from the system, paid in gold or in diamonds. Awake
 * finds the controls under PanelPackage/PanelPropBuy, registers the panel with the base class
 * using the shadow style, hides it at once and sends all three buttons to one OnClick handler.
 * Show(bGold, PropItem) must run before Buy is pressed, because it stores the item and the
 * currency that OnClick later reads. OnClick checks the balance and sends the purchase of
 * nBuySysCountMin units. Exit and the background button only close the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelPropBuy : UIPanelBase {
	/// <summary>
	/// Set by the first panel whose Awake runs. A later panel does not replace it, but it still
	/// looks up and wires its own controls.
	/// </summary>
	public static UIPanelPropBuy instance;
	Transform m_trSelfPanel;
	Button m_btnExit;
	Button m_btnBlack;
	Button m_btnBuy;
	Image m_imgIcon;
	Text m_txName;
	Text m_txCount;
	Text m_txPrice;
	Text m_txCondition;
	GlobalDef.tagPropItem m_PropItem;
	bool m_bGold;
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		m_trSelfPanel = transform.FindChild("PanelPackage").FindChild("PanelPropBuy");
		Transform trTmp = m_trSelfPanel.FindChild("PanelContent");
		SetSelfAndContent(m_trSelfPanel, trTmp, UIPanelBase.EmShowType.Shadow, DG.Tweening.Ease.Linear);
		// The panel starts hidden with no animation, and stays hidden until Show(bGold, PropItem)
		// is called.
		Hide(false);
		m_btnExit = trTmp.FindChild("ButtonExit").GetComponent<Button>();
		m_btnBlack = trTmp.FindChild("ButtonBlack").GetComponent<Button>();
		m_btnBuy = trTmp.FindChild("ButtonBuy").GetComponent<Button>();

		m_imgIcon = trTmp.FindChild("ImageIcon").GetComponent<Image>();
		m_txName = trTmp.FindChild("TextName2").GetComponent<Text>();
		m_txCount = trTmp.FindChild("TextCount2").GetComponent<Text>();
		m_txCondition = trTmp.FindChild("TextCondition2").GetComponent<Text>();
		m_txPrice = trTmp.FindChild("TextPrice2").GetComponent<Text>();

		m_btnExit.onClick.AddListener(() =>
		{
			OnClick(m_btnExit);
		});
		m_btnBlack.onClick.AddListener(() =>
		{
			OnClick(m_btnBlack);
		});
		m_btnBuy.onClick.AddListener(() =>
		{
			OnClick(m_btnBuy);
		});
	}

	void OnClick(Button btn)
	{
        AudioCtr.instance.PlayKeySound();
		if (btn == m_btnExit || btn == m_btnBlack)
		{
			Hide(false);
		}
		else if (btn == m_btnBuy)
		{
			Debug.Log("购买道具");
			if (m_bGold)
			{
				// The cost is the unit price times the batch size. For example, nBuySysByGold
				// 20000 with nBuySysCountMin 5 needs at least 100000 gold. On a shortfall the code
				// returns with the panel still open.
				if (GlobalUnits.s_gUserData.lGameGold < m_PropItem.nBuySysByGold * m_PropItem.nBuySysCountMin)
				{
					UIPublicSmallTip.instance.AddMsg("鱼币不足！");
					return;
				}
				// The blocking overlay is shown before the request. The request carries the prop
				// ID, the batch count and the same total price that was checked above.
				UIPublicPanelKeepOut.instance.Show();
				MsgHallDeal.instance.SendUserPropBuySysByGold(m_PropItem.dwPropID, (uint)m_PropItem.nBuySysCountMin, m_PropItem.nBuySysByGold * m_PropItem.nBuySysCountMin);
			}
			else
			{
				if (GlobalUnits.s_gUserData.lDiamond < m_PropItem.nBuySysDiamond * m_PropItem.nBuySysCountMin)
				{
					UIPublicSmallTip.instance.AddMsg("云钻不足！");
					return;
				}
				UIPublicPanelKeepOut.instance.Show();
				MsgHallDeal.instance.SendUserPropBuySys(m_PropItem.dwPropID, (uint)m_PropItem.nBuySysCountMin, m_PropItem.nBuySysDiamond * m_PropItem.nBuySysCountMin);
			}
        }
    }

	public void  Show(bool bGold, GlobalDef.tagPropItem PropItem)
	{
		Show();
		// Gold is used only when the caller asks for it and the item allows it. A gold request for
		// an item without the gold flag falls back to diamond pricing.
		m_bGold = bGold && PropItem.cbCanBuySysByGold > 0;
		m_PropItem = PropItem;

		Util.MatchingSpriteFromDty(m_imgIcon, PropItem.dwPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
		m_txName.text = DataConvert.ByteToString(PropItem.szName, true);
		m_txCount.text = PropItem.nBuySysCountMin + DataConvert.ByteToString(PropItem.szUnitName, true);

		if (bGold && PropItem.cbCanBuySysByGold > 0)
		{
			//鱼币价格，一律以万为单位
			m_txPrice.text = "XXX万鱼币".Replace("XXX", (PropItem.nBuySysByGold * PropItem.nBuySysCountMin / 10000).ToString());
		}
		else
		{
			m_txPrice.text = "XXX云钻".Replace("XXX", (PropItem.nBuySysDiamond * PropItem.nBuySysCountMin).ToString());
		}

		if (PropItem.cbVIPUse > 0)
		{
			// VIP-restricted items show the required level. Other items show the no-restriction
			// text.
			m_txCondition.text = "VIP XXX".Replace("XXX", PropItem.nVIPLevel.ToString());
		}
		else
		{
			m_txCondition.text = "无限制";
		}
	}
}
