/*
 * Keeps one background prefab under this object and starts its three parallax layers scrolling at
 * different speeds. Start shows the background for the room ID minus one, e.g. room 1 loads
 * "Game/BackGround0".
 */
using UnityEngine;

public class BGControl : MonoBehaviour
{
    public static BGControl instance;
    private int defultBGID = 0;
    private int currentBGID = 0;

	private int m_nLayerCount = 3; //总共有几层背景
	private float[] m_fLayerSpeed = { 0.6f, 1.2f, 1.8f };
	private float[] m_fIntervalDis = { -0.3f, -0.3f, 100f };

    void Awake()
    {
        instance = this;

        //加载可变背景
        currentBGID = defultBGID;
    }

    // Use this for initialization
    void Start()
    {
        ShowBg(DataStorage.RoomInIslandID-1);
    }

    public void ShowBg(int nBgID)
    {
        // The instance is named after its prefab, so asking again for the ID already shown does
        // nothing; when the fallback prefab was used, the name differs and the background is
        // rebuilt.
        if(transform.FindChild("BackGround" + nBgID)){
            return;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tSelfNow = transform.GetChild(i);
            if (tSelfNow) {
                GameObject.Destroy(tSelfNow.gameObject);
            }
        }
        GameObject Prefab = AssetsLoadCtr.GetPrefab("Game/BackGround" + nBgID);      
        if (Prefab == null) {
            Prefab = AssetsLoadCtr.GetPrefab("Game/BackGround0");
        }
        if (Prefab)
        {
            GameObject go_GoNow = GameObject.Instantiate(Prefab) as GameObject;
            go_GoNow.name = Prefab.name;
            go_GoNow.transform.SetParent(transform);
            go_GoNow.transform.localScale = Vector3.one;
            go_GoNow.transform.localPosition = Vector3.zero;

            go_GoNow.SetActive(true);
			// BgLayer1 to BgLayer3 must each exist in the prefab; layer i gets the i-th speed and
			// gap.
			for (int i = 0; i < m_nLayerCount; i++) {
				Transform trLayer = go_GoNow.transform.FindChild ("BgLayer" + (i + 1));
				BgLoopMove BLmove = Util.AddAnyComponent<BgLoopMove> (trLayer.gameObject);
				BLmove.StartMove (m_fLayerSpeed[i], m_fIntervalDis[i]);
			}
        }
    }
}
