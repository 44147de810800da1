/*
 * Shows one mail attachment. Set draws the prop icon by prop ID and the count as "x" plus the
 * number, e.g. 5 gives "x5". SetGetState toggles the claimed marker and relies on Set having
 * resolved the child references first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemMailItem : MonoBehaviour 
{
	public bool GetState { get; set; }

	private Image m_imgIcon;
	private Text m_txCount;
	private GameObject m_goGetState;

	private bool m_bInited = false;

	private void CheckInit()
	{
		if (m_bInited)
			return;
		m_bInited = true;

		m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
		m_txCount = transform.FindChild("TextCount").GetComponent<Text>();
		m_goGetState = transform.FindChild("ImageGot").gameObject;
	}

	public void Set(int nItemID, int nPropID, int nCount, bool bGetState)
	{
		CheckInit ();

		Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
		m_txCount.text = "x" + nCount.ToString();
	}

	public void SetGetState(bool bGet)
	{
		GetState = bGet;
		m_goGetState.SetActive(bGet);
	}
}
