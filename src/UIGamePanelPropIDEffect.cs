/*
 * Spawns a short-lived copy of the hidden item at a position picked by seat, puts the prop's icon
 * on it, scales it up from zero while fading it out, and destroys it when both tweens end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes the icon of a prop someone used: at the prop button for the local seat, at the seat's
/// OtherpropIDTarPos for the others.
/// </summary>
public class UIGamePanelPropIDEffect : MonoBehaviour
{
    const string TAG = "UIGamePanelPropIDEffect-> ";

    public static UIGamePanelPropIDEffect instance;

    private GameObject m_goItemModel;
    /// <summary>
    /// One duration drives the scale tween, the fade tween and the Destroy delay, so the clone is
    /// removed exactly as both animations finish.
    /// </summary>
    private float m_fShowTime = 1f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_goItemModel = transform.FindChild("PanelPropIDEffect/Item").gameObject;
        m_goItemModel.SetActive(false);
    }

    public void CreatPropIDEffect(int nPropID, int nChairID)
    {
        // Unknown seats return before anything is cloned.
        if (!GameLogic.s_dtyPlayers.ContainsKey(nChairID))
        {
            return;
        }
        Vector3 v3Pos = nChairID == GameLogic.s_iSelfChairID ? UIGamePanelProp.instance.GetPropPos(nPropID) : GameLogic.s_dtyPlayers[nChairID].GetOtherPropPos();
        // A zero vector is read as no place to show the icon, so nothing is created.
        if (v3Pos == Vector3.zero)
        {
            return;
        }
        GameObject goItem = UtilExtension.CloneItem(m_goItemModel);
        goItem.transform.position = v3Pos;
        Image imgIcon = goItem.GetComponent<Image>();
        Util.MatchingSpriteFromDty(imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        goItem.transform.localScale = Vector3.zero;
        // OutBack overshoots on the way to 1.5x, while the InExpo fade keeps the icon mostly
        // opaque until near the end.
        goItem.transform.DOScale(Vector3.one * 1.5f, m_fShowTime).SetEase(Ease.OutBack);
        imgIcon.DOFade(0f, m_fShowTime).SetEase(Ease.InExpo);
        Destroy(goItem, m_fShowTime);
    }
}
