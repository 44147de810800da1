/*
 * Mail window: keeps one list-row view per mail in DataStorage.MailListDty and shows the opened
 * mail's title, body and attachments on the right. It sends get, read and delete requests through
 * MsgHallDeal. Changes from outside arrive through the public methods AddAMail, DelAMail,
 * DelAllMail, SetReadGetState and RefreshMailList. While delete-selection mode is open, adding or
 * deleting a single mail only sets DataStorage.MailNeedRefreshFlag, and CreateMailList rebuilds
 * every row the next time it runs with that flag set. m_CurMailInfo holds the opened mail, with
 * dwID 0 meaning none, and CheckMail reports through a registered callback whether any mail still
 * needs attention.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using RENLADOR;

//******************************************************************
//文件名   UIPanelMail.cs
//接口功能：邮件界面
//******************************************************************

public class UIPanelMail : UIPanelBase
{
	#region 成员变量

	/// <summary>
	/// Only the first Awake assigns this; later panels still initialise themselves but are not
	/// reachable through it.
	/// </summary>
	public static UIPanelMail instance;

    private const string TAG = "UIPanelMail-> ";

	private Transform				m_trSelfPanel;				//自身面板
	private GameObject				m_goNoMail;					//没有邮件的提示
	private Button					m_btnExit;					//退出按钮
	private Button					m_btnBlack;					//空白地方的按钮

	private Transform				m_trPanelMailList;			//左边邮件列表面板
	private GameObject				m_goPanelBtnDelete;			//删除按钮面板
	private Button					m_btnDelete;				//删除按钮
	private Button					m_btnDeleteAll;				//删除全部按钮
	private GameObject				m_goPanelBtnDelConfirm;		//删除确认按钮面板
	private Button					m_btnDeleteCancel;			//取消删除按钮
	private Button					m_btnDeleteSure;			//确认删除按钮
	private ScrollRect				m_srMailList;				//滑动列表
	private GameObject				m_goItemMail;				//邮件item

	private Transform				m_trPanelMailContent;		//右边邮件内容面板
	private Text					m_txTitle;					//邮件标题
	private Text					m_txContent;				//邮件内容
	private Button					m_btnGet;					//领取按钮
	private GameObject				m_goItemMailItem;			//邮件附件物品标准框

	/// <summary>
	/// Copy of the opened mail's record; Show treats dwID 0 as no mail open and then picks a
	/// default.
	/// </summary>
	private GlobalDef.tagMailInfo	m_CurMailInfo = new GlobalDef.tagMailInfo();//当前邮件信息
	/// <summary>
	/// Row views keyed by mail ID; the code reads this both by key and by position through Keys and
	/// Values.
	/// </summary>
	private ArrangeDictionary<uint, UIItemMail>	m_dtyUIItemMailList = new ArrangeDictionary<uint, UIItemMail>();	//UI邮件列表信息
	
	/// <summary>
	/// Pool of attachment views reused across mails: it grows to the largest attachment count seen,
	/// and surplus entries are hidden, never destroyed.
	/// </summary>
	private List<UIItemMailItem>	m_liUIItemProp = new List<UIItemMailItem>();	//UI邮件标准物品列表

	private Action<bool> AcMailStateCallBack;		//有没有邮件的状态回调

	/// <summary>
	/// Seconds given to the delete-all confirmation countdown.
	/// </summary>
	private int						m_nTipExistTime = 10;		//提示消失时间
	/// <summary>
	/// True while rows show their selection boxes; add and single delete then only set the refresh
	/// flag instead of touching rows.
	/// </summary>
	private bool					m_bMailDelOpenState = false;//邮件的删除界面是否打开状态
	
	#endregion

	/// <summary>
	/// 初始化
	/// </summary>
	private void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}

		// Two nested objects share the name: the outer one is activated and the inner one becomes
		// the animated panel.
		Transform trSelf = this.transform.FindChild("PanelMail");
		trSelf.gameObject.SetActive(true);
		m_trSelfPanel = trSelf.FindChild("PanelMail");
		
		Transform trFirst = m_trSelfPanel.FindChild("PanelContent");

		SetSelfAndContent(m_trSelfPanel, trFirst, EmShowType.Shadow, Ease.Linear);
		// Starts hidden without animation until Show is called.
		Hide(false);

		m_goNoMail			= trFirst.FindChild("ImageNoMail").gameObject;
		m_btnExit			= trFirst.FindChild("ButtonExit").GetComponent<Button>();
		m_btnBlack			= trFirst.FindChild("ButtonBlack").GetComponent<Button>();

		m_trPanelMailList	= trFirst.FindChild("PanelMailList");

		Transform trBtnDel	= m_trPanelMailList.FindChild("PanelBtnDel");
		m_goPanelBtnDelete	= trBtnDel.gameObject;
		m_btnDelete			= trBtnDel.FindChild("ButtonDelete").GetComponent<Button>();
		m_btnDeleteAll		= trBtnDel.FindChild("ButtonDeleteAll").GetComponent<Button>();

		Transform trBtnSure = m_trPanelMailList.FindChild("PanelBtnDelConfirm");
		m_goPanelBtnDelConfirm	= trBtnSure.gameObject;
		m_btnDeleteCancel		= trBtnSure.FindChild("ButtonDeleteCancel").GetComponent<Button>();
		m_btnDeleteSure			= trBtnSure.FindChild("ButtonDeleteSure").GetComponent<Button>();

		m_srMailList		= m_trPanelMailList.FindChild("ScrollViewMailList").GetComponent<ScrollRect>();

		// The template row and the template attachment below stay inactive under their scroll
		// contents, and copies are instantiated beside them.
		m_goItemMail		= (m_srMailList.content as Transform).FindChild("Item").gameObject;
		m_goItemMail.SetActive(false);

		m_trPanelMailContent= trFirst.FindChild("PanelMailContent");

		m_txTitle			= m_trPanelMailContent.FindChild("TextTitle").GetComponent<Text>();
		m_txContent			= m_trPanelMailContent.FindChild("ScrollViewContent").GetComponent<ScrollRect>().content.GetComponent<Text>();

		m_goItemMailItem	= (m_trPanelMailContent.FindChild("ScrollViewItemList").GetComponent<ScrollRect>().content as Transform)
			.FindChild("Item").gameObject;
		m_goItemMailItem.gameObject.SetActive(false);

		m_btnGet			= m_trPanelMailContent.FindChild("ButtonGet").GetComponent<Button>();

		m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
		m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
		m_btnDelete.onClick.AddListener(() => { OnClick(m_btnDelete); });
		m_btnDeleteAll.onClick.AddListener(() => { OnClick(m_btnDeleteAll); });

		// These triggers feed OnClick(GameObject), which holds the delete, get and confirm logic;
		// the Button overload only acts on exit and the blank area.
		CustomEventTrigger.Get(m_btnDelete.gameObject, 0.5f).onClick += OnClick;
		CustomEventTrigger.Get(m_btnDeleteAll.gameObject, 0.5f).onClick += OnClick;
		CustomEventTrigger.Get(m_btnGet.gameObject, 0.5f).onClick += OnClick;
		CustomEventTrigger.Get(m_btnDeleteCancel.gameObject, 0f).onClick += OnClick;
		CustomEventTrigger.Get(m_btnDeleteSure.gameObject, 0.5f).onClick += OnClick;

        // Forces the first CreateMailList to build rows whatever the flag held before.
        DataStorage.MailNeedRefreshFlag = true;
		CreateMailList();
        // Unity's Invoke finds the method by its name, so renaming CheckMail silently drops this
        // status report delayed by one second.
        this.Invoke("CheckMail", 1f);
	}

	#region UI事件监听

	/// <summary>
	/// 点击回调委托事件
	/// </summary>
	/// <param name="obj"></param>
	private void OnClick(GameObject obj)
	{
		AudioCtr.instance.PlayKeySound();

		if(obj == m_btnGet.gameObject)
		{
            if (m_btnGet.interactable)      // 不是屏蔽状态，这里增加判断，在Set函数中设置的。
            {
                // The request goes out only when the button is interactable, the mail has
                // attachments and its IS_GETPROP bit is still clear.
                if (m_CurMailInfo.PropItem != null && m_CurMailInfo.PropItem.Length > 0 && ((m_CurMailInfo.wReadGetFlag & (ushort)GlobalDef.emMailFlag.IS_GETPROP) == 0))
                {
                    MsgHallDeal.instance.SendMailGetProp(m_CurMailInfo.dwID, m_CurMailInfo.wType);
                }
            }
		}
		else if(obj == m_btnDelete.gameObject)
		{
			OpenDelMail(true);

		}
		else if(obj == m_btnDeleteAll.gameObject)
		{
			if(m_dtyUIItemMailList.Count > 0)
            {
                // On confirm the server is told, and local data and rows are cleared at once
                // without waiting for a reply.
                UIPanelMailTip.instance.Set("确定要删除所有邮件吗？", m_nTipExistTime, (bool bFlag) =>
                {
                    if (bFlag)
                    {
                        MsgHallDeal.instance.SendMailDeleteAll();
                        DelAllMail();
                    }
                }).Show();
			}
		}
		else if(obj == m_btnDeleteCancel.gameObject)
		{
			OpenDelMail(false);
		}
		else if(obj == m_btnDeleteSure.gameObject)
		{
			// Selected IDs are gathered first; rows whose MailID is 0 are skipped.
			Dictionary<uint, ushort> dtyToDel = new Dictionary<uint, ushort>();

			for (int i = 0; i < m_dtyUIItemMailList.Count; i++) 
			{
				UIItemMail item = m_dtyUIItemMailList.Values[i];

				if(item.ChooseState && item.MailID > 0)
				{
					dtyToDel.Add(item.MailID, item.MailType);
				}
			}

			// Selection mode is closed before the requests go out, so DelAMail calls that follow
			// remove rows at once instead of only setting the refresh flag.
			OpenDelMail(false);

			foreach (var item in dtyToDel) 
			{
				MsgHallDeal.instance.SendMailDelete(item.Key, item.Value);
			}
		}
	}

	private void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();

		if(btn == m_btnExit || btn == m_btnBlack)
		{
			Hide();
		}
	}

	#endregion

	//显示
	public override void Show ()
	{
		CreateMailList();
		
		// With rows present and no mail open, opens the row at the last position, e.g. the third
		// of three rows.
		if(m_dtyUIItemMailList.Count > 0 && m_CurMailInfo.dwID == 0)
		{
			OpenMail(m_dtyUIItemMailList.Keys[m_dtyUIItemMailList.Count - 1]);
		}

		if(!ShowState)
		{
			base.Show();
		}
	}

	//创建邮件列表
	public void CreateMailList()
	{
		// Rebuilds only when the flag is set: in Awake, or when an add or delete was deferred
		// during selection mode.
		if(!DataStorage.MailNeedRefreshFlag)
		{
			return;
		}
		DataStorage.MailNeedRefreshFlag = false;

		// Old rows are destroyed and recreated from the data rather than updated, so row selection
		// state does not survive a rebuild.
		for (int i = 0; i < m_dtyUIItemMailList.Count; i++) 
		{
			if(m_dtyUIItemMailList.Values[i].gameObject)
				GameObject.Destroy(m_dtyUIItemMailList.Values[i].gameObject);
		}
		m_dtyUIItemMailList.Clear();

		ArrangeDictionary<uint, GlobalDef.tagMailInfo> dt = DataStorage.MailListDty;
		
		for (int i = 0; i < dt.Count; i++) 
		{
			UIItemMail item = CreateMailItem();

			GlobalDef.tagMailInfo mailInfo = dt[dt.Keys[i]];
			item.Set(mailInfo, MailClickCallBack);
			
			m_dtyUIItemMailList.Add(mailInfo.dwID, item);
		}

		CheckMailCount();
	}

    //检查邮件数量并更新显示
	private void CheckMailCount()
	{
		// An empty list hides both the list and content panels and shows the no-mail image.
		if(m_dtyUIItemMailList.Count == 0)
		{
            m_trPanelMailList.gameObject.SetActive(false);
            m_trPanelMailContent.gameObject.SetActive(false);
 			m_goNoMail.SetActive(true);
		}
		else
		{
            m_trPanelMailList.gameObject.SetActive(true);
            m_trPanelMailContent.gameObject.SetActive(true);
            m_goNoMail.SetActive(false);
		}
	}

	/// <summary>
	/// 创建邮件item
	/// </summary>
	private UIItemMail CreateMailItem()
	{
		GameObject go = GameObject.Instantiate(m_goItemMail) as GameObject;
		go.transform.SetParent(m_goItemMail.transform.parent);
		go.transform.localScale = Vector3.one;
		go.SetActive(true);

		UIItemMail item = Util.AddAnyComponent<UIItemMail>(go);

		return item;
	}

	/// <summary>
	/// 邮件item按钮点击
	/// </summary>
	private void MailClickCallBack(uint uMailID)
	{
		OpenMail(uMailID);
	}

	/// <summary>
	/// 打开邮件
	/// </summary>
	/// <param name="uMailID"></param>
	private void OpenMail(uint uMailID)
	{
		// Clears the highlight on the previously open row and sets it on the requested one; when
		// both IDs are equal, the first branch wins and that row ends up cleared.
		for (int i = 0, count = m_dtyUIItemMailList.Count; i < count; i++) 
		{
			uint uID = m_dtyUIItemMailList.Keys[i];

			if(uID == m_CurMailInfo.dwID)
			{
				m_dtyUIItemMailList.Values[i].SetOpenState(false);
			}
			else if(uID == uMailID)
			{
				m_dtyUIItemMailList.Values[i].SetOpenState(true);
			}
		}

        // Rows can outlive their data, and an ID missing from DataStorage leaves no mail open.
        if(DataStorage.MailListDty.ContainsKey(uMailID))
        {
			GlobalDef.tagMailInfo mailInfo = DataStorage.MailListDty[uMailID];
			m_CurMailInfo = mailInfo;
            
            // 发送读取邮件
            if((mailInfo.wReadGetFlag & (ushort)GlobalDef.emMailFlag.IS_READ) == 0)
            {
                Debug.Log("发送读取邮件：" + mailInfo.dwID + ",type:" + mailInfo.wType);
                MsgHallDeal.instance.SendMailRead(mailInfo.dwID, mailInfo.wType);
            }

			// Title and body share one byte buffer: the title is cut from offset 0 with 21, and
			// the body from offset 21 with 256.
			m_txTitle.text = DataConvert.ByteToString(DataConvert.CutOutByteArray(mailInfo.szMailTitleContant, 0, 21), true);
            m_txContent.text = DataConvert.ByteToString(DataConvert.CutOutByteArray(mailInfo.szMailTitleContant, 21, 256), true);

			CreatePropItem(mailInfo.wItemCount, mailInfo.PropItem);

			SetCurMailPropGetState(mailInfo.dwID, mailInfo.wReadGetFlag);
        }
        else
        {
			m_CurMailInfo = new GlobalDef.tagMailInfo();
        }
	}

	/// <summary>
	/// 创建标准物品item
	/// </summary>
	/// <returns>创建的物体.</returns>
	private UIItemMailItem CreateItemMailItem()
	{
		GameObject go = GameObject.Instantiate(m_goItemMailItem) as GameObject;
		go.transform.SetParent(m_goItemMailItem.transform.parent);
		go.transform.localScale = Vector3.one;
		go.SetActive(true);

		UIItemMailItem item = Util.AddAnyComponent<UIItemMailItem>(go);

		return item;
	}

    /// <summary>
    /// 创建奖励物品item
    /// </summary>
    /// <param name="nItemCount"></param>
    /// <param name="PropItemInfo"></param>
	private void CreatePropItem(int nItemCount, GlobalDef.tagPropItemInfo[] PropItemInfo)
	{
		// Example: a pool of 3 and a mail with 5 attachments creates 2 more views; a later mail
		// with 1 attachment shows view 0 and hides views 1 to 4. PropItemInfo must hold at least
		// nItemCount entries.
		if(m_liUIItemProp.Count < nItemCount)
		{
			int nCreateCount = nItemCount - m_liUIItemProp.Count;
			for (int i = 0; i < nCreateCount; i++) 
			{
				m_liUIItemProp.Add(CreateItemMailItem());
			}
		}

		for (int i = 0; i < m_liUIItemProp.Count; i++) 
		{
			UIItemMailItem item = m_liUIItemProp[i];

			if(i < nItemCount)
			{
				if(item.gameObject)
					item.gameObject.SetActive(true);

				item.Set(i, (int)PropItemInfo[i].dwPropID, (int)PropItemInfo[i].dwCount, false);
			}
			else
			{
                if(item.gameObject)
				    item.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 设置邮件的状态
	/// </summary>
	/// <param name="uMailID">邮件ID</param>
	/// <param name="uReadGetState"></param>
	public void SetReadGetState(uint uMailID, ushort uReadGetState)
	{
		// Stored on the open-mail copy whatever ID is given.
		m_CurMailInfo.wReadGetFlag = uReadGetState;

		SetCurMailPropGetState(uMailID, uReadGetState);
		SetMailListReadGetState(uMailID, uReadGetState);
        CheckMail();
    }

	/// <summary>
	/// 设置邮件列表的状态
	/// </summary>
	/// <param name="uMailID">邮件ID</param>
	/// <param name="uReadGetState"></param>
	private void SetMailListReadGetState(uint uMailID, ushort uReadGetState)
	{
		// Linear scan by MailID that updates only the first matching row.
		for (int i = 0, count = m_dtyUIItemMailList.Count; i < count; i++) 
		{
			if(m_dtyUIItemMailList.Values[i].MailID == uMailID)
			{
				m_dtyUIItemMailList.Values[i].SetReadGetState(uReadGetState);				
				break;
			}
		}
	}

	///	<summary>
	/// 设置当前邮件状态,领取状态
	/// </summary>
	private void SetCurMailPropGetState(uint uMailID, ushort uReadGetState)
	{
		//是当前邮件
		if(m_CurMailInfo.dwID == uMailID)
		{
			//已领取
			if((uReadGetState & (ushort)GlobalDef.emMailFlag.IS_GETPROP) != 0)
			{
				m_btnGet.gameObject.SetActive(false);

				// Marks every pooled view, hidden ones included.
				for (int i = 0; i < m_liUIItemProp.Count; i++) 
				{
					m_liUIItemProp[i].SetGetState(true);
				}
			}
			else
			{
				m_btnGet.gameObject.SetActive(true);

				for (int i = 0; i < m_liUIItemProp.Count; i++) 
				{
					m_liUIItemProp[i].SetGetState(false);
				}
			}
		}
		else
		{
			// A state for any mail other than the open one hides the get button.
			m_btnGet.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// 检查邮件是否有需要反馈的信息
    /// </summary>
    public void CheckMail()
    {
        bool bFlag = false;
        ArrangeDictionary<uint, GlobalDef.tagMailInfo> dt = DataStorage.MailListDty;

        // Stops at the first mail that is unread or has attachments (wItemCount > 0) not yet
        // claimed; an empty list reports false.
        for (int i = 0; i < dt.Keys.Count; i++)
        {
            GlobalDef.tagMailInfo mail = dt[dt.Keys[i]];
            if ((mail.wReadGetFlag & (ushort)GlobalDef.emMailFlag.IS_READ) == 0)
            {
                bFlag = true;
                break;
            }
            if(mail.wItemCount > 0 && (mail.wReadGetFlag & (ushort)GlobalDef.emMailFlag.IS_GETPROP) == 0)
            {
                bFlag = true;
                break;
            }
        }

        // Nothing is reported until SetMailStateCallBack registers a handler, and only one handler
        // is kept.
        if (AcMailStateCallBack != null)
        {
            AcMailStateCallBack(bFlag);
        }
    }

    public void SetMailStateCallBack(Action<bool> AcStateCallBack)
    {
        AcMailStateCallBack = AcStateCallBack;
    }

    /// <summary>
    /// 刷新邮件列表
    /// </summary>
    public void RefreshMailList()
    {
        // A hidden panel or selection mode skips the rebuild; CreateMailList itself also returns
        // at once unless MailNeedRefreshFlag is set.
        if(ShowState)
        {
            if(!m_bMailDelOpenState)
            {
                CreateMailList();   // 刷新显示
            }
        }
    }

	/// <summary>
	/// 添加邮件
	/// </summary>
	public void AddAMail(uint uMailID)
	{
		// Deferred: CreateMailList picks the mail up at the next Show or refresh.
		if(m_bMailDelOpenState)
		{
			DataStorage.MailNeedRefreshFlag = true;
			return;
		}

		// IDs missing from the data or already shown are ignored, so a repeated notice adds no
		// second row.
		if(DataStorage.MailListDty.ContainsKey(uMailID) && !m_dtyUIItemMailList.ContainsKey(uMailID))
		{
			UIItemMail item = CreateMailItem();

			GlobalDef.tagMailInfo mailInfo = DataStorage.MailListDty[uMailID];
			item.Set(mailInfo, MailClickCallBack);

			m_dtyUIItemMailList.Add(uMailID, item);
		}

		//第一封邮件
		if(m_dtyUIItemMailList.Count == 1)
		{
			CheckMailCount();
			OpenMail(uMailID);
		}

		CheckMail();
	}

	/// <summary>
	/// 删除所有邮件
	/// </summary>
	public void DelAllMail()
	{
        if (m_bMailDelOpenState)
            OpenDelMail(false);

		// Clears the shared data as well as the rows; m_CurMailInfo is left as it was.
		DataStorage.MailListDty.Clear();

		foreach (var item in m_dtyUIItemMailList.Values) 
		{
            if(item.gameObject)
                GameObject.Destroy(item.gameObject);
		}
		m_dtyUIItemMailList.Clear();

		CheckMailCount();
		CheckMail();
	}

	/// <summary>
	/// 删除一封邮件
	/// </summary>
	/// <param name="uMailID"></param>
	public void DelAMail(uint uMailID)
	{
        if (m_bMailDelOpenState)
        {
            DataStorage.MailNeedRefreshFlag = true;
            return;
        }
		// Unknown IDs are ignored, but panel visibility and the status report are still refreshed.
		if(m_dtyUIItemMailList.ContainsKey(uMailID))
		{
            if(m_dtyUIItemMailList[uMailID].gameObject)
                GameObject.Destroy(m_dtyUIItemMailList[uMailID].gameObject);

			m_dtyUIItemMailList.Remove(uMailID);
		}

		CheckMailCount();

		//删掉的是当前邮件，删完后显示列表的第一个邮件
		if(m_CurMailInfo.dwID == uMailID && m_dtyUIItemMailList.Count > 0)
		{
			// Deleting the open mail opens the row at position 0; deleting the only one leaves
			// m_CurMailInfo holding its ID.
			m_CurMailInfo = new GlobalDef.tagMailInfo();
            // 刷新逻辑会改变顺序，所以每次显示第一份先
            this.OpenMail(m_dtyUIItemMailList.Keys[0]);
		}

		CheckMail();
	}

	/// <summary>
	/// 打开关闭邮件的删除界面
	/// </summary>
	private void OpenDelMail(bool bOpen)
	{
		m_bMailDelOpenState = bOpen;

		for (int i = 0; i < m_dtyUIItemMailList.Count; i++) 
		{
			// Inactive rows are left out of selection mode.
			if(m_dtyUIItemMailList.Values[i].gameObject.activeSelf)
			{
				m_dtyUIItemMailList.Values[i].OpenChooseState(bOpen);
			}
		}

		// The delete/delete-all pair and the cancel/confirm pair are shown one at a time.
		m_goPanelBtnDelete.SetActive(!bOpen);
		m_goPanelBtnDelConfirm.SetActive(bOpen);
	}
}
