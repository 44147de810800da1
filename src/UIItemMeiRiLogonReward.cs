/*
 * One day tile of a daily login reward. Set shows the day label, hands the reward number string to
 * a ChildList to draw with gold-number sprites, and applies a claim state. ChangeGetState can be
 * called again later to move the tile to another state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemMeiRiLogonReward : MonoBehaviour 
{
    public enum EmGetState
    {
        /// <summary>
        /// The enum values double as background sprite keys: GOT is "0", WAITTOGET "1" and NOTGET
        /// "2".
        /// </summary>
        GOT = 0,
        WAITTOGET,
        NOTGET,
    }

    private bool m_bInited = false;
	private EmGetState m_emGetState = EmGetState.NOTGET;
	private ChildList m_ChildList;
	private GameObject m_goImageBox;
	private GameObject m_goImageCover;
	private Text m_txDay;
	private Image m_imgBg;

    void Awake () {
        CheckInit();
	}

	private void CheckInit()
	{
		if (m_bInited)
			return;
		m_bInited = true;

		m_ChildList = transform.FindChild ("PanelGoldNum").GetComponent<ChildList> ();
		m_goImageBox = transform.FindChild("ImageBox").gameObject;
		m_goImageCover = transform.FindChild("ImageCover").gameObject;
		m_txDay = transform.FindChild ("TextDay").GetComponent<Text>();
		m_imgBg = transform.FindChild("ImageBg").GetComponent<Image>();
	}

	public void Set(uint uDay, string sNums, EmGetState emGetState)
	{
		CheckInit ();
		// E.g. day 3 shows "第3天".
		m_txDay.text = "第"+ uDay +"天";
		m_ChildList.SetList(sNums, AssetsLoadCtr.s_dtyRoomGoldNumSp);
		ChangeGetState(emGetState);
    }

	public void ChangeGetState(EmGetState emGetState)
	{
		m_emGetState = emGetState;
		Util.MatchingSpriteFromDty(m_imgBg, ((int)emGetState).ToString(), AssetsLoadCtr.s_dtyMeiRiLoginRewardBgSp);
		switch (emGetState)
		{
		// A claimed day shows the cover, the day still waiting to be claimed shows the box, and
		// unreached days show neither; each state also sets its own text colour.
		case EmGetState.GOT:
			m_goImageBox.SetActive (false);
			m_goImageCover.SetActive (true);
            m_txDay.color = new Color(0.51f, 0.17f, 0.886f);
			break;
		case EmGetState.WAITTOGET:
			m_goImageBox.SetActive (true);
			m_goImageCover.SetActive (false);
            m_txDay.color = new Color(0.7f, 0.32f, 0.035f);
			break;
		case EmGetState.NOTGET:
			m_goImageBox.SetActive (false);
			m_goImageCover.SetActive (false);
            m_txDay.color = new Color(0.016f, 0.345f, 0.733f);
			break;
		default:
			break;
		}
	}
}
