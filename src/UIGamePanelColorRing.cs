/*
 * Shows a pooled color-ring effect at a player's seat when a fish type has a ring sprite, then
 * deactivates it and returns it to the pool three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGamePanelColorRing : MonoBehaviour
{
    public static UIGamePanelColorRing instance;

    private Transform m_trSelfPanel;



    void Awake()
    {
        if (instance == null) { instance = this; }

        m_trSelfPanel = transform.FindChild("PanelColorRing");
    }
	

    /// <summary>
    /// 检测是否显示彩环
    /// </summary>
    /// <param name="nFishType"></param>
    /// <returns></returns>
    public bool CheckShowColorRing(int nFishType)
    {
        // A fish type qualifies only if its number, as a string, is a key in the ring sprite
        // table.
        return AssetsLoadCtr.s_dtyColorRingFishSp.ContainsKey(nFishType.ToString());
    }

    /// <summary>
    /// 显示彩环
    /// </summary>
    public void ShowColorRing(int nChairID, int nFishType, int nGoldNum)
    {
        // Unknown seats produce nothing.
        if (!GameLogic.s_dtyPlayers.ContainsKey(nChairID))
        { return; }

        Vector3 pos = GameLogic.s_dtyPlayers[nChairID].PosColorRing;

        if (AssetsLoadCtr.s_dtyColorRingFishSp.ContainsKey(nFishType.ToString()))
        {
            GameObject obj = GameObjPoolCtr.instance.GetColorRingFish();
            obj.transform.SetParent(m_trSelfPanel);
            obj.transform.position = pos;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);

            // The last argument tells the ring whether it belongs to the local player.
            obj.GetComponent<UIGameItemColorRingFish>().Set(nFishType, nGoldNum.ToString(), nChairID == GameLogic.s_iSelfChairID);
            // The coroutine runs on this component, so deactivating or destroying it stops the
            // release.
            StartCoroutine(FreeColorRing(obj, 3.0f));
        }
    }

    private IEnumerator FreeColorRing(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        // The object is deactivated before it goes back to the pool, with no extra delay passed.
        obj.SetActive(false);
        GameObjPoolCtr.instance.FreeColorRingFish(obj, 0f);
    }
}
