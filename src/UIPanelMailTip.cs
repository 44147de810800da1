/*
 * Confirmation dialog reached through a static instance: Set stores the message, an optional
 * countdown and a callback, and returns the instance so callers can chain Show. Confirm and cancel
 * hide the dialog and pass true or false to the callback. When the countdown runs out, the dialog
 * hides without calling the callback, and every hide stops the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

//******************************************************************
//文件名   UIPanelMailTip.cs
//接口功能：邮件界面二次确认提示
//******************************************************************

public class UIPanelMailTip : UIPanelBase
{
	#region 成员变量

	public static UIPanelMailTip instance;

	private Transform				m_trSelfPanel;				//自身面板
	private Button					m_btnSure;					//确定按钮
	private Button					m_btnCancel;				//取消按钮
	private Button					m_btnBlack;					//空白地方的按钮
	private Text					m_txTip;					//提示信息
	private Text					m_txTimeDown;				//倒计时

	private int						m_nTotalSecond = 0;			//总时间
	private Action<bool>			AcClickCallBack;			//点击回调事件
	#endregion

	/// <summary>
	/// 初始化
	/// </summary>
	private void Awake()
	{
		// Only the first instance initialises; later ones return with no references or listeners.
		if(instance != null)
		{
			return;
		}
		instance = this;

		Transform trSelf = this.transform.FindChild("PanelMail");
		m_trSelfPanel = trSelf.FindChild("PanelMailTip");
		
		Transform trFirst = m_trSelfPanel.FindChild("PanelContent");
		
		SetSelfAndContent(m_trSelfPanel, trFirst, EmShowType.Scale1, Ease.Linear);
		Hide(false);
		
		m_btnSure			= trFirst.FindChild("ButtonSure").GetComponent<Button>();
		m_btnCancel			= trFirst.FindChild("ButtonCancel").GetComponent<Button>();
		m_btnBlack			= trFirst.FindChild("ButtonBlack").GetComponent<Button>();
		m_txTip			= trFirst.FindChild("TextTip").GetComponent<Text>();
		m_txTimeDown			= trFirst.FindChild("TextTimeDown").GetComponent<Text>();
		
		m_btnSure.onClick.AddListener(() => { OnClick(m_btnSure); });
		m_btnCancel.onClick.AddListener(() => { OnClick(m_btnCancel); });
	}
	
	#region UI事件监听

	private void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();
		
		if(btn == m_btnSure)
		{
			// Confirm hides without animation and cancel with it; both go through the Hide
			// override, which stops the countdown.
			base.Hide(false);

			if(AcClickCallBack != null)
			{
				AcClickCallBack(true);
			}
		}
		else if(btn == m_btnCancel)
		{
			base.Hide();

			if(AcClickCallBack != null)
			{
				AcClickCallBack(false);
			}
		}
	}
	#endregion
	
	//显示
	public UIPanelMailTip Set(string sTip, int nSecond, Action<bool> AcClickCallBack)
	{
		this.AcClickCallBack = AcClickCallBack;

		m_txTip.text = sTip;
		m_nTotalSecond = nSecond;

		// Stops any countdown left from an earlier Set, so two timers never run at once.
		CancelTimeDown();

		// Example: nSecond 10 shows 9 at once, then 8 down to 0 once a second, and the tick after
		// 0 hides the dialog about ten seconds after Set. A value of zero or less starts no
		// countdown.
		if(m_nTotalSecond > 0)
		{
			UpdateTimeDown();
			// InvokeRepeating names the method by string, so renaming UpdateTimeDown stops the
			// countdown.
			InvokeRepeating("UpdateTimeDown", 1, 1);
		}

		return instance;
	}

	/// <summary>
	/// 更新倒计时
	/// </summary>
	private void UpdateTimeDown()
	{
		m_nTotalSecond--;
		
		if(m_nTotalSecond < 0)
		{
			Hide();
		}
		else
		{
			m_txTimeDown.text = "（XXX秒后自动关闭）".Replace("XXX", m_nTotalSecond.ToString());
		}
	}

	/// <summary>
	/// 取消时间倒计时
	/// </summary>
	private void CancelTimeDown()
	{
		CancelInvoke("UpdateTimeDown");
	}

	public override void Hide(bool bHasAni = true)
	{
		CancelTimeDown();
		base.Hide(bHasAni);
	}
}
