/*
 * Shows a random line from the loaded fish dialog table in a speech bubble that follows this
 * object's clone fish and hides after Constant.s_fDialogExistTime seconds. ShowFishDialog clones
 * the template bubble once per component, sizes it to the text and restarts the hide coroutine.
 * Update then moves the bubble every frame while it is shown, and OnDestroy destroys the clone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FishDialogCtr : MonoBehaviour 
{
	int 	m_iFishDialogCount;
	bool 	m_bDialogShowed = false;
	GameObject	m_goFishDialog = null;
	Vector3		m_v3FishDialogPos = Vector3.zero;
	RectTransform m_rtrFishDialog = null;
	Text 		m_txDialogText = null;
	float		m_fDialogPosZ = 0;
	CloneFishCtr m_CloneFishCtr = null;

	int 	m_nMaxCountALine = 10;
	float	m_fAddHeightPerLine = 20;
	float 	m_fStartHeight = 80;

	void	Awake()
	{
		// Cached once here; ShowFishDialog draws an index in 0..count-1 and does nothing when that
		// index is not a key of the table.
		m_iFishDialogCount = AssetsLoadCtr.s_dtyFishDialog.Count;
	}

	void	Start () 
	{
	}
	
	void	Update () 
	{
		RefreshFishDialogPos();
	}

	
	public void		ShowFishDialog()
	{
		if (m_iFishDialogCount < 1)
		{
			return;
		}
		int index = Random.Range(0, m_iFishDialogCount);
		// 如果存在该对话，则添加动画使其出现
		if (AssetsLoadCtr.s_dtyFishDialog.ContainsKey(index) )
		{
			// Stopping the earlier timer first means a repeated call restarts the full display
			// time instead of hiding the new text early.
			StopCoroutine("DelayHideFishDialog");
									// 如果没有对话 则复制
			if (m_goFishDialog == null)
			{
				GameObject 	goDialogTemp = GameLogic.instance.m_goFishDialog;
				m_goFishDialog = (GameObject)GameObject.Instantiate(goDialogTemp );
				m_rtrFishDialog = ((RectTransform)m_goFishDialog.GetComponent<RectTransform>());
				m_rtrFishDialog.SetParent(goDialogTemp.transform.parent);
				// Remembers the clone's world z so RefreshFishDialogPos moves the bubble only in x
				// and y.
				m_fDialogPosZ = m_rtrFishDialog.position.z;
				m_rtrFishDialog.localScale = Vector3.one;
				m_txDialogText = ((Text)m_rtrFishDialog.FindChild("Text").GetComponent<Text>());
			}

			string 	curFishDialog	= AssetsLoadCtr.s_dtyFishDialog[index];
			int 	dialogLen = curFishDialog.Length;
										// 显示文本值
			m_txDialogText.text = curFishDialog;
										// 计算高度
			m_rtrFishDialog.sizeDelta = new Vector2(m_rtrFishDialog.sizeDelta.x , m_fStartHeight+ m_fAddHeightPerLine * ((dialogLen-1)/m_nMaxCountALine));
			// Parks the bubble off to the side at x -1000 until RefreshFishDialogPos places it
			// next to the fish.
			m_rtrFishDialog.localPosition = new Vector3(-1000,0,0);
			m_goFishDialog.SetActive(true);
			m_bDialogShowed = true;
			StartCoroutine("DelayHideFishDialog");
		}
	}
	
	IEnumerator		DelayHideFishDialog()
	{
		yield return new WaitForSeconds(Constant.s_fDialogExistTime);
		m_bDialogShowed = false;
		if (m_goFishDialog)
		{
			m_goFishDialog.SetActive(false);
		}
	}

	void		RefreshFishDialogPos()
	{
		if (m_bDialogShowed && m_rtrFishDialog != null)
		{
			if (m_CloneFishCtr == null)
			{
				m_CloneFishCtr = transform.GetComponent<CloneFishCtr>();
			}
			m_v3FishDialogPos = m_CloneFishCtr.GetCloneGoPos();
			// Places the bubble 10 units above the clone fish's position.
			m_v3FishDialogPos.y += 10;		// 离鱼附近10个位置
			m_v3FishDialogPos.z = m_fDialogPosZ;
			m_rtrFishDialog.position = m_v3FishDialogPos;
		}

	}

	void		OnDestroy()
	{
		if (m_goFishDialog)
		{
			GameObject.Destroy(m_goFishDialog);
		}
	}
}
