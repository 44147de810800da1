/*
 * Spawns coin effects and flying coins when a fish dies. BoomCoin picks a layout template under
 * m_trCoinsModel from the payout rate and fish count, then starts one delayed coroutine per
 * template child; BoomJumpCoin starts ten at random offsets instead. Each coroutine takes a gold
 * or silver coin from GameObjPoolCtr, sends it to the target with CurveMove and, on completion,
 * returns it to the pool and runs the callback.
 */
using UnityEngine;
using System.Collections;

public class BoomCoinCtr : MonoBehaviour {

    public static BoomCoinCtr instance;

    public GameObject m_goCoinFxModel0;
    public GameObject m_goCoinFxModel1;
    public GameObject m_goCoinFxModel2;
    public GameObject m_goCoinFxModel3;


    public Transform m_trCoinsModel;
    private int[] m_aiCoinRate = { 6, 12, 30, 60, 100, 201, 999999999 };
    /// <summary>
    /// Holds the child count of each template, filled in Awake; the array has room for eight
    /// templates.
    /// </summary>
    private int[] m_aiCoinCount = new int[8];

    private GameObjPoolCtr m_GameObjPoolCtr;
    private int m_nFishCount=6;    
    void Awake() {
        instance = this;
        int iCount = m_trCoinsModel.childCount;
        for (int i = 0; i < iCount; i++) {
            m_aiCoinCount[i] = m_trCoinsModel.GetChild(i).childCount;
        }
    }

    void Start() {
        m_GameObjPoolCtr = GameObjPoolCtr.instance;
    }
	
	/// <summary>
    /// 鱼被击杀发出金币爆炸特效
	/// </summary>
	/// <param name="iType">特效种类</param>
    public void BoomFishCoinFx(int iType,Vector3 v3Pos){
        GameObject goCoinFxModel;
            // Types 0 to 2 select their own model; any other value uses model 3.
            if (iType == 0)
            {
                goCoinFxModel = Instantiate(m_goCoinFxModel0) as GameObject;
            }
            else if(iType== 1){
                goCoinFxModel = Instantiate(m_goCoinFxModel1) as GameObject;
            }
             else if(iType== 2){
                goCoinFxModel = Instantiate(m_goCoinFxModel2) as GameObject;
            }
             else {
                goCoinFxModel = Instantiate(m_goCoinFxModel3) as GameObject;
            } 
             v3Pos.z = -12f;
            goCoinFxModel.transform.position = v3Pos;
            // The effect instance is not pooled; it is destroyed after 3 seconds.
            Destroy(goCoinFxModel, 3f);
    }
    
    /// <summary>
    /// 发射金币
    /// </summary>
    /// <param name="v3Pos"></param>
    /// <param name="fRate">倍率</param>
    public void BoomCoin(bool bGold, Vector3 v3Pos, float fRate, Transform trTargetPoint, int iUpOrDown, int nFishCount, System.Action AcCallBack = null)
    {
        v3Pos.y += 3f;
        v3Pos.z = -5f;
        //开始播放动画确定显示在第几个数值范围
        float fStartDelay = 0.5f;
        float fAdd = 0.25f;
        int j = 0;
        int ModelCount = 2;
        // Picks template j. Example: rate 20 stops at threshold 30 (i = 2), giving j = 3 when
        // nFishCount is 6 or less and j = 2 otherwise. A rate at or above the last threshold never
        // breaks, leaving j = 0 and a count of two.
        for (int i = 0, length = m_aiCoinRate.Length; i < length; i++)
        {
            if (fRate < m_aiCoinRate[i])
            {
                if (nFishCount <= m_nFishCount) {
                           j = i + 1;
                           ModelCount = m_aiCoinCount[i + 1];
                       }
                else { //计数mCoins总共有几个预设子节点
                    j = i;
                    ModelCount = m_aiCoinCount[i];
                }
                break;
            }
        }
        // Dividing 0.25 by the coin count keeps the whole stagger near a quarter second; each step
        // up in j also adds 0.1 s to the drop time.
        fAdd /= ModelCount;
        float fDropTime = 0.7f + 0.1f * j;
        Transform trModel = m_trCoinsModel.GetChild(j);
        if (trModel) {
            float fMoveTime = 0.78f;
            //鱼发射子弹的坐标和炮台是的坐标之间有距离（x轴）。计算发射时间时应该加入附加时间（解决飞行飞行时间偏差）。
            float fDisX = v3Pos.x - trTargetPoint.position.x;
            fMoveTime += Mathf.Abs(fDisX) * 0.00064f;
            int nChildCount = trModel.childCount;
            for (int i = 0; i < nChildCount; i++) {
                Transform trChild = trModel.transform.GetChild(i);
                // Each template child's local position is an offset from the raised spawn point;
                // coin i appears 0.5 s plus i stagger steps later.
                Vector3 v3ShowPos = v3Pos;
                v3ShowPos.x += trChild.localPosition.x;
                v3ShowPos.y += trChild.localPosition.y;
                v3ShowPos.z += trChild.localPosition.z;
                StartCoroutine(DelayShowCoin(bGold, v3ShowPos, fStartDelay + fAdd * i, fDropTime, fMoveTime, trTargetPoint, iUpOrDown,AcCallBack));
            }
        }

    }
    /// <summary>
    /// 延迟显示金币
    /// </summary>
    /// <param name="v3ShowPos"></param>
    /// <param name="fWaitShowTime"></param>
    /// <param name="fWaitMoveTime"></param>
    /// <param name="fMoveTime"></param>
    /// <param name="trTargetPoint"></param>
    /// <param name="iUpOrDown"></param>
    /// <returns></returns>
    private IEnumerator DelayShowCoin(bool bGold,Vector3 v3ShowPos, float fWaitShowTime, float fWaitMoveTime, float fMoveTime, Transform trTargetPoint, int iUpOrDown, System.Action AcCallBack = null) {
        yield return new WaitForSeconds(fWaitShowTime);
        GameObject goCoin = bGold ? m_GameObjPoolCtr.GetGold() : m_GameObjPoolCtr.GetSliver();
        Transform trGo = goCoin.transform;
        // Parenting to the target point makes the coin follow that point if it moves.
        trGo.parent = trTargetPoint;
        trGo.position = v3ShowPos;
        goCoin.SetActive(true);
        AudioCtr.instance.PlayEffectAudio(AudioCtr.c_sCoinSound);
        // iUpOrDown 0 maps to sign 1 and any other value to 0 before it is handed to CurveMove.
        int iSign = iUpOrDown == 0 ? 1 : 0;
        CurveMove curveMoveChild = goCoin.GetComponent<CurveMove>();
        if (!curveMoveChild) {
            curveMoveChild = goCoin.AddComponent<CurveMove>();
        }
        Vector3 v3TargetPos = trTargetPoint.position;
        // Only x and y come from the target, so the coin stays at its own depth.
        v3TargetPos.z = v3ShowPos.z;
        curveMoveChild.Init(trGo.position, v3TargetPos, fMoveTime, fWaitMoveTime, iSign);
        curveMoveChild.AutoDestroy(false, 0.05f);
        curveMoveChild.OnComplete(() =>
        {
            CoinMoveDone(bGold,goCoin,AcCallBack);
        });
    }

    /// <summary>
    /// Removing CurveMove lets the pooled coin get a fresh component next time; the callback runs
    /// once for every coin, not once per burst.
    /// </summary>
    private void CoinMoveDone(bool bGold, GameObject goCion, System.Action AcCallBack = null) {
        CurveMove CurveMove = goCion.GetComponent<CurveMove>();
        if (CurveMove) {
            Destroy(CurveMove);
        }
        if (bGold) {
            m_GameObjPoolCtr.FreeGold(goCion);
        } else {
            m_GameObjPoolCtr.FreeSliver(goCion);
        }
        if (AcCallBack != null) {
            AcCallBack();
        }
    }

    public void BoomJumpCoin(bool bGold,Vector3 v3Pos, Transform trTargetPoint, int iUpOrDown, System.Action AcCallBack = null){
        float fWaitShowTime = 0.15f;
        int iCount = 10;
        float fMoveTime = 0.56f;
        float fDropDelayTime = 0.78f;
        float fXRange = 3f;
        float fYRange = 3f;
        float fZRange = 2f;

        // Coin i shows after 0.15 s times i, so ten coins appear over 1.35 s.
        for (int i = 0; i < iCount; i++) {
            Vector3 v3ShowPos = v3Pos + RangeVector3(fXRange, fYRange, fZRange);
            StartCoroutine(DelayShowCoin(bGold,v3ShowPos, fWaitShowTime * i, fMoveTime, fDropDelayTime, trTargetPoint, iUpOrDown,AcCallBack));
        }
    }

    /// <summary>
    /// 返回随机偏差有正负的vector3
    /// </summary>
    /// <returns></returns>
    private Vector3 RangeVector3(float fXRange=10f, float fYRange = 5f, float fZRange = 5f){
        // Float Random.Range includes both ends, so each offset lies within plus or minus its
        // range.
        float fX = Random.Range(-fXRange, fXRange);
        float fY = Random.Range(-fYRange, fYRange);
        float fZ = Random.Range(-fZRange, fZRange);
        return new Vector3(fX, fY, fZ);
    }
}
