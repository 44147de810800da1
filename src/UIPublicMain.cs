/*
 * Keeps one public UI root alive across scene loads and adds the shared panel components to its
 * CanvasPublic child. The first instance to wake claims the static flag and the instance
 * reference, and any later copy destroys itself before touching the canvas.
 */
using UnityEngine;

public class UIPublicMain : MonoBehaviour
{
    private GameObject goCanvasPublic;
    public static bool s_bExist = false;
    public static UIPublicMain instance = null;

	void Awake ()
    {
        // A second copy never reaches AddUIComponent, so goCanvasPublic stays unset on it.
        if (s_bExist)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        s_bExist = true;
        instance = this;
        AddUIComponent();
    }

    void AddUIComponent()
    {
        goCanvasPublic = transform.FindChild("CanvasPublic").gameObject;
        Util.AddAnyComponent<UIPublicPanelGameSet>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicPanelKeepOut>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicPanelTip>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicPanelTipMore>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicPanelTipExit>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicSmallTip>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicPanelGetItem>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicRollMessage>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicRollMsgRedPacket>(goCanvasPublic);
        Util.AddAnyComponent<UIPublicPanelOrderPay>(goCanvasPublic);

    }

    public void ShowChildCanvas(bool bShow)
    {
        // Skips the toggle when the canvas reference was never set.
        if (goCanvasPublic)
        {
            goCanvasPublic.SetActive(bShow);
        }
    }
	
}
