/*
 * Drives a UI bullet within a 1280 × 738 local area. Update moves it each frame: type 0 flies
 * straight along its up axis and bounces off the edges, while type 1, set by SetTarget, steers
 * toward a target. A homing bullet ends when it reaches the target, turns away from it by more
 * than 20 degrees, or leaves the area. FixedUpdate cycles the sprites. Ending through SelfDestroy
 * or a trigger hit spawns one pooled net through CreateNet before the object is destroyed, and
 * OnDestroy reports the removal to GameLogic.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBullet : MonoBehaviour
{
	[HideInInspector]
    public int m_iBulletID = 0;
    [HideInInspector]
    public int m_iBulletType;
    private bool m_bNetShow = false;
    private RectTransform m_rtransform;
    public Sprite[] m_spBullets;
    private Image m_imgBullet1;
    private Image m_imgBullet2;

    private GameObject m_goImg1;
    private int m_iBullet3TexSize = 0;
    private int m_iBullet3TexID = 0;
    private Transform m_trTargetFish;
	/// <summary>主动移动算法</summary>
    private Vector3 m_v3PosSaved;
    private Vector3 m_v3CurPos;
    private Vector3 m_v3Euler;
    
    private float m_fNowTime;

    //子弹移动速度
    private float m_fSpeed = 900;
    //超时自动销毁时间
    private float m_fAutoKillTime = 60 * 3;
    private float m_fChangeCD = 0.1f;
    private float m_fLastChangeTime = -1;
  
    /// <summary>网络数据 net对应角度 </summary>
    public KEYS.BulletAndNetID m_nNetID;
    [HideInInspector]
    public int m_iChairId = -1;

    void Awake()
	{
		// A bullet still alive after m_fAutoKillTime (180 s) is destroyed here, and this path
		// spawns no net.
		Destroy(gameObject, m_fAutoKillTime);
        m_rtransform = transform.GetComponent<RectTransform>();
        m_iBullet3TexSize = m_spBullets.Length;
        Transform imgChild = transform.FindChild("Image");
        if (imgChild)
        {
            m_imgBullet1 = imgChild.GetComponent<Image>();
            m_goImg1 = imgChild.gameObject;
        }
        Transform img2Child = transform.FindChild("Image2");
        if (img2Child)
        {
            m_imgBullet2 = img2Child.GetComponent<Image>();
        }
    }

    void Update()
    {
        if (m_iBulletType == 1)
        {
            //寻找目标游动
            if (m_trTargetFish != null)
            {
                Move(m_trTargetFish, Time.deltaTime);
            }
            else
            {
                m_iBulletType = 0;
                Move(Time.deltaTime,false);
            }
        }
        else
        {
			//沿任意垂直方向游动，碰壁反弹180度
            Move(Time.deltaTime,false);
        }
    }

    void FixedUpdate()
    {
        m_fNowTime = Time.time;
        // Every m_fChangeCD seconds the index advances once per image. With 4 sprites, Image shows
        // 0 and Image2 shows 1, then 2 and 3, then the index wraps to 0.
        if (m_iBullet3TexSize > 0 && m_fNowTime - m_fLastChangeTime > m_fChangeCD)
        {
            if (m_iBullet3TexID >= m_iBullet3TexSize)
            {
                m_iBullet3TexID = 0;
            }
            m_fLastChangeTime = m_fNowTime;
            if (m_imgBullet1)
            {
                m_imgBullet1.sprite = m_spBullets[m_iBullet3TexID++];
            }
            if (m_imgBullet2)
            {
                m_imgBullet2.sprite = m_spBullets[m_iBullet3TexID++ % m_iBullet3TexSize];
            }
        }
    }

    public void SetRotate(bool bRotate)
    {
        if (bRotate && m_goImg1)
        {
            SelfRotate self = Util.AddAnyComponent<SelfRotate>(m_goImg1);
            self.m_RotateDir = SelfRotate.EmRotateDir.Forward;
            self.m_fRotateSpeed = 1000;
        }
    }
    public void SetTarget(Transform trTarget)
    {
        m_iBulletType = 1;
        m_trTargetFish = trTarget;
    }
    public void Move(Transform trTarget, float time)
    {
        m_v3PosSaved = m_rtransform.localPosition;
        Vector3 v3LineMove = m_fSpeed * time * m_rtransform.up;
        float speedTmp = v3LineMove.magnitude;
        // If this frame's step is more than 10 times the remaining world distance, the bullet
        // snaps onto the target and ends.
        float disTmp = Vector3.Distance(m_rtransform.position, trTarget.position);
        if (speedTmp > disTmp * 10)
        {
            m_rtransform.position = trTarget.position;
            SelfDestroy();
            return;
        }
        else
        {
            m_rtransform.localPosition += v3LineMove;
            Vector3 v3Dis = trTarget.position - m_rtransform.position;

            //注意参数必须为世界方向向量
            float fAngle = Vector3.Angle(m_rtransform.up, v3Dis);
            // Vector3.Angle is unsigned, so the sign of the cross product's z picks the turn
            // direction that rotates the bullet toward the target.
            if (fAngle > 20)
            {
                SelfDestroy();
                return;
            }
            //叉乘
            Vector3 v3Cross = Vector3.Cross(m_rtransform.up, v3Dis);
            
            float fRetateDir = v3Cross.z > 0 ? 1 : -1;
            fAngle *= fRetateDir;
            
            // These bounds are checked against the position saved at the end of the previous call.
            if (m_v3CurPos.y > 738 ||m_v3CurPos.y <0)
            {
                SelfDestroy();
                return;
            }
            if (m_v3CurPos.x < 0 || m_v3CurPos.x > 1280)
            {
                SelfDestroy();
                return;
            }
            m_rtransform.Rotate(0, 0, fAngle);
            m_v3CurPos = m_rtransform.localPosition;
        }


    }
    public void Move( float time,bool autoDesroy)
    {
        m_v3PosSaved = m_rtransform.localPosition;
        (m_rtransform.localPosition) +=( m_fSpeed * time * m_rtransform.up);
        m_v3CurPos = m_rtransform.localPosition;
        // Hitting the top or bottom restores the previous position and sets z to 180 − z, which
        // flips the vertical direction (30 becomes 150). Hitting a side negates z, which flips the
        // horizontal direction.
        if (m_v3CurPos.y > 738 || m_v3CurPos.y < 0)
        {
            m_rtransform.localPosition = m_v3PosSaved;
            m_v3Euler = m_rtransform.localEulerAngles;
            m_v3Euler.z=180-m_v3Euler.z;
            m_rtransform.localEulerAngles = m_v3Euler;
            if (autoDesroy)
            {
                SelfDestroy();
                return;
            }
        }
        if (m_v3CurPos.x < 0 || m_v3CurPos.x > 1280)
        {
            m_rtransform.localPosition = m_v3PosSaved;
            m_v3Euler = m_rtransform.localEulerAngles;
            m_v3Euler.z = m_v3Euler.z*-1;
            m_rtransform.localEulerAngles = m_v3Euler;
            if (autoDesroy)
            {
                SelfDestroy();
                return;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        //追踪型子弹不会被碰撞，这里这样写是为了之后扩展
        if (m_iBulletType == 1)
        {
            return;
        }
        if (other.CompareTag("FishClone") && !m_bNetShow)
        { 
            CreateNet((int)m_nNetID);
            Destroy(gameObject);
        }
    }

    public void SelfDestroy()
    {
        // m_bNetShow makes sure only one net is spawned, even if a trigger and SelfDestroy both
        // fire.
        if (!m_bNetShow)
        {
            CreateNet((int)m_nNetID);
            Destroy(gameObject);
        }
    }
    void CreateNet(int nNetID)
    {
        if (!m_bNetShow)
        {
            m_bNetShow = true;
            Vector3 v3 = transform.position;
            // The net is placed at the bullet's world position, with z zeroed and unit scale.
            v3.z = 0;
            string sNetName = "Net" + nNetID;
            GameObject goNet = GameObjPoolCtr.instance.GetBulletNet(sNetName);
            goNet.transform.position = v3;
            goNet.transform.localScale = Vector3.one;
            goNet.SetActive(true);
        }
    }

    public void SpeedUp(float time)
    {
        // Replays the elapsed time as whole 0.065 s straight steps and drops the remainder; for
        // example, 0.2 s gives 3 steps, or 0.195 s of travel.
        int timeCount = (int)(time / 0.065f);
        for (int i = 0; i < timeCount; ++i)
        {
            Move(0.065f,false);
        }
    }

    private void OnDestroy()
    {
        // Only bullets belonging to the local player's chair lower the shared bullet count. Every
        // bullet passes its ID to GameLogic.OperateDtyBulletsRemove.
        if (m_iChairId == GameLogic.s_iSelfChairID)
        {
            GameLogic.s_iCurBulletCount--;
        }
        GameLogic.OperateDtyBulletsRemove(m_iBulletID);
    }

    public void SetNetID(int nNetID)
    {      
        if ((int)m_nNetID != nNetID)
        {
            m_nNetID = (KEYS.BulletAndNetID)nNetID;
        }
    }
}
