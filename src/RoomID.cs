/*
 * Unity component that stores an integer room identifier in m_iID.
 */
using UnityEngine;

public class RoomID : MonoBehaviour
{
    public int m_iID
    {
        get;
        set;
    }
}
