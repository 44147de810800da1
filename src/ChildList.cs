/*
 * Shows a string on this object's child Images, one character per child, by looking each character
 * up in a sprite dictionary. SetList first grows the child set by cloning the first child when the
 * string is longer, then hides the children past the string's end. CheckInit runs lazily, so
 * SetList works even before Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChildList : MonoBehaviour {
    
    private const string TAG = "ChildList-> ";
	private List<Image> m_liChild;
    
    private bool m_bInited = false;

    public int MaxLength
    {
        get
        {
            return m_liChild == null ? 0 : m_liChild.Count;
        }
    }

    void Awake()
    {
        CheckInit();
    }

	void CheckInit () {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_liChild = new List<Image>();
		int nLen = this.transform.childCount;
		for (int i=0;i<nLen;i++){
			m_liChild.Add(this.transform.GetChild(i).GetComponent<Image>());
		}
	}
	
	public void SetList(string sNum,Dictionary<string,Sprite> dtySprite){
        CheckInit();
        // Growth happens only when at least one child exists to clone; with no children the length
        // check below logs and returns. For example, "1234" with two children adds two inactive
        // clones, giving four slots.
        CheckCount(sNum.Length);
        if (sNum.Length > m_liChild.Count)
        {
            Debug.Log(TAG + "位数超限：sNum:" + sNum + "   父对象：" + this.transform.name);
            return;
        }

        for (int i = sNum.Length; i < m_liChild.Count; i++)
        {
            m_liChild[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < sNum.Length; i++)
        {
            m_liChild[i].enabled = true;
			string sIndex = sNum.Substring(i,1);
			// A character with no sprite keeps the slot's previous sprite and active state, so a
			// fresh clone stays hidden.
			if(dtySprite.ContainsKey(sIndex)){
				m_liChild[i].sprite = dtySprite[sIndex];
                m_liChild[i].gameObject.SetActive(true);
			}else{
                Debug.Log(TAG + "未找到sprite：" + sIndex + "   父对象：" + this.transform.name);
			}
		}
	}

    private void CheckCount(int nTargetCount)
    {
        if (m_liChild.Count > 0 && m_liChild.Count < nTargetCount)
        {
            for (int i = m_liChild.Count; i < nTargetCount; i++)
            {
                GameObject go = GameObject.Instantiate(m_liChild[0].gameObject);
                go.SetActive(false);
                go.transform.SetParent(this.transform);
                go.transform.localScale = Vector3.one;
            }
            // The list is rebuilt from the transform's children in order, so clones, appended last
            // by SetParent, take the higher indices.
            m_liChild.Clear();
            int nLen = this.transform.childCount;
            for (int i = 0; i < nLen; i++)
            {
                m_liChild.Add(this.transform.GetChild(i).GetComponent<Image>());
            }
        }
    }
}
