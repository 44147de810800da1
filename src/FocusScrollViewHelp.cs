/*
 * Snaps a ScrollRect whose content is laid out by a GridLayoutGroup so that it settles on one
 * cell. When the pointer is released, it finds the active item nearest the current content
 * position. Calls to MoveToNext step one item from the last chosen index. In both cases it tweens
 * the content's anchoredPosition with DOTween. The chosen index is kept in m_iItemID between
 * calls. Pressing the pointer kills any running tween. Three optional callbacks report the start
 * of a touch, the index chosen before the tween starts, and the index once the tween finishes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 注意 ScrollRect的Movement Type要设置为Elastic
/// 横向时，GridLayoutGroup的Start Axis设置为horizontal，
/// 竖向时，GridLayoutGroup的Start Axis设置为vertical，
/// </summary>
public class FocusScrollViewHelp : EventTrigger
{
    /// <summary>
    /// Taken from this same GameObject in Awake. The component must sit next to the ScrollRect, and
    /// its content must carry a GridLayoutGroup.
    /// </summary>
    private ScrollRect m_ScrollRect;
    private RectTransform m_rtrContent;
    private GridLayoutGroup m_GridLayoutGroup;
    /// <summary>
    /// Snapshot of the content's anchoredPosition, taken before each target is computed.
    /// </summary>
    private Vector3 m_v3CurPos = Vector3.zero;
    private Vector3 m_v3TarPos = Vector3.zero;
    /// <summary>
    /// Set true only while a snap target has just been computed. It is cleared before or as the
    /// tween starts.
    /// </summary>
    private bool m_bScrollState = false;
    /// <summary>
    /// The last chosen item index, starting at 0. MoveToNext steps from this value, so it depends
    /// on the previous snap or step.
    /// </summary>
    private int m_iItemID = 0;
    /// <summary>
    /// Kept so that StopScroll can kill it. A killed DOTween tween does not run its OnComplete, so
    /// AcDoneCallBack fires only when a tween finishes on its own.
    /// </summary>
    private Tween m_twCurMove;
    // 滚动开始、选中项变化、滚动完成时调用的方法
    private Action AcStartCallBack = null;
    private Action<int> AcItemIDCallBack = null;
    private Action<int> AcDoneCallBack = null;

    void Awake()
    {
        m_ScrollRect = transform.GetComponent<ScrollRect>();
        m_rtrContent = m_ScrollRect.content.GetComponent<RectTransform>();
        m_GridLayoutGroup = m_rtrContent.GetComponent<GridLayoutGroup>();
    }

    // 获取有效ItemCount
    private int GetItemCount()
    {
        // Counts only active children, so indices map to active items only.
        int iItemCount = 0;
        for (int i = 0; i < m_rtrContent.childCount; i++)
        {
            GameObject goItem = m_rtrContent.GetChild(i).gameObject;
            if (goItem.activeSelf == true) iItemCount += 1;
        }
        return iItemCount;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Stops any running snap so the tween does not fight the user's drag.
        StopScroll();
        if (AcStartCallBack != null) AcStartCallBack();
    }

    /// <summary>
    /// Runs on every release while the view scrolls horizontally or vertically, so even a tap snaps
    /// to the nearest item.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        // 如果拉动, 则捕捉最近物体
        m_bScrollState = CalTargetPos();

        // 动态跳转
        if (m_bScrollState)
        {
            m_bScrollState = false;
            m_v3CurPos = m_rtrContent.anchoredPosition;
            // A 0.5 s OutBack ease, which overshoots slightly before settling on the target.
            m_twCurMove = m_rtrContent.DOAnchorPos(m_v3TarPos, 0.5f).SetEase(Ease.OutBack).OnComplete(OnTweenDone);
        }
    }

    /// <summary>
    /// 缓移的滚动框的位置调整结束后的回调
    /// </summary>
    private void OnTweenDone()
    {
        if (AcDoneCallBack != null) AcDoneCallBack(m_iItemID);
    }

    /// <summary>
    /// 强制停止缓移
    /// </summary>
    private void StopScroll()
    {
        m_bScrollState = false;
        if (m_twCurMove != null) m_twCurMove.Kill();
    }

    /// <summary>
    /// 设置3种回调
    /// </summary>
    public void SetCallBack(Action AcStartCallBack, Action<int> AcItemIDCallBack, Action<int> AcDoneCallBack)
    {
        // Replaces all three callbacks at once. Any of them may be null, because every call site
        // checks for null first.
        this.AcStartCallBack = AcStartCallBack;
        this.AcItemIDCallBack = AcItemIDCallBack;
        this.AcDoneCallBack = AcDoneCallBack;
    }

    /// <summary>
    /// 计算出当前ScroolRect滚动方向最近的ItemID和目标滚动位置
    /// </summary>
    private bool CalTargetPos()
    {
        int iItemCount = GetItemCount();
        m_v3CurPos = m_rtrContent.anchoredPosition;
        float fItemUnit = 0;
        float fTarget = 0;
        // 横向时,Content在移动
        if (m_ScrollRect.horizontal)
        {
            // One step is a cell width plus the spacing. Sign -1 is used because the content moves
            // to negative x to show later items. Horizontal is checked first, so it wins if both
            // axes are enabled.
            fItemUnit = m_GridLayoutGroup.cellSize.x + m_GridLayoutGroup.spacing.x;
            GetNearest(iItemCount, fItemUnit, -1, ref m_iItemID, ref fTarget);
            m_v3TarPos = m_v3CurPos;
            m_v3TarPos.x = fTarget;
        }
        // 竖向时,Content在移动
        else if (m_ScrollRect.vertical)
        {
            // For the vertical axis, the content moves up to positive y to show later items, hence
            // sign +1.
            fItemUnit = m_GridLayoutGroup.cellSize.y + m_GridLayoutGroup.spacing.y;
            GetNearest(iItemCount, fItemUnit, 1, ref m_iItemID, ref fTarget);
            m_v3TarPos = m_v3CurPos;
            m_v3TarPos.y = fTarget;
        }
        else
        {
            m_bScrollState = false;
            return false;
        }
        // Fires before the tween starts, with the newly chosen index.
        if (AcItemIDCallBack != null) AcItemIDCallBack(m_iItemID);
        return true;
    }

    /// <summary>
    /// 获取当前应该停住的节点
    /// </summary>
    private void GetNearest(int iItemCount, float fItemUnit, int iSign, ref int iItemID, ref float fTarget)
    {
        float fNearest = 0f;
        float fCurPos = m_ScrollRect.horizontal ? m_v3CurPos.x : m_v3CurPos.y;
        for (int i = 0; i < iItemCount; i++)
        {
            // Item i rests at i*iSign*fItemUnit. Example: the unit is 220 and x is -500, so the
            // distances to items 0 to 3 are 500, 280, 60 and 160. Item 2 is chosen, with a target
            // of -440.
            float fDistance = Mathf.Abs(fCurPos - i * iSign * fItemUnit);
            if (i == 0)
            {
                fNearest = fDistance;
                iItemID = 0;
            }
            else if (fDistance < fNearest)
            {
                fNearest = fDistance;
                iItemID = i;
            }
        }
        fTarget = iItemID * iSign * fItemUnit;
        //以下是为了当前项滚动出框后的视口位置调整
        if (iItemCount > 1 && iItemID == 0) fTarget += iSign * 0.2F;
        else if (iItemCount > 1 && iItemID == iItemCount - 1) fTarget += -iSign * 0.2F;
    }

    /// <summary>
    /// 跳转至下一个画面(滑动翻页特效)
    /// </summary>
    public void MoveToNext(bool bNext)
    {
        int iItemCount = GetItemCount();
        m_v3CurPos = m_rtrContent.anchoredPosition;
        float fItemUnit = 0;
        float fTarget = 0;

        // 横向时,Content在移动
        if (m_ScrollRect.horizontal)
        {
            m_bScrollState = true;
            fItemUnit = m_GridLayoutGroup.cellSize.x + m_GridLayoutGroup.spacing.x;
            m_bScrollState = GetNextOrBefore(bNext, iItemCount, fItemUnit, -1, ref m_iItemID, ref fTarget);
            m_v3TarPos = m_v3CurPos;
            m_v3TarPos.x = fTarget;
        }
        // 竖向时,Content在移动
        else if (m_ScrollRect.vertical)
        {
            fItemUnit = m_GridLayoutGroup.cellSize.y + m_GridLayoutGroup.spacing.y;
            m_bScrollState = GetNextOrBefore(bNext, iItemCount, fItemUnit, 1, ref m_iItemID, ref fTarget);
            m_v3TarPos = m_v3CurPos;
            m_v3TarPos.y = fTarget;
        }
        else
        {
            m_bScrollState = false;
            return;
        }
        // Fires even when no step was possible, in which case it reports the unchanged index.
        if (AcItemIDCallBack != null) AcItemIDCallBack(m_iItemID);
        // 动态跳转
        if (m_bScrollState)
        {
            // Kills the previous tween before starting the new one. The state flag was already
            // checked, so clearing it here does not cancel this move.
            StopScroll();
            m_v3CurPos = m_rtrContent.anchoredPosition;
            m_twCurMove = m_rtrContent.DOAnchorPos(m_v3TarPos, 0.75f).SetEase(Ease.OutBack).OnComplete(OnTweenDone);
        }
    }

    /// <summary>
    /// 获取当前滚动节点的下一个节点
    /// </summary>
    private bool GetNextOrBefore(bool bNext, int iItemCount, float fItemUnit, int iSign, ref int iItemID, ref float fTarget)
    {
        if (bNext)
        {
            // Steps to the next item, with a bounds check. Example: with 4 items, index 3 cannot
            // move forward, so the method returns false and nothing moves.
            if (iItemID < 0 || iItemID + 1 >= iItemCount) return false;
            iItemID += 1;
        }
        else
        {
            // Moving back from index 0 is refused.
            if (iItemID < 1) return false;
            iItemID -= 1;
        }
        fTarget = iItemID * iSign * fItemUnit;
        // Applies the same 0.2 offset at the ends that GetNearest uses. Example: going back from
        // index 1 to 0 horizontally gives a target of -0.2.
        if (iItemCount > 1 && iItemID == 0) fTarget += iSign * 0.2F;
        else if (iItemCount > 1 && iItemID == iItemCount - 1) fTarget += -iSign * 0.2F;
        return true;
    }
}
