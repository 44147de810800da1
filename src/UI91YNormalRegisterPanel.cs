/*
 * Takes account, nickname and password from the panel's input fields, checks them locally, then
 * passes them to WebInterface.MakeNormalRegist with a success and a failure callback. A keep-out
 * panel is shown while the request runs and hidden in both callbacks. The success callback parses
 * the reply into RequestNormalRegister. Only a parsed reply whose Result is 10000 closes this
 * panel and passes the account and password to UILoginPanel91YLogin.AddToSavedAccount.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// New account: account, nickname and the password twice go to the web register; a new account
/// joins the saved accounts of the login panel, chosen, ready to log in.
/// </summary>
public class UI91YNormalRegisterPanel : UIPanelBase
{
    const string TAG = "UI91YNormalRegisterPanel-> ";
    public static UI91YNormalRegisterPanel instance;

    private Transform m_trSelfPanel;
    private InputField m_ifAccount;
    private InputField m_ifNickName;
    private InputField m_ifPwd;
    private InputField m_ifPwd2;
    private Button m_btnRegister;
    private Button m_btnExit;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("Panel91YRegister");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_ifAccount = trContent.FindChild("InputFieldAccount").GetComponent<InputField>();
        m_ifNickName = trContent.FindChild("InputFieldNickName").GetComponent<InputField>();
        m_ifPwd = trContent.FindChild("InputFieldPwd").GetComponent<InputField>();
        m_ifPwd2 = trContent.FindChild("InputFieldPwd2").GetComponent<InputField>();
        m_btnRegister = trContent.FindChild("ButtonRegister").GetComponent<Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnRegister.onClick.AddListener(() => { OnClick(m_btnRegister); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnRegister)
        {
            // Account and nickname are trimmed but the password is not, so leading or trailing
            // spaces are part of it and must also be typed in the second field.
            Register(m_ifAccount.text.Trim(), m_ifNickName.text.Trim(), m_ifPwd.text);
        }
        else if (btn == m_btnExit)
        {
            Hide(true);
        }
    }

    private void Register(string sAccount, string sNickName, string sPwd)
    {
        if (sAccount.Length == 0 || sNickName.Length == 0 || sPwd.Length == 0)
        {
            UIPublicSmallTip.instance.AddMsg("请填写账号、昵称和密码！");
            return;
        }
        // Compared with the raw second field, so "abc" and "abc " count as different passwords.
        if (!sPwd.Equals(m_ifPwd2.text))
        {
            UIPublicSmallTip.instance.AddMsg("两次输入的密码不一致！");
            return;
        }
        UIPublicPanelKeepOut.instance.Show("正在注册...");
        WebInterface.instance.MakeNormalRegist(SDKConstant.s_sUniqueIdentifier, sAccount, sNickName, sPwd, sResult =>
        {
            UIPublicPanelKeepOut.instance.Hide(true);
            // A fresh object is passed by ref; when ReadObj returns false only the parse-failure
            // tip is shown and nothing is saved.
            RequestNormalRegister result = new RequestNormalRegister();
            if (!ReadJson.ReadObj<RequestNormalRegister>(sResult, ref result))
            {
                UIPublicPanelTip.instance.Show("数据解析失败", null, false);
            }
            else if (result.Result != 10000)
            {
                UIPublicPanelTip.instance.Show(result.Message, null, false);
            }
            else
            {
                Debug.Log(TAG + "注册成功：" + sAccount);
                UIPublicSmallTip.instance.AddMsg("注册成功！");
                Hide(true);
                // Saved with the untrimmed password from the first field, the same string that was
                // sent to the server.
                UILoginPanel91YLogin.instance.AddToSavedAccount(new SavedAccount(sAccount, sPwd));
            }
        }, sFail =>
        {
            UIPublicPanelKeepOut.instance.Hide(true);
            UIPublicPanelTip.instance.Show(sFail, null, false);
        });
    }
}
