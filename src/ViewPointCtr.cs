/*
 * Caches the four player RectTransforms by their original enum names in Awake. SetViewPoint stores
 * the view flag globally and then assigns each cached object a name and a chair. With the flag
 * false, every object keeps its own seat; with it true, seats 0 and 2 swap, as do seats 1 and 3.
 */
using UnityEngine;

public class ViewPointCtr : MonoBehaviour
{
    public static ViewPointCtr instance;
    public Transform players;
    const string TAG = "ViewPointCtr->";
    RectTransform player0RectTrans;
    RectTransform player1RectTrans;
    RectTransform player2RectTrans;
    RectTransform player3RectTrans;

    void Awake()
    {
        instance = this;

        // The lookup by name runs only here, before any renaming. The cached references stay bound
        // to the same objects after SetViewPoint renames them.
        player0RectTrans = players.FindChild(Constant._EnPlyName.Player0.ToString())
            .GetComponent<RectTransform>();
        player1RectTrans = players.FindChild(Constant._EnPlyName.Player1.ToString())
            .GetComponent<RectTransform>();
        player2RectTrans = players.FindChild(Constant._EnPlyName.Player2.ToString())
            .GetComponent<RectTransform>();
        player3RectTrans = players.FindChild(Constant._EnPlyName.Player3.ToString())
            .GetComponent<RectTransform>();
    }

    // Use this for initialization
    void Start()
    {

    }
    public void SetViewPoint(bool flag)
    {
        Constant.s_bReverseView = flag;
        // Calling this again with the same flag gives the same result, because names and chairs
        // are set from the cached references rather than from the current names.
        if (flag == false)
        {
            player0RectTrans.gameObject.name = Constant._EnPlyName.Player0.ToString();
            player1RectTrans.gameObject.name = Constant._EnPlyName.Player1.ToString();
            player2RectTrans.gameObject.name = Constant._EnPlyName.Player2.ToString();
            player3RectTrans.gameObject.name = Constant._EnPlyName.Player3.ToString();
            player0RectTrans.GetComponent<PlayerCtr>().ChairId = KEYS.ChairID.Chair0;
            player1RectTrans.GetComponent<PlayerCtr>().ChairId = KEYS.ChairID.Chair1;
            player2RectTrans.GetComponent<PlayerCtr>().ChairId = KEYS.ChairID.Chair2;
            player3RectTrans.GetComponent<PlayerCtr>().ChairId = KEYS.ChairID.Chair3;
        }
        else
        {
            // Object 0 becomes Player2 and Chair2, object 1 becomes Player3 and Chair3, object 2
            // becomes Player0 and Chair0, and object 3 becomes Player1 and Chair1. Each object's
            // name and chair ID always change together.
            player0RectTrans.gameObject.name = Constant._EnPlyName.Player2.ToString();
            player1RectTrans.gameObject.name = Constant._EnPlyName.Player3.ToString();
            player2RectTrans.gameObject.name = Constant._EnPlyName.Player0.ToString();
            player3RectTrans.gameObject.name = Constant._EnPlyName.Player1.ToString();
            player0RectTrans.GetComponent<PlayerCtr>().ChairId = KEYS.ChairID.Chair2;
            player1RectTrans.GetComponent<PlayerCtr>().ChairId = KEYS.ChairID.Chair3;
            player2RectTrans.GetComponent<PlayerCtr>().ChairId = KEYS.ChairID.Chair0;
            player3RectTrans.GetComponent<PlayerCtr>().ChairId = KEYS.ChairID.Chair1;
        }
    }

}
