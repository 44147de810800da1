/*
 * Function-menu button that reports its UIPanelFunction.EmFuncBtns2 value through a callback when
 * pressed, with an optional dot marker. Each public method runs CheckInit first, so the child
 * lookups happen on first use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIItemFuncBtns2 : MonoBehaviour 
{
	private Button m_btnItem;
	private bool m_bInited = false;

	private Action<UIPanelFunction.EmFuncBtns2> AcClickCallBack;
	private GameObject m_goImgDot;
	private UIPanelFunction.EmFuncBtns2 m_emFuncBtns2;
	private void CheckInit()
	{
		if (m_bInited)
			return;
		m_bInited = true;

		// ImageDot may be absent; m_goImgDot then stays null and ShowDot does nothing.
		Transform trImgDot = transform.FindChild ("ImageDot");
		if (trImgDot != null) {
			m_goImgDot = trImgDot.gameObject;
		}
		m_btnItem = transform.FindChild("Button").GetComponent<Button>();
		m_btnItem.onClick.AddListener(() => OnClick(m_btnItem));
	}

	private void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();
		if (btn == m_btnItem && AcClickCallBack != null)
			AcClickCallBack (m_emFuncBtns2);
	}

	public void Set(UIPanelFunction.EmFuncBtns2 emFuncBtns2, Action<UIPanelFunction.EmFuncBtns2> AcClickCallBack)
	{
		CheckInit ();
		m_emFuncBtns2 = emFuncBtns2;
		this.AcClickCallBack = AcClickCallBack;

		// Set always clears the dot, so ShowDot must be called after Set to show one.
		ShowDot(false);
	}

	public void ShowDot(bool bShow)
	{
		CheckInit ();
		if (m_goImgDot) {
			m_goImgDot.SetActive (bShow);
		}
	}
}
