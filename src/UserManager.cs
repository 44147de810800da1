/*
 * Keeps every known user in a static dictionary keyed by user ID, which RoomView reads directly
 * when it rebuilds its seats. The constructor replaces that dictionary, so creating a new manager
 * discards every user held before. Updates replace whole entries, removals go by the ID inside the
 * item, and status changes are passed to the item, which applies them only while it is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserManager
{
    /// <summary>
    /// 所有用户列表
    /// </summary>
    public static Dictionary<UInt32, UserItem> m_AllUserItem;

    public UserManager()
    {
        // A static field assigned per instance: the dictionary of the most recently constructed
        // manager is the one all code sees.
        m_AllUserItem = new Dictionary<UInt32, UserItem>();
    }

    /// <summary>
    /// 获取在线数
    /// </summary>
    public UInt16 GetOnLineCount()
    {
        // The count is cast to UInt16 before it is returned.
        return (UInt16)(m_AllUserItem.Count);
    }

    /// <summary>
    /// 搜索用户
    /// </summary>
    /// <param name="dwUserID">玩家id.</param>
    public UserItem SearchUserByUserID(UInt32 dwUserID)
    {
        if (m_AllUserItem.ContainsKey(dwUserID))
        {
            return m_AllUserItem[dwUserID];
        }
        Debug.Log("SearchUserByUserID >>> : 搜索玩家不存在.......");
        return null;
    }

    /// <summary>
    /// 激活用户
    /// </summary>
    /// <param name="userdata">用户数据.</param>
    public UserItem ActiveUserItem(GlobalDef.TagUserData userdata)
    {
        return null;
    }

    /// <summary>
    /// 删除用户
    /// </summary>
    /// <param name="item">玩家.</param>
    public void MoveUserItem(UserItem item)
    {
        // Matches by the user ID inside the item, not by reference, so any item carrying the same
        // ID removes the stored one.
        if (m_AllUserItem.ContainsKey(item.m_UserData.dwUserID))
        {
            m_AllUserItem.Remove(item.m_UserData.dwUserID);
        }
        else
        {
            Debug.Log("MoveUserItem >>> : 玩家不存在......");
        }
    }

    /// <summary>
    /// 更新用户
    /// </summary>
    /// <param name="userdata">用户数据.</param>
    public void UpdateUserItem(GlobalDef.TagUserData userdata)
    {
        // A fresh active item replaces any existing entry. References to the old item held
        // elsewhere, such as in RoomView's seat array, keep the old data.
        UserItem item = new UserItem();
        item.SetActive(true);
        item.m_UserData = userdata;
        if (!m_AllUserItem.ContainsKey(userdata.dwUserID))
        {
            m_AllUserItem.Add(userdata.dwUserID, item);
        }
        else
        {
            m_AllUserItem[userdata.dwUserID] = item;
        }
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    /// <param name="userStatus">用户状态.</param>
    public void UpdateUserStatus(UserItem pUserItem, GlobalDef.tagUserStatus userStatus)
    {
        // UserItem applies the status only while it is active; items created by UpdateUserItem are
        // active.
        pUserItem.SetUserStatus(userStatus);
    }
}
