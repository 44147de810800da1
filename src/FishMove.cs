/*
 * Moves a fish object along a named list of path points taken from AssetsLoadCtr.s_dtyPaths.
 * PlayMove loads the path, layer data and offset, and folds network delay into either a start
 * delay or a later start index. FixedUpdate then advances the point index in steps every
 * m_iPointDoMove fixed ticks. Update interpolates position and rotation between the last two
 * chosen points by elapsed time. GetPoint turns each stored point into a scene position, and start
 * and end are reported through the callbacks given to SetCallBack. OnDisable calls Clear, which
 * resets all state, callbacks included.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class FishMove : MonoBehaviour
{
    // 鱼路线偏移值
    private Vector3 m_v3PathOffset = Vector3.zero;
    // 当前点索引
    private int m_iCurIndex = 0;
    // 点数量
    private int m_iPointsLength = 0;
    // 鱼路线数据：原始（路线全长度不能快进）
    private List<PathPointItem> m_liOriPoints;
    // 默认游动速率值
    private int m_iDefultSpeedRate = 1;
    // 游动速率值
    private int m_iSpeedRate = 1;
    /// <summary>
    /// Tick counter that cycles from 0 to m_iPointDoMove - 1. It starts at -1 so the first moving
    /// FixedUpdate increments it to 0 and steps at once.
    /// </summary>
    private int m_iMove = -1;
    // 移动到下个点的步频。
    private int m_iPointDoMove = 2;
    //老的动画播放方式
    private Animation m_aniOld;
    //新的动画播放方式
    private Animator m_aniNew;

    // 鱼路线开始动画
    private bool m_bMoveStart = false;

    /// <summary>
    /// The delay is measured with Time.realtimeSinceStartup, so Time.timeScale does not stretch or
    /// shrink it.
    /// </summary>
    private float m_fDelayTime = 0f;
    private bool m_bMoveDelay = false;
    private float m_fDelayStartTime;

    private bool m_bFishShowed;

    // 目标对象身体
    private GameObject m_goFishBody = null; 

    // 鱼TRS
    private Vector3 m_v3CurPos;

    //当前鱼运动到点的时间
    private float m_fMoveTime;
    //当前鱼转身tween
    private Tween m_twCurRotate = null;
    //当前鱼运动tween
    private Tween m_twCurMove = null;
    //当前点
    private Vector3 m_v3CurPoint = Vector3.zero;
    //下一个点
    private Vector3 m_v3NextPoint = Vector3.one;

    /// <summary>
    /// Invoked at the end of MoveStart, after the fish has been placed and turned.
    /// </summary>
    private System.Action AcStartMoveCallBack;

    /// <summary>
    /// Invoked from MoveDone, including when PlayMove fails or finds the path already finished.
    /// </summary>
    private System.Action AcMoveDoneCallBack;

    /// <summary>
    /// Scratch values that are overwritten on every call and carry nothing between calls.
    /// </summary>
    private Vector3 m_v3NewPoint;

    private Vector3 m_v3LookForward;

    private Quaternion m_quaLookAt;

    //冰冻期间保持不动直到冰冻结束再继续原来状态
    private bool m_bFrozen;

    /// <summary>
    /// Copied in PlayMove; it supplies fStartZ, v3CameraPos, fScaleRateK and fScaleRateB to
    /// GetPoint. Clear replaces it with a default struct.
    /// </summary>
    private FishLayerCtr.StFishLayer m_FishLayer;

    /// <summary>
    /// Time.time when the current segment began. A value of 0 means no segment has started, so
    /// Update does nothing yet.
    /// </summary>
    private float m_fPointStartTime;

    //龙的静态朝向，不会摆动。
    private bool m_bLockRotation = false;

    private float m_fDeltaPassTime;

    private Vector3 m_v3NextUpdatePoint;

    private uint m_nFishID;
    private uint m_nFishType;
    private Quaternion m_quaCurRotation;
    private Quaternion m_quaNextRotation;

    //绑定到鱼层级的时候，保持的Z轴像素层级。
    private Vector3 m_v3ZPix = Vector3.zero;
    /// <summary>
    /// Stays true until the first step either finds movement or sets a facing for a still start.
    /// </summary>
    private bool m_bLostDir = true;

    private void Awake ()
    {
        if(m_goFishBody == null)
        {
            // The prefab must have a child named FishBody. If it does not, .gameObject is read on
            // a null result and throws.
            m_goFishBody = this.transform.FindChild("FishBody").gameObject;
            m_aniOld = m_goFishBody.GetComponent<Animation>();
            m_aniNew = m_goFishBody.GetComponent<Animator>();
        }

        m_iSpeedRate = m_iDefultSpeedRate;

        m_fMoveTime = Time.fixedDeltaTime * m_iPointDoMove * 1.02f;
    }

    private void OnDisable()
    {
        // Clear also drops the callbacks, so after re-enabling, SetCallBack and PlayMove are both
        // needed again.
        Clear();
    }

    private void Update()
    {
        if(m_bMoveStart)
        {
            if(m_fPointStartTime > 0f)
            {
                // Fraction of the segment done. With m_iPointDoMove 2 a segment spans 0.13 s, so
                // 0.0325 s in gives 0.25. The span does not change with m_iSpeedRate.
                m_fDeltaPassTime = (Time.time - m_fPointStartTime) / (0.065f * m_iPointDoMove);
                m_fDeltaPassTime = Mathf.Clamp01(m_fDeltaPassTime);
                m_v3NextUpdatePoint = m_fDeltaPassTime * (m_v3NextPoint - m_v3CurPoint) + m_v3CurPoint;
                if(transform.position != m_v3NextUpdatePoint)
                {
                    if (false == m_bLockRotation)
                    {
                        //设置旋转朝向
                        transform.rotation = Quaternion.Slerp(m_quaCurRotation, m_quaNextRotation,
                                                                  m_fDeltaPassTime);
                    } 
                    //设置位置
                    transform.position = m_v3NextUpdatePoint;
                }
            }
        }
    }

    /// <summary>
    /// Steps along the path while moving and not frozen. Otherwise it counts down the start delay.
    /// Freezing stops stepping only; Update still finishes the current segment.
    /// </summary>
    private void FixedUpdate()
    {
        if(!m_bFrozen && m_bMoveStart)
        {
            m_v3CurPos = transform.position;
            
            // GetNextIndex clamps to the last index, so the path always ends exactly on the last
            // point before MoveDone fires.
            if(m_iCurIndex >= m_iPointsLength - 1)
            {
                m_bMoveStart = false;
                MoveDone();
                return;
            }
            m_iMove = (++m_iMove) % m_iPointDoMove;
            if(m_iMove == 0)
            {
                // The current rotation becomes the slerp start, so turning continues smoothly from
                // wherever the last segment stopped.
                m_quaCurRotation = transform.rotation;
                m_v3CurPoint = GetPoint(m_iCurIndex);
                m_iCurIndex = GetNextIndex(m_iCurIndex);
                m_v3NextPoint = GetPoint(m_iCurIndex);
                // Compared with the actual position, not the previous point. If they are equal, no
                // new segment or start time is set.
                if (m_v3NextPoint != m_v3CurPos)
                {
                    m_fPointStartTime = Time.time;
                    if (false == m_bLockRotation)
                    {
                        m_quaNextRotation = GetLookAtRotation(m_v3CurPos, m_v3NextPoint);
                    }
                    m_bLostDir = false;
                }
                else if (m_bLostDir && m_bLockRotation == false) {
                    m_bLostDir = false;
                    Vector3 preSamplePoint = GetPoint(GetPathLastPointID(m_iCurIndex));
                    if (preSamplePoint != m_v3NextPoint) {
                        transform.eulerAngles = GetLookAtEuler(preSamplePoint, m_v3NextPoint);
                    }
                }

            }
            return;
        }
        if(m_bMoveDelay)
        {

            if(Time.realtimeSinceStartup - m_fDelayStartTime >= m_fDelayTime)
            {
                MoveStart();
            }
            return;
        }
    }

    private int GetNextIndex(int iCurIndex)
    {
        // Example: index 10, step 2 and rate 1 give 12. With the rate 8 set by ChangeScene the
        // result is 26. Either way it is capped at the last index.
        int iNextIndex = iCurIndex + m_iPointDoMove * m_iSpeedRate;
        if(iNextIndex > m_iPointsLength - 1)
        {
            iNextIndex = m_iPointsLength - 1;
        }
        return iNextIndex;
    }

    private Vector3 GetPointZPix(float fZPos) {
        // Only z is set, so adding the result shifts a point in depth by the layer's fStartZ.
        m_v3ZPix.z = m_FishLayer.fStartZ;
        return m_v3ZPix;
    }

    Vector3 m_v3TempNew;
    /// <summary>
    /// Adds the path offset and layer depth, then scales x and y about the layer camera position.
    /// Example: with fScaleRateK 0.1, raw z plus offset z of 2 and fScaleRateB 1, the factor is
    /// 1.2, so a point 10 units right of the camera moves to 12. Its z is not scaled.
    /// </summary>
    private Vector3 GetPoint(int index)
    {
        // An index at or past the end gives Vector3.zero. A negative index makes the list throw,
        // which is logged and also gives zero.
        if(index < m_iPointsLength)
        {
            try
            {
                m_v3NewPoint = m_liOriPoints[index].v3Point + m_v3PathOffset + GetPointZPix(0f);

                //以摄像机位置为远点倍数增大
                m_v3TempNew = m_FishLayer.v3CameraPos + 
                    (m_v3NewPoint - m_FishLayer.v3CameraPos) * (m_FishLayer.fScaleRateK * (m_v3NewPoint.z - m_FishLayer.fStartZ) + m_FishLayer.fScaleRateB);
               
                m_v3NewPoint.x = m_v3TempNew.x;
                m_v3NewPoint.y = m_v3TempNew.y;

                if(Constant.s_bReverseView)
                {
                    // Mirrors the point: x becomes 128 - x (10 gives 118), and y becomes 73.8 - y.
                    m_v3NewPoint.x = -m_v3NewPoint.x + 128f;
                    m_v3NewPoint.y = -m_v3NewPoint.y + 73.8f;
                }
                return m_v3NewPoint;
            }
            catch(ArgumentOutOfRangeException)
            {
                Debug.LogError("Fish:" + this.m_nFishID + "_index:" + index + ",m_iPointsLength:" + m_iPointsLength + ",reallength:" + this.m_liOriPoints.Count);
                return Vector3.zero;
            }
        }
        return Vector3.zero;
    }
    //返回原始数据无角度变化的，用于贴地的鱼模型
    private Vector3 GetOriPoint(int index) {
        if (index < m_iPointsLength)
        {
            try
            {
                // Same as GetPoint but with no layer depth or scaling, and z forced to 0.
                m_v3NewPoint = m_liOriPoints[index].v3Point + m_v3PathOffset;
                m_v3NewPoint.z = 0f;

                if (Constant.s_bReverseView)
                {
                    m_v3NewPoint.x = -m_v3NewPoint.x + 128f;
                    m_v3NewPoint.y = -m_v3NewPoint.y + 73.8f;
                }
                return m_v3NewPoint;
            }
            catch (ArgumentOutOfRangeException)
            {
                Debug.LogError("Fish:" + this.m_nFishID + "_index:" + index + ",m_iPointsLength:" + m_iPointsLength + ",reallength:" + this.m_liOriPoints.Count);
                return Vector3.zero;
            }
        }
        return Vector3.zero;
    }
    //获取计算角度实际运行的路径坐标点
    private int GetPathLastPointID(int index) {
        // The index must not be negative. An index past the end returns 0.
        if (index < m_iPointsLength)
        {
            return m_liOriPoints[index].iLastPointID;
        }
        return 0;
    }

    private void MoveStart()
    {
        m_bMoveDelay = false;
        m_bMoveStart = true;
        m_bLostDir = true;
        // The callers keep m_iCurIndex below length - 2, so m_iCurIndex + 1 is a valid point for
        // the facing check.
        Vector3 v3Start = GetPoint(m_iCurIndex);

        transform.position = v3Start;

        if(m_bLockRotation) {
            transform.eulerAngles = Vector3.zero;
        } else {
            Vector3 v3Next = GetPoint(m_iCurIndex + 1);
            // Equal points would give a zero look direction, so the facing is left unchanged in
            // that case.
            if(v3Start != v3Next) {
                transform.eulerAngles = GetLookAtEuler(v3Start, v3Next);
            }
        }

        if(AcStartMoveCallBack != null)
        {
            AcStartMoveCallBack();
        }
    }

    private void MoveDone()
    {
        // Only clears the flags. The index and path stay as they are until Clear or the next
        // PlayMove.
        m_bMoveDelay = false;

        m_bMoveStart = false;
        if(AcMoveDoneCallBack != null)
        {
            AcMoveDoneCallBack();
        }
    }

    private Vector3 GetLookAtEuler(Vector3 v3Ori, Vector3 v3Tar)
    {
        m_v3LookForward = v3Tar - v3Ori;
        // Unity's LookRotation with the default up vector. The callers check that the two points
        // differ before calling.
        m_quaLookAt = Quaternion.LookRotation(m_v3LookForward);
        return m_quaLookAt.eulerAngles;
    }
    private Quaternion GetLookAtRotation(Vector3 v3Ori, Vector3 v3Tar)
    {
        m_v3LookForward = v3Tar - v3Ori;
        return Quaternion.LookRotation(m_v3LookForward);
    }
    //向外公开的设置回调的方式

    public void SetCallBack(System.Action AcStartMoveCallBack, System.Action AcMoveDoneCallBack)
    {
        // When there is no start delay, MoveStart runs inside PlayMove. So this must be called
        // before PlayMove for the start callback to be seen.
        this.AcStartMoveCallBack = AcStartMoveCallBack;
        this.AcMoveDoneCallBack = AcMoveDoneCallBack;
    }

    public void PlayMove(Fish fish, int iFishLayer, string sPathName, float fMsgDelay, FishLayerCtr.StFishLayer FishLayer)
    {
        m_nFishID = fish.Id;
        m_nFishType = fish.Type;
        m_FishLayer = FishLayer;

        // Type 20 gets a fixed facing: zero euler angles at start and no slerp.
        if(m_nFishType == 20)
            m_bLockRotation = true;
        else
            m_bLockRotation = false;

        m_iSpeedRate = m_iDefultSpeedRate;

        if(!AssetsLoadCtr.s_dtyPaths.ContainsKey(sPathName))
        {
            Debug.LogError("Error Path Not Found!!! PathName:" + sPathName);
            // An unknown path ends the move at once, and the done callback fires.
            MoveDone();
            return;
        }

        m_liOriPoints = AssetsLoadCtr.s_dtyPaths[sPathName];
        m_iPointsLength = m_liOriPoints.Count;

        //时间矫正
        fish.Elapsed += fMsgDelay;
        // Moves the message delay out of the remaining start delay. Example: PathDelay 1.0 with
        // Elapsed 0.5 gives PathDelay 0.5 and Elapsed 0. PathDelay 0.4 with Elapsed 1.0 gives
        // Elapsed 0.6 and PathDelay 0. The Fish object itself is changed.
        if(fish.PathDelay >= fish.Elapsed)
        {
            fish.PathDelay -= fish.Elapsed;
            fish.Elapsed = 0f;
        }
        else
        {
            fish.Elapsed -= fish.PathDelay;
            fish.PathDelay = 0f;
        }

        m_fDelayTime = fish.PathDelay;
        // Elapsed time becomes a point index at 0.065 per point, truncated: 0.6 / 0.065 = 9.23
        // gives 9.
        m_iCurIndex = (int)(fish.Elapsed / 0.065f);

        //已经游到路线末尾，直接结束
        if(m_iCurIndex >= m_iPointsLength - 2)
        {
            MoveDone();
            return;
        }

        //统一转换成向量
        m_v3PathOffset.x = fish.PathOffset.x * 0.1f;
        m_v3PathOffset.y = -fish.PathOffset.y * 0.1f;
        m_v3PathOffset.z = fish.PathOffset.z * 0.1f;

        //初始位置设置
        if(m_fDelayTime > 0f)
        {
            m_fDelayStartTime = Time.realtimeSinceStartup;
            m_bMoveDelay = true;
        }
        else
        {
            MoveStart();
        }
    }

    private float GetLayerZPos(int iLayer)
    {
        return 0;
    }

    public void StopMove()
    {
        // Stops both the delay and the stepping without firing the done callback.
        m_bMoveDelay = false;
        m_bMoveStart = false;

        KillTween();
    }

    private void KillTween()
    {
        if(m_twCurRotate != null)
        {
            // Kill(false) stops the tween without jumping it to its end state.
            m_twCurRotate.Kill(false);
            m_twCurRotate = null;
        }
        if(m_twCurMove != null)
        {
            m_twCurMove.Kill(false);
            m_twCurMove = null;
        }
    }

    public void ChangeScene()
    {
        //非正常情况下改变场景的处理
        m_iSpeedRate = 8;
        ClearAcCallBack();
        if(m_bMoveDelay)
        {
            m_bMoveDelay = false;
            MoveDone();
        }
    }

    private void OnDestroy()
    {
        KillTween();
        ClearAcCallBack();
    }

    private void ClearAcCallBack()
    {
        AcStartMoveCallBack = null;
        AcMoveDoneCallBack = null;
    }

    private void SetFishSwimSpeed(float speed)
    {
        if(m_aniOld)
        {
            // Only the legacy Animation's Swim state is changed; the Animator is left alone.
            m_aniOld["Swim"].speed = speed;
        }
    }

    /// <summary>
    /// Fast-forwards by fTime seconds. Example: delay 3 started at 100, now 101. An fTime of 1
    /// leaves a delay of 2. An fTime of 5 starts the move with 3 s left over, which skips 46
    /// points.
    /// </summary>
    public void SpeedUp(float fTime)
    {
        if(m_bMoveDelay)
        {
            //快播放结束了
            float fNowTime = Time.realtimeSinceStartup + fTime;
            float fStartPlayTime = m_fDelayStartTime + m_fDelayTime;
            if(fNowTime <= fStartPlayTime)
            {
                m_fDelayTime -= fTime;
                return;
            }
            else
            {
                fTime = fNowTime - fStartPlayTime;
                m_fDelayTime = 0f;
                MoveStart();
            }
        }

        m_iCurIndex += (int)(fTime / 0.065f);
        // Uses the same cut-off as PlayMove: fewer than two points left ends the move.
        if(m_iCurIndex >= m_iPointsLength - 2)
        {
            MoveDone();
        }
    }

    public void SubsOpenfishfrozen(float fLastTime)
    {
        // Only sets the flag that FixedUpdate checks. The argument does not affect it.
        m_bFrozen = true;
    }

    public void SubsClosefishfrozen()
    {
        m_bFrozen = false;
        //恢复动画
        OneFish fish = gameObject.GetComponent<OneFish>();
        if (fish)
        {
            fish.PlayAni(OneFish.EmAniType.Swim, false);
        }
        
    }

    /// <summary>
    /// Returns every movement field to its initial value, so the next PlayMove starts from scratch.
    /// Tweens are not killed here.
    /// </summary>
    private void Clear()
    {
        //这关乎游戏客户端的稳定运行

        //鱼运动
        m_iCurIndex = 0;
        m_iPointsLength = 0;

        m_liOriPoints = null;
        m_bMoveStart = false;

        m_fDelayTime = 0f;
        m_bMoveDelay = false;
        m_fDelayStartTime = 0f;

        m_v3PathOffset = Vector3.zero;

        m_iMove = -1;

        m_iSpeedRate = m_iDefultSpeedRate;

        m_bLostDir = true;

        m_bFishShowed = false;

        m_v3CurPos = Vector3.zero;
        m_v3CurPoint = Vector3.zero;
        m_v3NextPoint = Vector3.one;

        AcStartMoveCallBack = null;
        AcMoveDoneCallBack = null;
        m_bLockRotation = false;
        m_bFrozen = false;

        m_FishLayer = new FishLayerCtr.StFishLayer();

        m_fPointStartTime = 0f;
        m_nFishID = 0;
        m_v3ZPix = Vector3.zero;
    }
}
