using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Account login: the saved accounts as UILoginItemAccount rows (choose fills the inputs, delete
/// forgets the account), typed account and password, login through the user centre, and the way
/// to the register panel. Saved accounts are kept in the local prefs as the JSON array that
/// ReadJson.ReadSavedAccount reads, newest first.
/// </summary>
public class UILoginPanel91YLogin : UIPanelBase
{
    public static UILoginPanel91YLogin instance;

    private Transform m_trSelfPanel;
    private InputField m_ifAccount;
    private InputField m_ifPwd;
    private Button m_btnLogin;
    private Button m_btnRegister;
    private Button m_btnExit;
    private GameObject m_goItemModel;
    private List<UILoginItemAccount> m_liItemAccount = new List<UILoginItemAccount>();
    private List<SavedAccount> m_liSavedAccount;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("Panel91YLogin");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_ifAccount = trContent.FindChild("InputFieldAccount").GetComponent<InputField>();
        m_ifPwd = trContent.FindChild("InputFieldPwd").GetComponent<InputField>();
        m_btnLogin = trContent.FindChild("ButtonLogin").GetComponent<Button>();
        m_btnRegister = trContent.FindChild("ButtonRegister").GetComponent<Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_goItemModel = trContent.FindChild("PanelAccountList/Item").gameObject;
        m_goItemModel.SetActive(false);
        m_btnLogin.onClick.AddListener(() => { OnClick(m_btnLogin); });
        m_btnRegister.onClick.AddListener(() => { OnClick(m_btnRegister); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
    }

    /// <summary>
    /// Read on first use: the prefs live on the AssetLoad object, made in UILogin's Awake.
    /// </summary>
    private List<SavedAccount> GetSavedAccount()
    {
        if (m_liSavedAccount == null)
        {
            string sJson = LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.Accounts, string.Empty);
            m_liSavedAccount = sJson.Length > 0 ? ReadJson.ReadSavedAccount(sJson) : new List<SavedAccount>();
        }
        return m_liSavedAccount;
    }

    public override void Show()
    {
        base.Show();
        RefreshList();
    }

    /// <summary>
    /// A saved account of the same name is replaced, and the account moves to the top.
    /// </summary>
    public void AddToSavedAccount(SavedAccount savedAccount)
    {
        GetSavedAccount().RemoveAll(item => SavedAccount.IsTheSame(item, savedAccount));
        m_liSavedAccount.Insert(0, savedAccount);
        SaveAccounts();
    }

    private void SaveAccounts()
    {
        LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.Accounts, Util.ToJsonStr(m_liSavedAccount));
        if (ShowState)
        {
            RefreshList();
        }
    }

    /// <summary>
    /// One row per saved account, named by its index; the first is chosen.
    /// </summary>
    private void RefreshList()
    {
        foreach (UILoginItemAccount item in m_liItemAccount)
        {
            Destroy(item.gameObject);
        }
        m_liItemAccount.Clear();
        List<SavedAccount> liSaved = GetSavedAccount();
        for (int i = 0; i < liSaved.Count; i++)
        {
            GameObject goItem = UtilExtension.CloneItem(m_goItemModel);
            goItem.name = "Item" + i;
            UILoginItemAccount item = Util.AddAnyComponent<UILoginItemAccount>(goItem);
            item.SetItem(i.ToString(), liSaved[i], OnDelAccount, OnChooseAccount);
            m_liItemAccount.Add(item);
        }
        if (liSaved.Count > 0)
        {
            OnChooseAccount("0");
        }
    }

    private void OnChooseAccount(string sItemID)
    {
        int nIndex = int.Parse(sItemID);
        for (int i = 0; i < m_liItemAccount.Count; i++)
        {
            m_liItemAccount[i].SetChooseState(i == nIndex);
        }
        m_ifAccount.text = m_liItemAccount[nIndex].M_SavedAccount.sAccount;
        m_ifPwd.text = m_liItemAccount[nIndex].M_SavedAccount.sPwd;
    }

    private void OnDelAccount(string sItemID)
    {
        SavedAccount savedAccount = m_liItemAccount[int.Parse(sItemID)].M_SavedAccount;
        if (m_ifAccount.text.Equals(savedAccount.sAccount))
        {
            m_ifAccount.text = string.Empty;
            m_ifPwd.text = string.Empty;
        }
        m_liSavedAccount.Remove(savedAccount);
        SaveAccounts();
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnLogin)
        {
            Login(m_ifAccount.text.Trim(), m_ifPwd.text);
        }
        else if (btn == m_btnRegister)
        {
            UI91YNormalRegisterPanel.instance.Show();
        }
        else if (btn == m_btnExit)
        {
            Hide(true);
        }
    }

    /// <summary>
    /// The account is saved before the answer comes, as the channel login does; a later login with
    /// the right password replaces it.
    /// </summary>
    private void Login(string sAccount, string sPwd)
    {
        if (sAccount.Length == 0 || sPwd.Length == 0)
        {
            UIPublicSmallTip.instance.AddMsg("请输入账号和密码！");
            return;
        }
        DataeyeStatistic.Record("登录-91Y登录-登录");
        AddToSavedAccount(new SavedAccount(sAccount, sPwd));
        LoginConnectCtr.instance.LoginWithUserCenter(DataStorage.EmLogonType.Y91, sAccount, sPwd, true);
    }
}
