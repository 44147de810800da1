/*
 * Drives one pooled fish object through its life. PlayPathTween resets it and hands a path to
 * FishMove. FishMove's start callback attaches composite-fish parts, creates the UI clone and
 * shows the body, and its done callback returns the fish to the pool. Net hits arriving through
 * OnHit play a Hit clip under a cooldown and may open a dialog, while FixedUpdate periodically
 * plays a Joy clip at random intervals. Freezing, death, scene change and clearing all end in
 * FreeObj, which blocks a double release and tears down added components before GameObjPoolCtr
 * takes the object back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 生成的单条鱼物体，挂在Fish物体上
/// </summary>
public class OneFish : MonoBehaviour
{
    private const string TAG = "OneFish-> ";
    
    /// <summary>
    /// Animation on the FishBody child; every clip lookup and playback goes through it, and Init
    /// reads m_bHasJoy and m_bHasHit from it once.
    /// </summary>
    private Animation m_aniOld;         //m_aniOld动画组件
    [HideInInspector]
    public int m_iFishType = -1;                 //鱼类型
    private BoxCollider m_colliderFish;
    /// <summary>
    /// Captured once in Init before the collider is disabled, then passed to CloneFishCtr each time
    /// the fish starts moving.
    /// </summary>
    private Vector3 m_v3ColliderSize = Vector3.zero;//碰撞盒大小
    private float m_fLastPlayHitTime = -1;      //播放受击的最后时间
    /// <summary>
    /// Minimum gap in seconds between Hit clips; CheckPlayJoy also holds back Joy for this long
    /// after a hit.
    /// </summary>
    private float m_fPlayHitCD = 3f;              //播放受击CD时间
    private float m_fPlayJoyCDMin = 20f;
    private float m_fPlayJoyCDMax = 40f;
    /// <summary>
    /// ResetPlayJoyCD redraws this between the min and max above, so the starting 10 is replaced as
    /// soon as PlayPathTween runs.
    /// </summary>
    private float m_fPlayJoyCD = 10f;             //播放Joy动作CD时间
    private float m_fLastPlayJoyTime = -1;      //上一次播放JOY的时间

    /// <summary>
    /// Compared with Constant.s_fShowDialogCD so dialogs on one fish are spaced out.
    /// </summary>
    private float m_fLastShowDialogTime = -1f;
    /// <summary>
    /// Turned off for types below Constant.s_iFishDialogMinType and whenever the fish leaves play,
    /// so hits stop opening dialogs.
    /// </summary>
    private bool m_bCanShowDialog = true;

    private Fish m_fishData;              //鱼数据
    private int m_iFishID;                 //鱼ID
    private GameObject m_goFishBody;      //完整鱼身体
    private bool m_bHasHit;
    private bool m_bHitState;
    private bool m_bHasJoy;
    private bool m_bDialogShowed;
    /// <summary>
    /// Set by OpenFishFrozen and cleared by the invoked CloseFishFrozen; while set, hit and Joy
    /// clips are suppressed.
    /// </summary>
    private bool m_bFrozen;
    /// <summary>
    /// Set by FishDied and cleared by PlayPathTween; in between it blocks Joy, hit reactions and
    /// dialogs.
    /// </summary>
    private bool m_bFishDied;

    private int m_nCheckCount = 1;
    private int m_nCheckPerCount = 15;

    private FishMove m_FishMove;
    private FishDialogCtr m_FishDialogCtr;
    private CloneFishCtr m_CloneFishCtr;         //鱼在UI上面的显示
    private FishAddObjCtr m_FishAddObjCtr;     //附加物体
    private AddFishCtr m_AddFishCtr;
    private FishLayerCtr.StFishLayer m_FishLayer;
    
    /// <summary>
    /// Lets FreeFish return the object to the pool only once, even when several paths release it;
    /// PlayPathTween clears it on reuse.
    /// </summary>
    private bool m_bInPool;
    /// <summary>
    /// Makes Init idempotent, since it runs from both Awake and PlayPathTween.
    /// </summary>
    private bool m_bInit;
    #region 生命周期

    void Awake()
    {
        Init();
    }

    void FixedUpdate()
    {
        // The value before the increment runs 1 to 15: 1 through 14 fail, 15 passes, and the reset
        // to 1 repeats the cycle, so Joy is checked on every 15th fixed step.
        if (m_nCheckCount++ % m_nCheckPerCount == 0)
        {
            m_nCheckCount = 1;
            CheckPlayJoy();
        }
    }
    
    
    #endregion

    #region 内部方法

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        if (m_bInit)
        {
            
        }
        else
        {
            m_bInit = true;
            // Requires a child named FishBody that carries an Animation component; without them
            // the lookups below throw.
            m_goFishBody = transform.FindChild("FishBody").gameObject;
            m_aniOld = m_goFishBody.GetComponent<Animation>();

            // The Animation indexer yields null for a missing clip, so these flags record once
            // whether this model has Joy and Hit.
            m_bHasJoy = m_aniOld["Joy"] != null;
            m_bHasHit = m_aniOld["Hit"] != null;
            m_colliderFish = GetComponent<BoxCollider>();
            m_v3ColliderSize = m_colliderFish.size;
            m_colliderFish.enabled = false;
            // The body stays hidden until FishMove reports that movement has started.
            ShowFishBody(false);
        }
    }

    #endregion

    #region 外部方法
    /// <summary>
    /// 播放路径动画
    /// </summary>
    /// <param name="sPathName">动画名称</param>
    /// <param name="fMsgDelay">这条游动的延迟时间</param>
    public void PlayPathTween(Fish fish, int iFishLayer, string sPathName, float fMsgDelay, FishLayerCtr.StFishLayer FishLayer)
    {
        // Each reuse from the pool starts here: the death and pool flags are cleared and the scale
        // is reset, which undoes the shrink left by DelayDied.
        m_bFishDied = false;
        Init();
        m_FishLayer = FishLayer;
        ShowFishBody(false);

        m_bInPool = false;
        m_fishData = fish;
        m_iFishID = (int)fish.Id;
        m_iFishType = fish.Type;
        transform.localScale = Vector3.one * FishLayer.fStartScale;
        // Dialog eligibility is decided again on every spawn from the fish type.
        if (m_fishData.Type < Constant.s_iFishDialogMinType)
        {
            m_bCanShowDialog = false;
        }
        else
        {
            m_bCanShowDialog = true;
        }

        //开始移动
        if (m_FishMove == null)
        {
            m_FishMove = Util.AddAnyComponent<FishMove>(gameObject);
        }
        m_FishMove.enabled = true;
        // The start callback clones and shows the fish; the done callback releases it to the pool.
        m_FishMove.SetCallBack(StartMoveCallBack, MoveDoneCallBack);
        m_FishMove.PlayMove(fish, iFishLayer, sPathName, fMsgDelay, FishLayer);

        // Joy timing restarts at spawn, so the first Joy comes 20 to 40 seconds after movement is
        // requested.
        m_fLastPlayJoyTime = Time.time;
        ResetPlayJoyCD();
    }

    private void StartMoveCallBack()
    {
        // Types 96 to 99 are composite fish: each gets an AddFishCtr on this object, set to its
        // type's layout with the MainType and ChildType pair.
        if (m_fishData.Type == 96) //小四连头
        {
            m_AddFishCtr = gameObject.GetComponent<AddFishCtr>();
            if (m_AddFishCtr == null)
                m_AddFishCtr = gameObject.AddComponent<AddFishCtr>();
            m_AddFishCtr.SetAddObj(AddFishCtr.EmFishType.SameFourFish, m_fishData.MainType, m_fishData.ChildType);
        }
        else if (m_fishData.Type == 99)    //一条头部带两条尾部
        {
            m_AddFishCtr = Util.AddAnyComponent<AddFishCtr>(gameObject);
            m_AddFishCtr.SetAddObj(AddFishCtr.EmFishType.OneAndTwo, m_fishData.MainType, m_fishData.ChildType);
        }
        else if (m_fishData.Type == 98)    //一条头部带三条尾部
        {
            m_AddFishCtr = gameObject.GetComponent<AddFishCtr>();
            if (m_AddFishCtr == null)
                m_AddFishCtr = gameObject.AddComponent<AddFishCtr>();
            m_AddFishCtr.SetAddObj(AddFishCtr.EmFishType.OneAndThree, m_fishData.MainType, m_fishData.ChildType);
        }
        else if (m_fishData.Type == 97)    //一条头部带四条尾部
        {
            m_AddFishCtr = gameObject.GetComponent<AddFishCtr>();
            if (m_AddFishCtr == null)
                m_AddFishCtr = gameObject.AddComponent<AddFishCtr>();
            m_AddFishCtr.SetAddObj(AddFishCtr.EmFishType.OneAndFour, m_fishData.MainType, m_fishData.ChildType);
        }
        
        //播放开始时机
        CloneFish();

        ShowFishBody(true);

        if (m_aniOld)
        {
            PlayAni(EmAniType.Swim, false);
        }
    }

    /// <summary>
    /// Reaching the end of the path releases the fish at once, without the sound, death clip or
    /// shrink that FishDied uses.
    /// </summary>
    private void MoveDoneCallBack()
    {
        //销毁克隆出来的鱼的显示
        m_bCanShowDialog = false;
        DestroyCloneGo();
        FreeObj();
    }
    /// <summary>
    /// 检查是否该播放Joy，玩法中，只设置停止eg，不用调用
    /// </summary>
    private void CheckPlayJoy()
    {
        // Models without a Joy clip never enter the timing logic.
        if (m_bHasJoy == false)
        {
            return;
        }
        if (Time.time - m_fLastPlayJoyTime < m_fPlayJoyCD) //CD中
        {
            return;
        }
        // While the fish is frozen or dead the timer keeps moving forward, so after a thaw Joy
        // waits a full gap instead of firing at once.
        if (m_bFrozen || m_bFishDied)
        {
            m_fLastPlayJoyTime = Time.time;
            return;
        }
        if (Time.time - m_fLastPlayHitTime < m_fPlayHitCD) //HIT状态不触发JOY
        {
            return;
        }
        // Each Joy draws a fresh gap, so fish spawned together drift out of step.
        ResetPlayJoyCD();
        m_fLastPlayJoyTime = Time.time;
        
        PlayAni(EmAniType.Joy, false); 
    }

    void ResetPlayJoyCD()
    {
        // This is the float overload, so the gap can be any value from 20 to 40 seconds.
        m_fPlayJoyCD = Random.Range(m_fPlayJoyCDMin, m_fPlayJoyCDMax);
    }

    /// <summary>
    /// 播放动画剪辑,eg:Swim
    /// </summary>
    /// <param name="emAniType"></param>
    /// <param name="bValue"></param>
    public void PlayAni(EmAniType emAniType, bool bValue = false)
    {
        // Unity's implicit bool skips everything when the Animation is missing or destroyed; each
        // case also skips clips that the model lacks.
        if (m_aniOld)
        {
            switch (emAniType)
            {
                case EmAniType.Swim:
                    if (m_aniOld["Swim"] != null)
                    {
                        m_aniOld.CrossFade("Swim");
                    }
                    break;
                case EmAniType.Died:
                    // Over is not followed by Swim, so the fish stays on its death pose while it
                    // shrinks.
                    if (m_aniOld["Over"] != null)
                    {
                        m_aniOld.CrossFade("Over");
                    }
                    break;
                case EmAniType.Hit:
                    if (m_aniOld["Hit"] != null)
                    {
                        m_aniOld.CrossFade("Hit");
                        if (m_aniOld["Swim"] != null)
                        {
                            // CompleteOthers starts Swim only after Hit finishes, so the fish goes
                            // back to swimming.
                            m_aniOld.PlayQueued("Swim", QueueMode.CompleteOthers);
                        }
                    }
                    break;
                case EmAniType.Joy:
                    if (m_aniOld["Joy"] != null)
                    {
                        m_aniOld.CrossFade("Joy");
                        //播放joy后继续之前的游动动画
                        if (m_aniOld["Swim"] != null)
                        {
                            m_aniOld.PlayQueued("Swim", QueueMode.CompleteOthers);
                        }
                    }
                    break;
                case EmAniType.Attack:
                    if (m_aniOld["Attack"] != null)
                    {
                        m_aniOld.CrossFade("Attack");
                        //播放attack后继续之前的游动动画
                        if (m_aniOld["Swim"] != null)
                        {
                            m_aniOld.PlayQueued("Swim", QueueMode.CompleteOthers);
                        }
                    }
                    break;
            }
        }
    }
    
    /// <summary>
    /// Clip selectors for PlayAni; Died maps to the clip named Over.
    /// </summary>
    public enum EmAniType
    {
        Swim,
        Died,
        Hit,
        Joy,
        Attack,
    }

    void ChangeColor(Color color)
    {
    }

    /// <summary>
    /// Stops every clip, so a frozen fish holds its current pose.
    /// </summary>
    public void PlayInFronzen()
    {
        if (m_aniOld)
        {
            m_aniOld.Stop();
        }
    }
    /// <summary>
    /// 获取鱼位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetFishPosition()
    {
        return transform.position;
    }
    /// <summary>
    /// 获取鱼克隆体的位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetFishClonePos()
    {
        // Before StartMoveCallBack has created the clone controller, this logs and returns
        // Vector3.zero.
        if (m_CloneFishCtr)
        {
            return m_CloneFishCtr.GetCloneGoPos();
        }
        Debug.Log("m_CloneFishCtr为空:" +m_fishData.Type);
        return Vector3.zero;
    }
    
    /// <summary>
    /// 鱼冻结
    /// </summary>
    /// <param name="fLastTime"></param>
    public void OpenFishFrozen(float fLastTime)
    {
        // Cancelling the pending thaw first makes a repeated freeze restart the timer: freezing
        // for 5 s at t=0 and again for 5 s at t=3 thaws at t=8, not t=5.
        CancelInvoke("CloseFishFrozen");
        m_bFrozen = true;
        if (m_FishMove)
        {
            m_FishMove.SubsOpenfishfrozen(fLastTime);
        }
        PlayInFronzen();
        Invoke("CloseFishFrozen", fLastTime);
    }

    /// <summary>
    /// 关闭鱼冻结
    /// </summary>
    void CloseFishFrozen()
    {
        // Invoked by name from OpenFishFrozen, so renaming this method stops the thaw.
        m_bFrozen = false;
        if (m_FishMove)
        {
            m_FishMove.SubsClosefishfrozen();
        }
    }


    /// <summary>
    /// 鱼死亡
    /// </summary>
    /// <param name="fLastTime"></param>
    public void FishDied(float fDelayTime = 0f)
    {
        // Movement stops and the UI clone and FishCtr entry are removed immediately; only the
        // sound, death clip and shrink wait for fDelayTime.
        m_bFishDied = true;
        if (m_FishMove)
        {
            m_FishMove.StopMove();
        }

        DestroyCloneGo();
        RemoveFish();

        if (fDelayTime > 0)
        {
            // Invoked by name; FreeFish cancels this pending call, so a fish already back in the
            // pool never plays a late death.
            Invoke("DelayDied", fDelayTime);
        }
        else
        {
            DelayDied();
        }
    }

    void DelayDied()
    {
        PlayFishEndSound();
        // Type 80 skips the death clip but still plays the end sound and shrinks.
        if (m_fishData.Type == 80)//结算了
        {
            
        }
        else//鱼死亡
        {
            PlayAni(EmAniType.Died, false);
        }

        //此处做鱼消失动画
        this.transform.DOScale(Vector3.zero, 1.1f).SetEase(Ease.InBack);
        // The shrink lasts 1.1 s but release comes after 1 s; the teardown in FreeFish kills the
        // rest of the tween, and PlayPathTween restores the scale on reuse.
        FreeObj(1f);
    }
   
    /// <summary>
    /// 切换场景
    /// </summary>
    public void Change_Scene()
    {
        m_bCanShowDialog = false;
        DestroyCloneGo();
        if (m_FishMove)
        {
            m_FishMove.ChangeScene();
        }
        FreeObj(2);
    }


    /// <summary>
    /// 全部消失，不做动画
    /// </summary>
    public void ClearFish()
    {
        // Unlike Change_Scene and FishDied, this releases immediately with no sound, clip or
        // delay.
        m_bCanShowDialog = false;
        DestroyCloneGo();
        FreeObj();
    }
    #endregion

    /// <summary>
    /// Runs when Unity destroys the object and is also called directly by FreeFish, so every
    /// release clears the clone, the FishCtr entry, this transform's tweens and the added
    /// controllers.
    /// </summary>
    void OnDestroy()
    {
        DestroyCloneGo();
        RemoveFish();
        // The false argument kills tweens on this transform without completing them, so a running
        // shrink stops where it is.
        DOTween.Kill(transform, false);
        DestroyCompment();
    }

    /// <summary>
    /// FishMove and CloneFishCtr are only disabled because PlayPathTween and CloneFish enable them
    /// again on reuse; the other controllers are destroyed, and Unity's destroyed-object null check
    /// lets them be added again on demand.
    /// </summary>
    void DestroyCompment()
    {
        if (m_FishMove)
        {
            m_FishMove.enabled = false;
        }
        if (m_FishDialogCtr)
        {
            Object.Destroy(m_FishDialogCtr);
        }
        if (m_CloneFishCtr)
        {
            m_CloneFishCtr.enabled = false;
        }
        if (m_FishAddObjCtr)
        {
            Object.Destroy(m_FishAddObjCtr);
        }
        if (m_AddFishCtr)
        {
            Object.Destroy(m_AddFishCtr);
        }
    }
    /// <summary>
    /// 销毁克隆出来的鱼
    /// </summary>
    void DestroyCloneGo()
    {
        if (m_CloneFishCtr)
        {
            m_CloneFishCtr.DestroyCloneGo();
        }
    }

    void RemoveFish()
    {
        // Skips objects that never received fish data, such as a pooled object destroyed before
        // its first PlayPathTween.
        if (m_fishData != null)
        {
            FishCtr.instance.RemoveFish((int)m_fishData.Id);
        }
    }

    void CloneFish()
    {
        if (m_CloneFishCtr == null)
        {
            m_CloneFishCtr = Util.AddAnyComponent<CloneFishCtr>(gameObject);
        }
        m_CloneFishCtr.enabled = true;
        m_CloneFishCtr.CloneFish(m_v3ColliderSize, m_fishData.Type, m_iFishID, m_FishLayer);
    }
    /// <summary>
    /// 播放鱼被杀死音效
    /// </summary>
    public void PlayFishEndSound()
    {
        AudioCtr.instance.PlayFishDiedEffect(m_fishData.Type, m_fishData.PathType);
    }
    public void SpeedUp(float time)
    {
        if (m_FishMove)
        {
            m_FishMove.SpeedUp(time);
        }
    }
    
    public void OnHit()
    {
        CheckShowFishDialog();
    }

    /// <summary>
    /// Runs on every net hit: first the Hit clip under its cooldown, then a separate dialog chance;
    /// a dead fish does neither.
    /// </summary>
    void CheckShowFishDialog()
    {
        if (m_bFishDied)
        {
            return;
        }
        if (m_bHasHit)
        {
            if (m_bFrozen || m_bFishDied)
            {
                return;
            }
            // A Hit plays only when more than 3 s have passed since the last one: hits at t=10 and
            // t=12 give one clip, and a hit at t=13.5 gives another.
            if (Time.time - m_fLastPlayHitTime > m_fPlayHitCD)
            {
                m_fLastPlayHitTime = Time.time;
                PlayAni(EmAniType.Hit, true); 
            }
        }

        // Models without a Hit clip still reach the dialog check, which needs the dialog flag and
        // an expired cooldown.
        if (!m_bCanShowDialog || Time.time - m_fLastShowDialogTime < Constant.s_fShowDialogCD)
        {
            return;
        }
        // Only a successful roll restarts the dialog cooldown; a failed roll leaves the next hit
        // free to try again.
        if (Random.Range(0f, 1f) < Constant.s_fFishDialogRate)
        {
            m_fLastShowDialogTime = Time.time;
            if (m_FishDialogCtr == null)
            {
                // Created on first use; once DestroyCompment destroys it, the field compares equal
                // to null again and it is re-added.
                m_FishDialogCtr = gameObject.AddComponent<FishDialogCtr>();
            }
            m_FishDialogCtr.ShowFishDialog();
        }
    }
    #region 对象池

    void ShowFishBody(bool show)
    {
        m_goFishBody.SetActive(show);
    }

    public void FreeObj(float fDelayTime = 0f)
    {
        if (fDelayTime > 0)
        {
            // The delayed release runs as a coroutine on this object, separate from the Invoke
            // that DelayDied uses.
            StartCoroutine(DelayFreeObj(fDelayTime));
        }
        else
        {
            FreeFish();
        }
    }

    IEnumerator DelayFreeObj(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        FreeFish();
    }

    void FreeFish()
    {
        // The first release wins; later calls do nothing until PlayPathTween clears m_bInPool.
        if (m_bInPool == false)
        {
            m_bInPool = true;
            CancelInvoke("DelayDied");
            ShowFishBody(false);
            // OnDestroy is called directly so the teardown runs without destroying the GameObject,
            // which the pool keeps.
            OnDestroy();
            GameObjPoolCtr.instance.FreeFish(gameObject);
        }
        
    }

    #endregion
}
