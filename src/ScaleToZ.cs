/*
 * Sets a uniform scale from the whole-unit world z, stepping between 0.6 and 1.8 and repeating
 * every 100 units; it recomputes only when the integer |z| changes.
 */
using UnityEngine;

/// <summary>
/// 依照距离摄像机的距离调节自身缩放
/// 配置：缩放相机坐标默认为正负100个单位 远处为100为最小1为最大，近处 -100为最小 -2为最大，
/// 缩放设置：
/// 缩放比例：m_iMaxZLength = 100;
/// /// </summary>
public class ScaleToZ : MonoBehaviour
{
    Transform m_trBody;

    Vector3 m_V3OriScale;

    int m_iLastPosZ = 0;
    int m_iOriPosz = 0;
    int m_iPosZ = 0;
    int m_iPosZq = 0;
    float m_fNewScale = 0;
    float m_fScaleItem = 0;

    int m_iMaxZLength = 100; //以多少为单位产生一次循环缩放

    float m_fMinScale = 0.6f;     //z轴变化到最小
    float m_fMaxScale = 1.8f;     //z轴变化到最大

    bool m_bStart = true;
    void Awake()
    {
        // (1/100) × (1.8 − 0.6) = 0.012 scale per unit of z.
        m_fScaleItem = (1f / m_iMaxZLength) * (m_fMaxScale - m_fMinScale);
    }

    void FixedUpdate()
    {
        if (!m_bStart)
        {
            return;
        }
        m_iOriPosz = (int)transform.position.z;
        m_iPosZ = (int)Mathf.Abs(m_iOriPosz);
        // Since the last value starts at 0, an object within one unit of z = 0 keeps its prefab
        // scale until it moves.
        if (m_iPosZ != m_iLastPosZ)
        {
            m_iLastPosZ = m_iPosZ;
            if (m_iOriPosz > 0)                               //远处缩小，近处放大
            {
                // Positive z counts down: z = 30 gives 70 and scale 0.6 + 70×0.012 = 1.44, and z =
                // 100 gives 1.8.
                m_iPosZq = m_iMaxZLength - (m_iPosZ % m_iMaxZLength);
            }
            else
            {
                // Zero and negative z count up: z = −30 gives 0.96, and z = −100 wraps to 0.6.
                m_iPosZq = m_iPosZ % m_iMaxZLength;
            }
            m_fNewScale = m_fMinScale + m_iPosZq * m_fScaleItem;

            transform.localScale = m_fNewScale * Vector3.one;

        }
    }

    public void Start()
    {
        m_bStart = true;
    }

    public void Stop()
    {
        m_bStart = false;
    }
}
