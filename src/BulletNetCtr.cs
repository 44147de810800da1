/*
 * Runs the net that appears where a bullet lands. Enabling it reparents it under GameLogic's net
 * container, turns on its capsule collider for 0.3 s and returns it to GameObjPoolCtr 0.5 s after
 * it appeared. While it is active, Update flips both images through their sprite arrays.
 */
using System;
using UnityEngine;
using System.Collections;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Image = UnityEngine.UI.Image;

public class BulletNetCtr : MonoBehaviour {

    private CapsuleCollider m_CapsuleCollider;

    private Image m_imgNet1;
    private Image m_imgNet2;

    public Sprite[] m_spNets;
	public Sprite[] m_spAddNets;
    private int m_iNet3TextureSize;
	private int m_iNet3TextureSize2;
    private int m_iNet3TextureID;
	private int m_iNet3TextureID2;
    private float m_fNowTime = 0;
    private float m_fColliderExistTime = 0.3f;
	private float m_fReturnTime = 0.5f;
    private bool m_bReturned = true;

    void Awake(){
        m_CapsuleCollider = transform.GetComponent<CapsuleCollider>();
        m_iNet3TextureSize = m_spNets.Length;
		m_iNet3TextureSize2 = m_spAddNets.Length;
        Transform net = this.transform.FindChild("Image");
		Transform net2 = this.transform.FindChild("Image2");
        if (net) {
            m_imgNet1 = net.GetComponent<Image>();
        }
		if (net2) {
            m_imgNet2 = net2.GetComponent<Image>();
        }
		// One full pass of m_spNets spans the net's 0.5 s life; e.g. 10 sprites change every 0.05
		// s.
		m_fChangeCD = m_fReturnTime / m_spNets.Length;
    }

	void Start () {

	}

    private float m_fChangeCD = 0.05f;
    private float m_fLastChangeTime = -1;
    void Update() {
        m_fNowTime = Time.time;

        // Nothing animates unless m_spNets has at least two sprites; each index wraps on its own,
        // so the two arrays may differ in length.
        if (m_iNet3TextureSize > 1) {
            if (m_fNowTime - m_fLastChangeTime > m_fChangeCD) {
                if (m_iNet3TextureID >= m_iNet3TextureSize) {
                    m_iNet3TextureID = 0;
                }
                m_fLastChangeTime = m_fNowTime;
                if (m_imgNet1) {
                    m_imgNet1.sprite = m_spNets[m_iNet3TextureID++];
                }
				if (m_iNet3TextureID2 >= m_iNet3TextureSize2) {
                    m_iNet3TextureID2 = 0;
                }
                if (m_imgNet2) {
                    m_imgNet2.sprite = m_spAddNets[m_iNet3TextureID2++];
                }
            }
        }
    }

    void OnEnable()
    {
        ShowNet();
    }

    /// <summary>
    /// 显示浪花特效，并延迟一定时间后隐藏，同时取消碰撞组件。
    /// </summary>
    private void ShowNet(){
        this.transform.localScale = Vector3.one;
        // Passing true keeps the world position, which also recomputes local scale, so scale is
        // set to one again afterwards.
        this.transform.SetParent(GameLogic.instance.m_trFatherNet,true);
        this.transform.localScale = Vector3.one;
        m_bReturned = false;
        m_CapsuleCollider.enabled = true;
        StartCoroutine("DelayHide");
    }

    private IEnumerator DelayHide(){
        /**
         * 激活碰撞组件一段时间
         */
        yield return new WaitForSeconds(m_fColliderExistTime);
        m_CapsuleCollider.enabled = false;

        /**
         * 浪花特效存在一段时间
         */
        yield return new WaitForSeconds(m_fReturnTime - m_fColliderExistTime);
        if (!m_bReturned) {
            GameObjPoolCtr.instance.FreeBulletNet(this.gameObject);
        }
    }
}
