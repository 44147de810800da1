/*
 * Holds one stored login, an account name and a password, and compares two stored logins by
 * account name alone.
 */
using System;

/// <summary>
/// 保存的账号类
/// </summary>
public class SavedAccount
{
	// 数值ID
	public int iValueID;
	// 保存的账号
	public string sAccount = string.Empty;
	// 登陆密码
	public string sPwd = string.Empty;
	
	public SavedAccount(){}
	public SavedAccount(string sAccount, string sPwd)
	{
		this.sAccount = sAccount;
		this.sPwd = sPwd;
	}
	
	/// <summary>
	/// 取得两个账号是否一样
	/// </summary>
	/// <param name="account1"></param>
	/// <param name="account2"></param>
	/// <returns></returns>
	public static bool IsTheSame(SavedAccount account1, SavedAccount account2)
	{
		// An ordinal, case-sensitive match on sAccount only. Passwords and iValueID are ignored,
		// and account1 and its sAccount must not be null.
		return account1.sAccount.Equals(account2.sAccount);
	}
	
	public override string ToString()
	{
		string str = "SavedAccount{";
		str += "sAccount:" + this.sAccount;
		str += ",sPwd:" + this.sPwd;
		str += "}";
		return str;
	}
}
