/*
 * Gives UI panels a show and hide with optional DOTween animation. A subclass registers its root
 * transform, its content transform and an EmShowType through SetSelfAndContent. The root's Image,
 * if any, acts as a backdrop whose original color is saved along with a fully transparent copy.
 * Show activates the root, then plays the entry animation for the chosen type. An animated Hide
 * plays the exit tween and starts DelayHide to deactivate the root once that tween's duration has
 * passed.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelBase : MonoBehaviour
{
    public enum EmShowType
    {
        None,
        // 变黑
        Shadow,
        // 缩放出现 中心缩放
        Scale1,
        // 自定义设置的位置出现
        UpDown
    }
    
    private Transform _trSelf;
    private Transform _trContent;
    private Image _imgBase;
    private Color _ColorOri;
    private Color _ColorEnd;
    
    /// <summary>
    /// Stays true during an animated hide and turns false only when DelayHide finishes.
    /// </summary>
    private bool _bShowState;

    public bool ShowState { get { return _bShowState; }}

    private EmShowType _emShowType;
    
    // 有ScaleAni才需要用此成员
    private Ease _easeScale1Show = DG.Tweening.Ease.OutBack;
    
    private Ease _easeScale1Hide = DG.Tweening.Ease.InBack;
    
    /// <summary>
    /// Off-screen start and on-screen end anchored positions for UpDown. Both default to zero, so
    /// without SetUpDownPos the content does not move.
    /// </summary>
    private Vector2 _v2UpPos = Vector2.zero;
    
    private Vector2 _v2ShowPos = Vector2.zero;
    
    /// <summary>
    /// Must run before Show or Hide; with no root set, those only update the state flag. The
    /// backdrop color is captured once here, so a color with alpha 0.6 makes later fades run
    /// between alpha 0 and 0.6.
    /// </summary>
    protected UIPanelBase SetSelfAndContent(Transform trSelf, Transform trContent, EmShowType emShowType, Ease ease = DG.Tweening.Ease.Linear)
    {
        _trSelf = trSelf;
        _trContent = trContent;
        _emShowType = emShowType;
        if (_trSelf)
        {
            _imgBase = trSelf.GetComponent<Image>();
            if (_imgBase)
            {
                _ColorOri = _imgBase.color;
                _ColorEnd = _ColorOri;
                _ColorEnd.a = 0;
            }
        }
        return this;
    }

    public UIPanelBase SetUpDownPos(Vector2 v2UpPos, Vector2 v2ShowPos)
    {
        _v2UpPos = v2UpPos;
        _v2ShowPos = v2ShowPos;
        return this;
    }

    public UIPanelBase SetScale1Ease(Ease easeShow, Ease easeHide)
    {
        _easeScale1Show = easeShow;
        _easeScale1Hide = easeHide;
        return this;
    }

    public virtual void Show()
    {
        // The root is activated before any tween starts, so the animation plays on a visible
        // panel.
        Show(true);
        switch (_emShowType)
        {
            case EmShowType.None:
                break;
            case EmShowType.Shadow:
                ShowWithShadow();
                break;
            case EmShowType.Scale1:
                ShowContentScale1();
                break;
            case EmShowType.UpDown:
                ShowUpDown();
                break;
            default:
                break;
        }
    }

    public virtual void Hide(bool bHasAni = true)
    {
        if (bHasAni)
        {
            switch (_emShowType)
            {
                case EmShowType.None:
                    Show(false);
                    break;
                case EmShowType.Shadow:
                    HideWithShadow();
                    break;
                case EmShowType.Scale1:
                    HideContentScale1();
                    break;
                case EmShowType.UpDown:
                    HideUpDown();
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Without animation the root is deactivated at once and no tween runs.
            Show(false);
        }
    }

    private void Show(bool bShow)
    {
        if (_trSelf) _trSelf.gameObject.SetActive(bShow);
        _bShowState = bShow;
    }

    IEnumerator DelayHide(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        Show(false);
    }

    private void ShowWithShadow()
    {
        float fTime = 0.5f;
        if (_imgBase)
        {
            _imgBase.color = _ColorEnd;
            // The backdrop is reset to transparent first, then fades back to its saved color over
            // 0.5 seconds.
            ShortcutExtensions46.DOColor(_imgBase, _ColorOri, fTime).SetEase(Ease.Linear);
        }
    }

    private void ShowContentScale1()
    {
        float fTime1 = 0.3f;
        float fTime2 = 0.5f;
        if (_trContent)
        {
            _trContent.localScale = Vector3.zero;
            _trContent.DOScale(Vector3.one, fTime1).SetEase(_easeScale1Show);
        }

        if (_imgBase)
        {
            _imgBase.color = _ColorEnd;
            ShortcutExtensions46.DOColor(_imgBase, _ColorOri, fTime2).SetEase(Ease.Linear);
        }
    }

    private void ShowUpDown()
    {
        float fTime1 = 0.4f;
        float fTime2 = 0.5f;
        if (_trContent)
        {
            // UpDown animates position only, so the scale is set to one rather than tweened.
            _trContent.localScale = Vector3.one;
            RectTransform _rtContent = _trContent.GetComponent<RectTransform>();
            _rtContent.anchoredPosition = _v2UpPos;
            ShortcutExtensions46.DOAnchorPos(_rtContent, _v2ShowPos, fTime1).SetEase(Ease.OutBack);
        }

        if (_imgBase)
        {
            _imgBase.color = _ColorEnd;
            ShortcutExtensions46.DOColor(_imgBase, _ColorOri, fTime2).SetEase(Ease.Linear);
        }
    }

    private void HideWithShadow()
    {
        float fTime = 0.15f;
        if (_imgBase)
        {
            ShortcutExtensions46.DOColor(_imgBase, _ColorEnd, fTime).SetEase(Ease.Linear);
        }
        // The delay equals the tween time, so the root turns off just as the fade to transparent
        // ends.
        StartCoroutine(DelayHide(fTime));
    }

    private void HideContentScale1()
    {
        float fTime = 0.3f;
        if (_trContent)
        {
            _trContent.DOScale(Vector3.zero, fTime).SetEase(_easeScale1Hide);
        }

        if (_imgBase)
        {
            ShortcutExtensions46.DOColor(_imgBase, _ColorEnd, fTime);
        }

        StartCoroutine(DelayHide(fTime));
    }

    private void HideUpDown()
    {
        // ShowUpDown fTime1 = 0.4f,    fTime2 = 0.5f
        float fTime=0.4f;
        // Moves back to the start position with the same 0.4 second duration used for entry; the
        // backdrop fades over that time too, and DelayHide waits for it.
        if (_trContent)
        {
            RectTransform _rtContent = _trContent.GetComponent<RectTransform>();
            ShortcutExtensions46.DOAnchorPos(_rtContent, _v2UpPos, fTime).SetEase(Ease.InBack);
        }

        if (_imgBase)
        {
            ShortcutExtensions46.DOColor(_imgBase, _ColorEnd, fTime);
        }

        StartCoroutine(DelayHide(fTime));
    }

    public bool GetShowState()
    {
        return _bShowState;
    }

    void OnDestroy()
    {
        // Kills the content's tweens so none keep running against a destroyed panel.
        if (_trContent)
        {
            _trContent.DOKill();
        }
    }
}
