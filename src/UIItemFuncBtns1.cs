/*
 * Reports a stored function-button value through a caller-supplied callback when the child
 * "Button" is clicked; Set must run first, since it wires the button and caches its Animation.
 */
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;

public class UIItemFuncBtns1 : MonoBehaviour {

	Button m_btnItem;

	bool m_bInited = false;

	void CheckInit()
	{
		// Prevents repeated Set calls from adding duplicate click listeners.
		if (m_bInited)
		{
			return;
		}

		m_bInited = true;

		m_btnItem = transform.FindChild("Button").GetComponent<Button>();
		m_btnItem.onClick.AddListener(delegate {
			OnClick (m_btnItem);
		});

		m_aniButton = m_btnItem.GetComponent<Animation>();
	}

	void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();

		// Without a callback from Set, a click only plays the key sound.
		if (btn == m_btnItem && AcClickCallBack != null)
		{
			AcClickCallBack (m_emFuncBtns1);
		}
	}

	System.Action<UIPanelFunction.EmFuncBtns1> AcClickCallBack;
	UIPanelFunction.EmFuncBtns1 m_emFuncBtns1;

	Animation m_aniButton = null;

	public void Set(UIPanelFunction.EmFuncBtns1 emFuncBtns1, System.Action<UIPanelFunction.EmFuncBtns1> AcClickCallBack)
	{
		CheckInit();

		m_emFuncBtns1 = emFuncBtns1;
		this.AcClickCallBack = AcClickCallBack;
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive (bShow);
	}

	public void PlayAniJump()
	{
		// The indexer gives null when no "ButtonJump" clip exists.
		if (m_aniButton != null && m_aniButton ["ButtonJump"])
		{
			m_aniButton.Play ("ButtonJump", PlayMode.StopAll);
		}
	}
}
