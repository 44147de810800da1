/*
 * Builds a composite fish group: one main fish and up to four child fish are taken from
 * GameObjPoolCtr by name, parented under the "FishBody" child, and then pinned every frame at
 * fixed offsets around that body. SetAddObj must run first. It fetches the fish, records the
 * layout in m_emFishType and sets m_bstart, which lets Update start calling RefreshAddObjPos. The
 * layout decides both how many child slots are filled and which offset table is read.
 * DestroyAddObj, also run from OnDestroy, destroys the main fish and every filled child slot.
 */
using UnityEngine;
using DG.Tweening;

public class AddFishCtr : MonoBehaviour
{
    /// <summary>
    /// Gates per-frame positioning. It is set only at the end of SetAddObj, so an early return
    /// there leaves the group unpositioned.
    /// </summary>
    bool m_bstart;
    /// <summary>
    /// Each layout has its own offset table and child count below.
    /// </summary>
    public enum EmFishType
    {
        SameFourFish = 0,                                        //4个同等大小的鱼
        OneAndTwo = 1,                                              //主体大鱼两个小鱼
        OneAndThree = 2,                                          //缩体大鱼三个小鱼
        OneAndFour = 3,                                            //中央大鱼四个鱼
    }

    /// <summary>
    /// Layout from the last SetAddObj call, read every frame by RefreshAddObjPos.
    /// </summary>
    AddFishCtr.EmFishType m_emFishType;

    Transform m_trMainFish;

    GameObject m_goMainfish;
    /// <summary>
    /// Child slots. Only OneAndFour fills all four; the other layouts fill fewer, and unfilled
    /// slots stay null.
    /// </summary>
    GameObject[] m_gochildfish = new GameObject[4];

    /// <summary>
    /// The "FishBody" child, whose world position and rotation drive all placement.
    /// </summary>
    Transform m_trParent;
    Transform[] m_trChildFish = new Transform[4];

    /// <summary>
    /// Multiplies every offset table below. It is static so the field initializers can use it, e.g.
    /// (-10,0,0) becomes (-15,0,0).
    /// </summary>
    static float scale = 1.5f;

    Vector3 m_v3MainAddPoint = new Vector3(10, 10, 10);
    /// <summary>
    /// OneAndTwo: entries 0 and 1 are the two children, and entry 2 puts the main fish at the
    /// body's own position.
    /// </summary>
    Vector3[] m_v3ChildAddPoint1_2 =
    {
        new Vector3(-10,0,0)*scale,
        new Vector3(10,0,0)*scale,
        new Vector3(0,0,0)*scale,
    };

    /// <summary>
    /// OneAndThree: entries 0-2 are children and entry 3 is the main fish. For example, entry 0
    /// scales to (0,22.5,0) and entry 1 to (-12.99,0,0).
    /// </summary>
    Vector3[] m_v3ChildAddPoint1_3 =
    {
        new Vector3(0, 15, 0)*scale,
        new Vector3(-8.66f, 0, 0) *scale,
        new Vector3(8.66f, 0, 0) *scale,
        new Vector3(0, 5, 0) *scale,
    };

    /// <summary>
    /// OneAndFour: after scaling, the four children sit at (±7.5,±7.5,0) and entry 4 puts the main
    /// fish at the center.
    /// </summary>
    Vector3[] m_v3ChildAddPoint1_4 =
    {
        new Vector3(-5, 5, 0)*scale,
        new Vector3(5, 5, 0)*scale,
        new Vector3(5, -5, 0)*scale,
        new Vector3(-5, -5, 0)*scale,
        new Vector3(0,0,0)*scale,
    };

    /// <summary>
    /// SameFourFish: entries 0-2 are children and entry 3 is used by the main fish, so the four
    /// fish take the corners, with the main fish at (15,15,0).
    /// </summary>
    Vector3[] m_v3ChildAddPointSame4 =
    {
        new Vector3(-10,-10,0)*scale,
        new Vector3(10,-10,0)*scale,
        new Vector3(-10,10,0)*scale,
        new Vector3(10,10,0)*scale,
    };


    void Awake()
    {
    }

    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // Skipped until SetAddObj completes, since the fish transforms are not set before then.
        if (m_bstart)
        {
            RefreshAddObjPos();
        }

    }

    void OnDestroy()
    {
        // Lets the fetched fish go away together with this object.
        DestroyAddObj();
    }


    /// <summary>
    /// Names the main fish "Fish"+mainfishtype (7 gives "Fish7") and each child
    /// "Fish"+childfishtye, then parents them under FishBody and activates them. If a child is
    /// missing from the pool, it logs and returns at once. Children fetched before that stay
    /// parented and active, but m_bstart stays false, so nothing is positioned. A missing main fish
    /// is not fatal; the group is then built without it.
    /// </summary>
    public void SetAddObj(EmFishType emObjType, byte mainfishtype, byte childfishtye)
    {
        string str = string.Empty;

        // Looked up again on each call. It must exist, because RefreshAddObjPos reads it every
        // frame.
        m_trParent = transform.FindChild("FishBody");

        str = "Fish" + mainfishtype;
        str = str.Trim();
        m_goMainfish = GameObjPoolCtr.instance.GetFish(str);

        if (m_goMainfish)
        {
            m_goMainfish.transform.SetParent(m_trParent);
            m_trMainFish = m_goMainfish.transform;
            m_goMainfish.SetActive(true);
        }

        switch (emObjType)
        {
            case EmFishType.SameFourFish:
                m_emFishType = EmFishType.SameFourFish;
                // Only three children here, because the main fish fills the fourth corner.
                for (int i = 0; i < 3; i++)
                {
                    string strFish = string.Empty;
                    strFish = "Fish" + childfishtye;
                    strFish = strFish.Trim();
                    m_gochildfish[i] = GameObjPoolCtr.instance.GetFish(strFish);

                    if (!m_gochildfish[i])
                    {
                        Debug.Log("Error fish not found！！type:" + strFish);
                        return;
                    }

                    if (m_gochildfish[i])
                    {
                        m_gochildfish[i].transform.SetParent(m_trParent);
                        m_trChildFish[i] = m_gochildfish[i].transform;
                        m_gochildfish[i].SetActive(true);
                    }
                }
                break;
            case EmFishType.OneAndTwo:
                m_emFishType = EmFishType.OneAndTwo;
                // Two children flank the main fish.
                for (int i = 0; i < 2; i++)
                {
                    string strFish = string.Empty;
                    strFish = "Fish" + childfishtye;
                    strFish = strFish.Trim();
                    m_gochildfish[i] = GameObjPoolCtr.instance.GetFish(strFish);
                    if (!m_gochildfish[i])
                    {
                        Debug.Log("Error fish not found！！type:" + strFish);
                        return;
                    }

                    m_gochildfish[i].transform.SetParent(m_trChildFish[i]);
                    if (m_gochildfish[i])
                    {
                        m_gochildfish[i].transform.SetParent(m_trParent);
                        m_trChildFish[i] = m_gochildfish[i].transform;
                        m_gochildfish[i].SetActive(true);
                    }
                }
                break;

            case EmFishType.OneAndThree:
                m_emFishType = EmFishType.OneAndThree;
                // Three children around the main fish.
                for (int i = 0; i < 3; i++)
                {
                    string strFish = string.Empty;
                    strFish = "Fish" + childfishtye;
                    strFish = strFish.Trim();
                    m_gochildfish[i] = GameObjPoolCtr.instance.GetFish(strFish);

                    if (!m_gochildfish[i])
                    {
                        Debug.Log("Error fish not found！！type:" + strFish);
                        return;
                    }

                    if (m_gochildfish[i])
                    {
                        m_gochildfish[i].transform.SetParent(m_trParent);
                        m_trChildFish[i] = m_gochildfish[i].transform;
                        m_gochildfish[i].SetActive(true);
                    }
                }
                break;
            case EmFishType.OneAndFour:
                m_emFishType = EmFishType.OneAndFour;

                // Four children, filling every slot.
                for (int i = 0; i < 4; i++)
                {
                    string strFish = string.Empty;
                    strFish = "Fish" + childfishtye;
                    strFish = strFish.Trim();
                    m_gochildfish[i] = GameObjPoolCtr.instance.GetFish(strFish);
                    if (!m_gochildfish[i])
                    {
                        Debug.Log("Error fish not found！！type:" + strFish);
                        return;
                    }
                    if (m_gochildfish[i])
                    {
                        m_gochildfish[i].transform.SetParent(m_trParent);
                        m_trChildFish[i] = m_gochildfish[i].transform;
                        m_gochildfish[i].SetActive(true);
                    }
                }
                break;
            default:
                break;
        }
        // Reached only when every requested child was found.
        m_bstart = true;
    }

    /// <summary>
    /// Puts each fish at FishBody's world position plus its table offset, and copies FishBody's
    /// world rotation onto it. Offsets are added in world space, so turning the body turns each
    /// fish in place but does not rotate the formation around the body.
    /// </summary>
    void RefreshAddObjPos()
    {
        if (m_emFishType == EmFishType.SameFourFish)
        {
            if (m_goMainfish)
            {
                // The main fish takes the fourth corner entry, beyond the three child slots.
                m_trMainFish.position = m_trParent.position + m_v3ChildAddPointSame4[3];
                m_trMainFish.eulerAngles = m_trParent.eulerAngles;
            }
            for (int i = 0; i < 3; i++)
            {
                if (m_gochildfish[i])
                {
                    m_trChildFish[i].position = m_trParent.position + m_v3ChildAddPointSame4[i];
                    m_trChildFish[i].eulerAngles = m_trParent.eulerAngles;
                }
            }

        }
        else if (m_emFishType == EmFishType.OneAndTwo)
        {
            if (m_goMainfish)
            {
                // The main fish takes entry 2, the body's own position.
                m_trMainFish.position = m_trParent.position + m_v3ChildAddPoint1_2[2];
                m_trMainFish.eulerAngles = m_trParent.eulerAngles;
            }

            for (int i = 0; i < 2; i++)
            {
                if (m_gochildfish[i])
                {
                    m_trChildFish[i].position = m_trParent.position + m_v3ChildAddPoint1_2[i];
                    m_trChildFish[i].eulerAngles = m_trParent.eulerAngles;
                }
            }

        }
        else if (m_emFishType == EmFishType.OneAndThree)
        {
            if (m_goMainfish)
            {
                // The main fish takes entry 3, after the three child entries.
                m_trMainFish.position = m_trParent.position + m_v3ChildAddPoint1_3[3];
                m_trMainFish.eulerAngles = m_trParent.eulerAngles;
            }
            for (int i = 0; i < 3; i++)
            {
                if (m_gochildfish[i])
                {
                    m_trChildFish[i].position = m_trParent.position + m_v3ChildAddPoint1_3[i];
                    m_trChildFish[i].eulerAngles = m_trParent.eulerAngles;
                }
            }
        }
        else if (m_emFishType == EmFishType.OneAndFour)
        {
            if (m_goMainfish)
            {
                // The main fish takes entry 4, the center.
                m_trMainFish.position = m_trParent.position + m_v3ChildAddPoint1_4[4];
                m_trMainFish.eulerAngles = m_trParent.eulerAngles;
            }
            for (int i = 0; i < 4; i++)
            {
                if (m_gochildfish[i])
                {
                    m_trChildFish[i].position = m_trParent.position + m_v3ChildAddPoint1_4[i];

                    m_trChildFish[i].eulerAngles = m_trParent.eulerAngles;
                }
            }
        }
    }

    /// <summary>
    /// Destroys the main fish and any filled child slot. All four slots are checked, so this works
    /// for every layout and for a group left partly built by an early return.
    /// </summary>
    public void DestroyAddObj()
    {
        if (m_goMainfish)
        {
            Destroy(m_goMainfish);
        }

        for (int i = 0; i < 4; i++)
        {
            if (m_gochildfish[i])
            {
                Destroy(m_gochildfish[i]);
            }
        }
    }
}
