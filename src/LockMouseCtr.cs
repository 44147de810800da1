/*
 * Shows a marker over a target transform and moves it along with the target. OpenFollow sets the
 * target, and on the first call it places the marker, shows it and repeats UpdatePos every 0.02
 * seconds. UpdatePos copies the target's position but keeps the marker's own z, and calls
 * StopFollow once the target is gone or no longer sits under
 * GameLogic.instance.m_trFatherFishClone.
 */
using UnityEngine;

public class LockMouseCtr : MonoBehaviour {

    public static LockMouseCtr instance;

    private const string TAG = "LockMouseCtr-> ";

    public Transform m_trLockMouse;

    private bool m_bShowed;

    private float m_fZPos;

    private Transform m_trTarget;

    private void Awake()
    {

        instance = this;
        // The z value is captured once so the marker always stays on its original depth.
        m_fZPos = m_trLockMouse.position.z;
        m_trLockMouse.gameObject.SetActive(false);
	}

    public void OpenFollow(Transform trTarget)
    {
        m_trTarget = trTarget;
        // Later calls only swap the target, which prevents starting the repeating invoke more than
        // once.
        if (!m_bShowed)
        {
            m_bShowed = true;
            UpdatePos();
            m_trLockMouse.gameObject.SetActive(true);
            InvokeRepeating("UpdatePos", 0f, 0.02f);
        }
        
        
    }

    public void StopFollow()
    {
        m_bShowed = false;
        m_trLockMouse.gameObject.SetActive(false);
        CancelInvoke("UpdatePos");
    }


    private void UpdatePos()
    {
        if (m_trTarget && m_trTarget.parent == GameLogic.instance.m_trFatherFishClone)
        {
            Vector3 v3 = m_trTarget.position;
            v3.z = m_fZPos;
            m_trLockMouse.position = v3;
        }
        else
        {
            StopFollow();
        }
        
    }
}
