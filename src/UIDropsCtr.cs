/*
 * Spawns drop icons (gold, diamonds, props, red packets and a pooled item panel) at a screen
 * position and tweens each one to a per-seat target read from GameLogic.s_dtyPlayers, then tells
 * that player when it lands. Public Drop methods pick the target and the scatter radius, then
 * clone a hidden template through InstantiateAnDrop. Each clone then runs a DOTween sequence: a
 * fixed wait, a start callback that hides the icon's light, an eased move timed by distance, then
 * OnMoveDone and destruction. A zero target vector means the seat is unknown, and no icon is
 * created. Awake must have run first, because it caches the templates and the static instance.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class UIDropsCtr : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the instance that woke last; null until then.
    /// </summary>
    public static UIDropsCtr instance;

    /// <summary>
    /// Holds the clones and the four templates below; Awake hides every child it has at that
    /// moment.
    /// </summary>
    Transform m_trDropsFather;
    /// <summary>
    /// Parent for the pooled panel used by ShowAndMoveYuLei.
    /// </summary>
    Transform m_trDropsBigFather;
    GameObject m_goModelProp;
    GameObject m_goModelDiamond;
    GameObject m_goModelGold;
    GameObject m_goModelRedPacket;

    /// <summary>
    /// Seconds each linear flight waits before moving; also the delay handed to CurveMove.
    /// </summary>
    float m_fDelayMoveTime = 1.5f;
    /// <summary>
    /// World units per second; travel time is distance divided by this, e.g. 75 units takes 1.5 s.
    /// </summary>
    float m_fMoveSpeed = 50f;
    /// <summary>
    /// Fixed travel time, used only by the CurveMove path.
    /// </summary>
    float m_fMoveTime = 1.5f;

    string m_sLightName = "PanelContent/ImageLight";
    string m_sIconName = "PanelContent/ImageIcon";   

    /// <summary>
    /// Scatter radius is 3 for one item and grows by 4 per extra item, capped at 45: 5 items give
    /// 3+4*4=19, and 12 items give 47, which is clamped to 45.
    /// </summary>
    float m_fRangRadius = 3.0f;
    float m_fRangRadiusAddPer = 4;
    float m_fRangRadiusMax = 45;

    /// <summary>
    /// Upper limit on icons spawned by the multi-prop drops; each icon still reports a count of 1.
    /// </summary>
    int m_nMaxDropPropCount = 66;

    /// <summary>
    /// Caches the containers and templates by child path, so a missing child throws here. The
    /// templates are hidden so that only clones appear, and then the container itself is switched
    /// on.
    /// </summary>
    public void Awake()
    {
        instance = this;
        m_trDropsFather = transform.FindChild("PanelDropsFather");
        m_trDropsBigFather = transform.FindChild("PanelDropsBigFather");
        m_goModelProp = m_trDropsFather.FindChild("ModelProp").gameObject;
        m_goModelDiamond = m_trDropsFather.FindChild("ModelDiamond").gameObject;
        m_goModelGold = m_trDropsFather.FindChild("ModelGold").gameObject;
        m_goModelRedPacket = m_trDropsFather.FindChild("ModelRedPacket").gameObject;

        foreach (Transform t in m_trDropsFather)
        {
            t.gameObject.SetActive(false);
        }
        m_trDropsFather.gameObject.SetActive(true);
    }
    /// <summary> 掉落金币 </summary>
    public void DropGold(int nChairID, int nCount, Vector3 v3ShowPos)
    {
        // Counts of zero or less spawn nothing; otherwise one coin carries the whole nCount.
        if (nCount <= 0) return;
        ShowAndMoveLiner(EmDropType.Gold, v3ShowPos, GetGoldMovePos(nChairID), OnStartMove, () =>
        {
            OnMoveDone(nChairID, 0, nCount, EmDropType.Gold);
        });
    }
    /// <summary> 掉落多个金币 </summary>
    public void DropMultipyGold(int nChairID, int nCoinCount, long lGoldCount, Vector3 v3ShowPos, float fRange)
    {
        if (nCoinCount <= 0) return;

        for (int i = 0; i < nCoinCount; i++)
        {
            // Only the coin created first reports lGoldCount, and every other coin reports 0, so
            // the total is credited once however many coins fly: 3 coins for 300 gold report 300,
            // 0, 0. The coins land at different times because each start is scattered.
            if (i == 0)
            {
                ShowAndMoveLiner(EmDropType.Gold, RangePosInScreen(v3ShowPos, fRange), GetGoldMovePos(nChairID), OnStartMove, () =>
                   {

                       OnMoveDone(nChairID, 0, lGoldCount, EmDropType.Gold);
                   });
            }
            else
            {
                ShowAndMoveLiner(EmDropType.Gold, RangePosInScreen(v3ShowPos, fRange), GetGoldMovePos(nChairID), OnStartMove, () =>
                   {

                       OnMoveDone(nChairID, 0, 0, EmDropType.Gold);
                   });
            }
        }
    }

    /// <summary> 掉落钻石 </summary>
    public void DropDiamond(int nChairID, int nCount, Vector3 v3ShowPos, bool bOnlyOne = true)
    {
        if (nCount <= 0) return;
        // With bOnlyOne a single diamond flies from the exact position; otherwise up to 50
        // scattered copies are spawned.
        if (bOnlyOne)
        {
            ShowAndMoveLiner(EmDropType.Diamond,v3ShowPos,GetDiamondMovePos(nChairID),OnStartMove,()=>
            {
                OnMoveDone(nChairID, 1, 0, EmDropType.Diamond);
            });
        }
        else
        {
            // The radius grows with the icons actually shown: 10 diamonds give 3+4*9=39, while 50
            // give 199, clamped to 45.
            int nCreateModelCount = GetDiamondModelCount(nCount);
            float fRange = Mathf.Min(m_fRangRadius + m_fRangRadiusAddPer * (nCreateModelCount - 1),m_fRangRadiusMax);
            for (int i = 0; i < nCreateModelCount; i++)
            {
                // Declared inside the loop, so each closure captures its own copy.
                int nAddCount = 0;
                ShowAndMoveLiner(EmDropType.Diamond, RangePosInScreen(v3ShowPos, fRange), GetDiamondMovePos(nChairID), OnStartMove, () =>
                   {
                       OnMoveDone(nChairID, 1, nAddCount, EmDropType.Diamond);
                   });

            }
        }
    }
    /// <summary>
    /// Number of diamond icons to show: the count itself when below 50, otherwise 50, e.g. 30 gives
    /// 30 and 80 gives 50.
    /// </summary>
    int GetDiamondModelCount(int nCount)
    {
        int nCreateCount = 50;
        if (nCount < nCreateCount) return nCount;   
        return nCreateCount;
    }

    /// <summary>
    /// The standard flight: the clone sits still for m_fDelayMoveTime, AcOnStartMove runs, then it
    /// moves with an InQuad ease for distance/m_fMoveSpeed seconds. For example, 100 units apart
    /// gives 2 s of travel and 3.5 s in all. AcOnMoveDone runs before the clone is destroyed.
    /// </summary>
    void ShowAndMoveLiner(EmDropType emDropType, Vector3 v3ShowPos, Vector3 v3TargetPos, Action<GameObject> AcOnStartMove, Action AcOnMoveDone)
    {
        // A zero target is the getters' sign of an unknown seat, so nothing is spawned and neither
        // callback ever fires.
        if (v3TargetPos == Vector3.zero) return;

        // The start takes the target's depth, so the tween travels only across the screen plane.
        v3ShowPos.z = v3TargetPos.z;
        GameObject goItem = InstantiateAnDrop(emDropType, v3ShowPos);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(m_fDelayMoveTime);
        seq.AppendCallback(() =>
           {
               AcOnStartMove(goItem);
           });
        float fTime = Vector3.Distance(v3ShowPos, v3TargetPos) / m_fMoveSpeed;
        seq.Append(goItem.transform.DOMove(
            v3TargetPos, fTime).SetEase(Ease.InQuad)
            );
        seq.OnComplete(() =>
           {
               AcOnMoveDone();
               Destroy(goItem);
           });
    }

    /// <summary>
    /// Curved variant: travel takes the fixed m_fMoveTime whatever the distance. No Destroy is
    /// called here; removal is left to the CurveMove settings.
    /// </summary>
    void ShowAndMove(EmDropType emDropType,Vector3 v3ShowPos,Vector3 v3TargetPos,Action<GameObject> AcOnStartMove,Action AcOnMoveDone)
    {
        if (v3TargetPos == Vector3.zero) return;

        v3ShowPos.z = v3TargetPos.z;
        GameObject goItem = InstantiateAnDrop(emDropType, v3ShowPos);

        CurveMove curveMove = Util.AddCurveMoveComponent(goItem);
        curveMove.Init(v3ShowPos, v3TargetPos, m_fMoveTime, m_fDelayMoveTime, 0);
        curveMove.AutoDestroy(true, 0.05f);
        curveMove.OnSatrtMove(() =>
        {
            AcOnStartMove(goItem);
        });
        curveMove.OnComplete(() =>
           {
               //当移动动画完成
               AcOnMoveDone();
           });
    }
    /// <summary>
    /// Hides the icon's light child as movement begins; the check skips clones already destroyed.
    /// The light child must exist under m_sLightName or this throws.
    /// </summary>
    void OnStartMove(GameObject goItem)
    {
        if (goItem)
        {
            Transform trLight = goItem.transform.FindChild(m_sLightName);
            trLight.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Routes an arrival to the seat's player object and ignores seats no longer in s_dtyPlayers.
    /// Gold forwards lCount and Diamond passes 0. Prop notifies only when Util.GetYuLeiSelfTypeID
    /// gives a negative value for the prop ID, YuLeiUI always notifies, and RedPacket has no case.
    /// </summary>
    void OnMoveDone(int nChairID, int nPropID, long lCount, EmDropType emDropType)
    {
        if (GameLogic.s_dtyPlayers.ContainsKey(nChairID))
        {
            switch (emDropType)
            {
                case EmDropType.Gold:
                    GameLogic.s_dtyPlayers[nChairID].CoinMoveDone(lCount);
                    break;
                case EmDropType.Diamond:
                    GameLogic.s_dtyPlayers[nChairID].DiamondMoveDone(0);
                    break;
                case EmDropType.Prop:
                    if (Util.GetYuLeiSelfTypeID(nPropID) < 0)
                    {
                        GameLogic.s_dtyPlayers[nChairID].PropMoveDone();
                    }
                    break;
                case EmDropType.YuLeiUI:
                    GameLogic.s_dtyPlayers[nChairID].PropMoveDone();
                    break;
            }
        }
    }
    /// <summary>
    /// Clones the template for the type; YuLeiUI and any unlisted type fall back to the gold
    /// template.
    /// </summary>
    GameObject InstantiateAnDrop(EmDropType emDropType, Vector3 v3ShowPos)
    {
        GameObject goDrop;
        switch (emDropType)
        {
            case EmDropType.Gold:
                goDrop = m_goModelGold;
                break;
            case EmDropType.Diamond:
                goDrop = m_goModelDiamond;
                break;
            case EmDropType.Prop:
                goDrop = m_goModelProp;
                break;
            case EmDropType.RedPacket:
                goDrop = m_goModelRedPacket;
                break;
            default:
                goDrop = m_goModelGold;
                break;
        }

        GameObject goItem = Instantiate(goDrop);
        // SetParent keeps the world transform here, so scale is reset to one afterwards and the
        // world position is set last.
        goItem.transform.SetParent(m_trDropsFather);
        goItem.transform.localScale = Vector3.one;
        goItem.transform.position = v3ShowPos;
        // Templates are inactive, so each clone must be switched on.
        goItem.SetActive(true);
        return goItem;
    }

    /// <summary>
    /// Prop clone whose icon is swapped for the sprite keyed by the prop ID's decimal string.
    /// </summary>
    GameObject InstantiateAnProp(int nPropID, Vector3 v3ShowPos)
    {
        GameObject goItem = InstantiateAnDrop(EmDropType.Prop, v3ShowPos);
        Util.MatchingSpriteFromDty(goItem.transform.FindChild(m_sIconName).GetComponent<Image>(), nPropID.ToString(),AssetsLoadCtr.s_dtyPropIconSp, false);
        return goItem;
    }

    /// <summary>
    /// Red packets reuse the prop template and take their icon, keyed by the level string, from the
    /// red-packet sprite dictionary.
    /// </summary>
    GameObject InstantiateAnRedPacket(uint uRedPacketLevel, Vector3 v3ShowPos)
    {
        GameObject goItem = InstantiateAnDrop(EmDropType.Prop, v3ShowPos);
        Util.MatchingSpriteFromDty(goItem.transform.FindChild(m_sIconName).GetComponent<Image>(), uRedPacketLevel.ToString(),AssetsLoadCtr.s_dtyRedPacketSp, false);

        return goItem;
    }

    public void DropMultipyProp(int nChairID, int nPropID, int nPropCount, Vector3 v3ShowPos,bool bChangePropUICount=true)
    {
        // The radius follows the requested count while spawning is capped at 66: 100 props give 66
        // icons within 45 units. Counts of zero or less spawn none, and each icon reports a count
        // of 1.
        float fRange = Mathf.Min(m_fRangRadius + m_fRangRadiusAddPer * (nPropCount - 1),m_fRangRadiusMax);
        int nCreateCount = Mathf.Min(nPropCount,m_nMaxDropPropCount);
        if (nChairID == GameLogic.s_iSelfChairID)
        {
            for (int i = 0; i < nCreateCount; i++)
            {
                DropPropSelf(nChairID, nPropID, 1, RangePosInScreen(v3ShowPos, fRange), bChangePropUICount, EmDropType.Prop);
            }
        }
        else
        {
            for (int i = 0; i < nCreateCount; i++)
            {
                DropPropOthers(nChairID, nPropID, 1, RangePosInScreen(v3ShowPos, fRange), EmDropType.Prop);
            }
        }
    }
    /// <summary>
    /// Always takes the other-seat path, whichever seat is given.
    /// </summary>
    public void DropMultipyYuLei(int nChairID, int nPropID, int nPropCount, Vector3 v3ShowPos, bool bChangePropUICount = false)
    {
        float fRange = Mathf.Min(m_fRangRadius + m_fRangRadiusAddPer * (nPropCount - 1), m_fRangRadiusMax);
        int nCreateCount = Mathf.Min(nPropCount, m_nMaxDropPropCount);
        for (int i = 0; i < nCreateCount; i++)
        {
            DropPropOthers(nChairID, nPropID, 1, RangePosInScreen(v3ShowPos, fRange), EmDropType.Prop);
        }
    }

    public void DropProp(int nChairID, int nPropID, int nPropCount, Vector3 v3ShowPos,bool bChangePropUICount=true)
    {
        // One icon carries the whole count, dispatched by whether the seat is the local one.
        if (nChairID == GameLogic.s_iSelfChairID)
        {
            DropPropSelf(nChairID, nPropID, nPropCount, v3ShowPos, bChangePropUICount, EmDropType.Prop);
        }
        else
        {
            DropPropOthers(nChairID, nPropID, nPropCount, v3ShowPos, EmDropType.Prop);
        }
    }
    /// <summary>
    /// Same timed flight as ShowAndMoveLiner, but the clone gets the prop's icon, and on completion
    /// it reports nPropID and nPropCount with the given drop type.
    /// </summary>
    public void DropPropSelf(int nChairID, int nPropID, int nPropCount, Vector3 v3ShowPos, bool bChangePropUICount, EmDropType emDropType)
    {
        Vector3 v3TarPos = GetOthersPropMoveTargetPos(nChairID);
        if (v3TarPos == Vector3.zero) return;
        v3ShowPos.z = v3TarPos.z;
        GameObject goItem = InstantiateAnProp(nPropID, v3ShowPos);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(m_fDelayMoveTime);
        seq.AppendCallback(() =>
           {
               OnStartMove(goItem);
           });
        float fTime = Vector3.Distance(v3ShowPos, v3TarPos) / m_fMoveSpeed;
        seq.Append(goItem.transform.DOMove(
            v3TarPos, fTime).SetEase(Ease.InQuad)
            );
        seq.OnComplete(() =>
           {
               OnMoveDone(nChairID, nPropID, nPropCount, emDropType);
               Destroy(goItem);
           });
    }
    /// <summary>
    /// Same timing as DropPropSelf; on arrival it reports the caller's drop type.
    /// </summary>
    public void DropPropOthers(int nChairID, int nPropID, int nPropCount, Vector3 v3ShowPos,EmDropType emPropType)
    {  
        Vector3 v3TarPos = GetOthersPropMoveTargetPos(nChairID);
        if (v3TarPos == Vector3.zero) return;
        v3ShowPos.z = v3TarPos.z;
        GameObject goItem = InstantiateAnProp(nPropID, v3ShowPos);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(m_fDelayMoveTime);
        seq.AppendCallback(() =>
           {
               OnStartMove(goItem);
           });
        float fTime = Vector3.Distance(v3ShowPos, v3TarPos) / m_fMoveSpeed;
        seq.Append(goItem.transform.DOMove(
            v3TarPos, fTime).SetEase(Ease.InQuad)
            );
        seq.OnComplete(() =>
           {
               OnMoveDone(nChairID, nPropID, nPropCount, emPropType);
               Destroy(goItem);
           });
    }

    /// <summary>
    /// Forwards the count to UIGamePanelProp only when bChangePropUICount is true.
    /// </summary>
    void OnPropMoveDone(int nPropID, int nPropCount, bool bChangePropUICount = true)
    {
        if (bChangePropUICount)
        {
            UIGamePanelProp.instance.ChangePropCount(nPropID, nPropCount, false);
        }

    }

    /// <summary> 获取道具的移动位置 </summary>
    Vector3 GetSelfPropMoveTargetPos(int nPropID)
    {
        // Prefers the prop panel's slot position. If that is zero, it falls back to the local
        // seat's prop target, and it stays zero when the local seat is absent.
        Vector3 v3Pos = UIGamePanelProp.instance.GetPropPos(nPropID);
        if (v3Pos == Vector3.zero)
        {
            if (GameLogic.s_dtyPlayers.ContainsKey(GameLogic.s_iSelfChairID))
            {
                v3Pos = GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].PosPropsTar;
            }
        }
        return v3Pos;
    }
    /// <summary> 获取玩家的道具移动位置 </summary>
    Vector3 GetOthersPropMoveTargetPos(int nChairID)
    {
        // Zero doubles as "seat not found"; the callers here skip the drop when they get it.
        if (GameLogic.s_dtyPlayers.ContainsKey(nChairID))
        {
            return GameLogic.s_dtyPlayers[nChairID].PosPropsTar;
        }
        return Vector3.zero;
    }

    Vector3 GetDiamondMovePos(int nChairID)
    {
        // The seat's diamond target, or zero when the seat is absent.
        if (GameLogic.s_dtyPlayers.ContainsKey(nChairID))
        {
            return GameLogic.s_dtyPlayers[nChairID].PosDiamondTar;
        }
        return Vector3.zero;
    }
    Vector3 GetGoldMovePos(int nChairID)
    {
        // The seat's coin target, or zero when the seat is absent.
        if (GameLogic.s_dtyPlayers.ContainsKey(nChairID))
        {
            return GameLogic.s_dtyPlayers[nChairID].PosCoinTar;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Red packet flight: the same delay and speed-based move, but no light hiding and no arrival
    /// notification, so the clone is just destroyed at the end. One icon is spawned per call.
    /// </summary>
    public void DropRedPackets(int nChairID, uint uRedPacketLevel,int nCount, Vector3 v3ShowPos)
    {
        Vector3 v3TarPos = GetOthersPropMoveTargetPos(nChairID);
        if (v3TarPos == Vector3.zero) return;
        v3ShowPos.z = v3TarPos.z;
        GameObject goItem = InstantiateAnRedPacket(uRedPacketLevel, v3ShowPos);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(m_fDelayMoveTime);
        float fTime = Vector3.Distance(v3ShowPos, v3TarPos) / m_fMoveSpeed;
        seq.Append(goItem.transform.DOMove(v3TarPos, fTime).SetEase(Ease.InQuad));
        seq.OnComplete(() =>
        {
            Destroy(goItem);
        });
    }
    /// <summary>
    /// Offsets x and y separately by a uniform value in [-fRange, fRange], so the scatter fills a
    /// square, then clamps each axis to the Constant scene bounds. For example, x=10 with range 5
    /// lands in 5..15 before clamping. z is left unchanged.
    /// </summary>
    public static Vector3 RangePosInScreen(Vector3 v3Pos, float fRange)
    {
        v3Pos.x += UnityEngine.Random.Range(-fRange, fRange);
        v3Pos.y += UnityEngine.Random.Range(-fRange, fRange);
		v3Pos.x = Mathf.Clamp (v3Pos.x, Constant.s_v2InSceneX.x, Constant.s_v2InSceneX.y);
		v3Pos.y = Mathf.Clamp (v3Pos.y, Constant.s_v2InSceneY.x, Constant.s_v2InSceneY.y);  
        return v3Pos;
    }

    public void DropYuLeiUI(int nChairID, Vector3 v3ShowPos, List<GlobalDef.tagPropItemInfo> liItem)
    {
        // An empty list shows nothing; otherwise the pooled panel flies to the seat's prop target
        // and reports YuLeiUI on arrival.
        if (liItem.Count == 0) return;
        ShowAndMoveYuLei(nChairID == GameLogic.s_iSelfChairID, v3ShowPos, GetOthersPropMoveTargetPos(nChairID), liItem, OnStartMove, () =>
        {
            OnMoveDone(nChairID, 0, 0,EmDropType.YuLeiUI);
        });
    }

    /// <summary>
    /// Shows the item panel in place for a while, dims its light, then moves and shrinks it
    /// together before returning it to the pool.
    /// </summary>
    void ShowAndMoveYuLei(bool bSelf, Vector3 v3ShowPos, Vector3 v3TargetPos, List<GlobalDef.tagPropItemInfo> liItem, Action<GameObject> AcOnStartMove, Action AcOnMoveDone)
    {
        if (v3TargetPos == Vector3.zero) return;
        // Both depths are zeroed, which changes only these local copies.
        v3ShowPos.z = v3TargetPos.z = 0;
        // Pooled object, so it is returned with FreeItemShowDropYuLei at the end instead of being
        // destroyed.
        GameObject goItem = GameObjPoolCtr.instance.GetItemShowDropYuLei();
        goItem.transform.SetParent(m_trDropsBigFather);
        goItem.transform.localScale = Vector3.one;
        goItem.transform.position = v3ShowPos;
        // After the world position is set, local z is forced to 0 under the new parent.
        Vector3 v3 = goItem.transform.localPosition;
        v3.z = 0;
        goItem.transform.localPosition = v3;
        goItem.SetActive(true);
        UIGameItemDropModelYulei uiYulei = goItem.GetComponent<UIGameItemDropModelYulei>();
        uiYulei.Set(liItem);

        // The local seat's panel stays on screen a second longer before shrinking.
        float fShowTime = bSelf ? 2.5f : 1.5f;
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(fShowTime);
        seq.AppendCallback(() =>
        {
            if (uiYulei && uiYulei.gameObject)
            {
                uiYulei.ShowLight(false);
            }
        });
        float fTime = Vector3.Distance(v3ShowPos, v3TargetPos) / m_fMoveSpeed;
        // Travel time is clamped to 0.5..1 s: 20 units apart gives 0.4, raised to 0.5, and 100
        // units gives 2, cut to 1.
        fTime = Mathf.Clamp(fTime, 0.5f, 1);
        // With no distance to cover, the move is skipped and only the shrink plays.
        if (v3ShowPos != v3TargetPos)
        {
            seq.Append(goItem.transform.DOMove(
                v3TargetPos, fTime).SetEase(Ease.InQuad)
                );
        }
        // Inserted at fShowTime, so the shrink to 0.3 runs alongside the move rather than after
        // it.
        seq.Insert(fShowTime, goItem.transform.DOScale(Vector3.one * 0.3f, fTime).SetEase(Ease.OutBack));
        seq.OnComplete(() =>
        {
            if (AcOnMoveDone != null)
            {
                AcOnMoveDone();
            }
            // The callback runs first, then the panel goes back to the pool.
            GameObjPoolCtr.instance.FreeItemShowDropYuLei(goItem, 0);
        });
    }
    /// <summary>
    /// InstantiateAnDrop maps Gold, Diamond, Prop and RedPacket to templates, and OnMoveDone
    /// handles Gold, Diamond, Prop and YuLeiUI.
    /// </summary>
    public enum EmDropType
    {
        /// <summary> 掉落金币 </summary>
        Gold,
        /// <summary> 掉落钻石 </summary>
        Diamond,
        /// <summary> 掉落道具 </summary>
        Prop,
        YuLeiUI,
        RedPacket
    }
}
