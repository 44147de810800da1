/*
 * Attaches a single integer ID, set per object, to a GameObject.
 */
using UnityEngine;
public class Room3DItemID : MonoBehaviour {
    public int m_nID;
}
