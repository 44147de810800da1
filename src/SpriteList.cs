/*
 * Shows an integer as a row of digit images taken from the object's direct children, and plays
 * DOTween animations on that row. Init caches each child's RectTransform and Image as the
 * available slots. SetNum and SetNumEx fill slots from a sprite dictionary keyed by digit or sign
 * text, hide the unused slots and call ListToLine to place the used ones. ShowAni1 and ShowAni3
 * destroy the object after playing. ShowAni2 bounces the slots filled last, counted in
 * m_iEffectNum, and StopAni2 can stop it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自动填充Sprite的组件
/// </summary>
public class SpriteList : MonoBehaviour {
    /// <summary>
    /// 列表顺延方式
    /// </summary>
    public enum EmListType
    {
        /// <summary>
        /// Left lays slots rightward from m_v2StartPos, Center centres the row on it, and Right
        /// ends the last slot on it; see ListToLine.
        /// </summary>
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// 列表顺延方式
    /// </summary>
    public EmListType m_emListType = EmListType.Center;
    /// <summary>
    /// 总数字长度
    /// </summary>
    private int m_iTotalCount;
    /// <summary>
    /// 图片组件
    /// </summary>
    private Image[] m_spNum;
    /// <summary>
    /// 转换组件
    /// </summary>
    private RectTransform[] m_rtrNum;

    private Animator m_aniSelf;
    /// <summary>
    /// 作为计算起始点的坐标(中点或最右侧等)
    /// </summary>
    public Vector2 m_v2StartPos;
    /// <summary>
    /// 数字之间偏移量
    /// </summary>
    public float m_fPix;

    /// <summary>
    /// 是否已初始化
    /// </summary>
    private bool m_bInit = false;

    /// <summary>
    /// Number of slots filled by the latest SetNum or SetNumEx call; ShowAni2 animates only these.
    /// </summary>
    private int m_iEffectNum;
    /// <summary>
    /// 当前动画
    /// </summary>
    private Sequence m_seqCur;

    /// <summary>
    /// Called once ShowAni2's sequence completes.
    /// </summary>
    private Action m_acCallBack;

    private void Awake()
    {
        // Init runs here, and SetNum or SetNumEx also run it if they are called before Awake.
        Init();
    }

    // Use this for initialization
    void Start ()
    {
       
    }

    void Init()
    {
        m_bInit = true;
        // Every direct child is one slot, indexed in hierarchy order, and each child needs a
        // RectTransform and an Image.
        m_iTotalCount = transform.childCount;
        m_spNum = new Image[m_iTotalCount];
        m_rtrNum = new RectTransform[m_iTotalCount];
        for (int i=0;i<m_iTotalCount;i++)
        {
            m_rtrNum[i] = transform.GetChild(i).GetComponent<RectTransform>();
            m_spNum[i] = m_rtrNum[i].GetComponent<Image>();
            m_rtrNum[i].gameObject.SetActive(true);         
        }
        m_aniSelf = transform.GetComponent<Animator>();      
    }

    /// <summary>
    /// 设置数字
    /// </summary>
    /// <param name="iNum"></param>
    public void SetNum(int iNum, Dictionary<string, Sprite> dtySprite)
    {
        if (!m_bInit)
        {
            Init();
        }
        int iNumLength = iNum.ToString().Length;
        // With 4 slots and 12345, the length 5 exceeds 4, so 9999 is shown in all four slots.
        if (iNumLength > m_iTotalCount)//超出位数处理
        {
            iNumLength = m_iTotalCount;
            //这里默认全部显示9
            iNum = (int)Mathf.Pow(10, (m_iTotalCount)) - 1;
        }
        m_iEffectNum = iNumLength;

        // Slots past the used length are hidden but keep their old sprites.
        for (int i = iNumLength; i < m_iTotalCount; i++)
        {
            m_spNum[i].enabled = false;
        }

        for (int i = 0; i < iNumLength; i++)
        {
            // Digits are taken from the right, so 407 puts 7 in slot 2, 0 in slot 1 and 4 in slot
            // 0; a digit with no sprite leaves its slot unchanged.
            int iCurBit = iNum % 10;
            string sBit = iCurBit.ToString();
            if (dtySprite.ContainsKey(sBit))
            {
                m_spNum[iNumLength - (i + 1)].sprite = dtySprite[sBit];
                m_spNum[iNumLength - (i + 1)].enabled = true;
            }
            iNum /= 10;
        }
        ListToLine(iNumLength);
    }

    /// <summary>
    /// 设置数字知道Sprite
    /// </summary>
    /// <param name="iNum"></param>
    public void SetNumEx(int iNum, Dictionary<string, Sprite> dtySprite)
    {
        if (!m_bInit)
        {
            Init();
        }

        int iNumLength = iNum.ToString().Length;

        // Slot 0 holds the sign, so with 5 slots and 123 the length is 4: slot 0 shows "+", and
        // slots 1 to 3 show "1", "2" and "3".
        int iTotalLength = iNumLength + 1;//包括符号在内一共需要这么多
        if (iTotalLength > m_iTotalCount)//超出位数处理
        {
            // When the signed text does not fit, one slot fewer than available is used, and the
            // value becomes all nines with the original sign.
            iTotalLength = m_iTotalCount-1;
            //这里默认全部显示9
            iNum = (iNum < 0 ? -1 : 1) * ((int)Mathf.Pow(10, (iNumLength)) - 1);
        }
        m_iEffectNum = iTotalLength;
        for (int i = iTotalLength; i < m_iTotalCount; i++)
        {
            m_spNum[i].enabled = false;
        }

        //符号
        string sSign = string.Empty;
        // Mathf.Sign returns 1 for zero, so 0 is shown with "+".
        if (Mathf.Sign(iNum)>=0)//+
        {
            sSign = "+";
        }
        else//-
        {
            sSign = "-";
        }
        if (dtySprite.ContainsKey(sSign))
        {
            m_spNum[0].sprite = dtySprite[sSign];
            m_spNum[0].enabled = true;
        }

        //基础数字
        for (int i = 1; i < iTotalLength; i++)
        {
            // Math.Abs is needed because C# keeps the sign in a remainder: -47 % 10 is -7.
            int iCurBit = Math.Abs(iNum % 10);
            string sBit = iCurBit.ToString();
            if (dtySprite.ContainsKey(sBit))
            {
                m_spNum[iTotalLength - i].sprite = dtySprite[sBit];
                m_spNum[iTotalLength - i].enabled = true;
            }
            iNum /= 10;
        }
        ListToLine(iTotalLength);
    }


    /// <summary>
    /// With m_fPix 10 and 3 slots, Left places them at x offsets 0, 10 and 20, Center at -10, 0 and
    /// 10, and Right at -20, -10 and 0, each added to m_v2StartPos.
    /// </summary>
    private void ListToLine(int iTotalLength)
    {
        for (int i = 0; i < iTotalLength; i++)
        {
            switch (m_emListType)
            {
                case EmListType.Left:
                    m_rtrNum[i].anchoredPosition = m_v2StartPos + new Vector2(m_fPix * i, 0f);
                    break;
                case EmListType.Center:
                    m_rtrNum[i].anchoredPosition = m_v2StartPos + new Vector2(-m_fPix / 2f * (iTotalLength - 1) + m_fPix * i, 0f);
                    break;
                case EmListType.Right:
                    m_rtrNum[i].anchoredPosition = m_v2StartPos + new Vector2(-m_fPix * (iTotalLength - i - 1), 0f);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 缩放动画
    /// </summary>
    public void ShowAni3()
    {
        // Grows from 0.3 to full scale in 0.3 s with an overshooting ease; the object is destroyed
        // 1 s after the call whatever the tween is doing.
        Vector2 v2Orig = new Vector3(0.3f, 0.3f);
        Vector2 v2Target = new Vector2(1, 1);
        transform.localScale = v2Orig;
        float fTime = 0.3f;
        Tweener tsc = transform.DOScale(v2Target, fTime).SetEase(Ease.OutBack);
        GameObject.Destroy(gameObject, 1f);
    }

    /// <summary>
    /// 上升动画
    /// </summary>
    public void ShowAni1()
    {
        Vector2 v2Orig = new Vector3(0.5f, 0.5f);
        Vector2 v2Target = new Vector2(1, 1);
        transform.localScale = v2Orig;
        float fUpTime = 0.2f;
        float fWaitTime = 0.5f;
        float fDownTime = 0.3f;
        Sequence seq = DOTween.Sequence();
        // Both target heights are fixed at call time, so after a random delay of up to 0.1 s the
        // object rises 5 units while growing, waits 0.5 s, then rises to 10 units above its start
        // while shrinking, and is destroyed.
        Tweener tpUp = transform.DOMoveY(transform.position.y + 5, fUpTime);
        Tweener tpDown = transform.DOMoveY(transform.position.y + 10, fDownTime);
        Tweener tsUp = transform.DOScale(v2Target, fUpTime);
        Tweener tsDown = transform.DOScale(v2Orig, fDownTime);
        seq.AppendInterval(UnityEngine.Random.Range(0f, 0.1f));
        seq.Append(tpUp);
        seq.Join(tsUp);
        seq.AppendInterval(fWaitTime);
        seq.Append(tpDown);
        seq.Join(tsDown);
        seq.OnComplete(delegate () {
            AniDone();
        });        
    }

    /// <summary>
    /// 上下起伏动画
    /// </summary>
    public void ShowAni2(Action acCallBack = null)
    {
        // Kills any running bounce first so that two sequences never move the same slots at once.
        if (m_seqCur != null)
        {
            m_seqCur.Kill();
        }
        this.m_acCallBack = acCallBack;
        m_seqCur = DOTween.Sequence();
        m_seqCur.AppendInterval(0.5f);
        int iLoopCount = 2;
        // Two passes bounce the used slots one after another by index, 20 units for 0.3 s each,
        // with a 0.3 s pause after each pass; with 3 slots the sequence lasts 0.5 + 2 × (0.9 +
        // 0.3) = 2.9 s.
        for (int i = 0; i < iLoopCount; i++)
        {
            for (int j = 0; j < m_iEffectNum; j++)
            {
                Vector3 v3 = m_rtrNum[j].localPosition;
                Tween tp = m_rtrNum[j].DOLocalJump(v3,20,1,0.3f);
                m_seqCur.Append(tp);
            }
            m_seqCur.AppendInterval(0.3f);
        }
        m_seqCur.OnComplete(delegate () {
            Ani2DoneCallBack();
        });
    }

    private void Ani2DoneCallBack()
    {
        // The field is cleared before the callback runs, so the callback may start a new ShowAni2.
        m_seqCur = null;
        if (m_acCallBack != null)
        {
            m_acCallBack();
        }
    }

    /// <summary>
    /// 结束动画
    /// </summary>
    public void StopAni2()
    {
        if (m_seqCur != null)
        {
            // Kill does not complete the sequence, so Ani2DoneCallBack and the stored callback do
            // not run.
            m_seqCur.Kill();
            m_seqCur = null;
        }
    }

    private void AniDone()
    {
        GameObject.Destroy(gameObject);
    }
}
