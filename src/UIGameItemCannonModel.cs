/*
 * Drives one selectable cannon entry in a list. Set fills its VIP, cannon and name sprites from
 * dictionaries keyed by the item ID, shows the cover and red ring when locked or the green ring
 * when unlocked, and stores a click callback. SetSelect then enlarges and spins the chosen entry
 * and shrinks the others.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameItemCannonModel :MonoBehaviour
{
    /// <summary>
    /// Stays -1 until Set; clicks are ignored while it is negative.
    /// </summary>
    int m_iItemId=-1;
    Image m_imgVip;                 //VIP图片
    Image m_ImageCannonModel;       //炮台      
    Image m_ImageCannonName;        //炮台的名字
    GameObject m_goCover;           //购买
    Button m_btnItem;               //点击事件
    GameObject m_goRedCircle;       //未解锁的红色外圈
    GameObject m_goGreenCircle;     //已解锁的可使用绿色外圈


    SelfRotate m_selfrotateCircleIn;
    SelfRotate m_selfrotateCircleOut;


    /// <summary>
    /// Guards CheckInit so the lookups and the click listener are set up once.
    /// </summary>
    bool m_bInited = false;
    bool m_bUnocked = false;

    System.Action<int> AcClickCallBack;
    /// <summary>
    /// Lazy setup run from Set; without the flag each Set would add another listener and the
    /// callback would fire several times per click.
    /// </summary>
    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_imgVip = transform.FindChild("ImageVip").GetComponent<Image>();
        m_ImageCannonModel = transform.FindChild("ImageModel").GetComponent<Image>();
        m_ImageCannonName = transform.FindChild("ImageModelName").GetComponent<Image>();

        m_goCover = transform.FindChild("ImageCover").gameObject;
        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();

        m_btnItem.onClick.AddListener(() =>
        {
            OnClick(m_btnItem);
        });

        //外圈的红与绿色
        m_goRedCircle= transform.FindChild("ImageRedCircel").gameObject;
        m_goGreenCircle = transform.FindChild("ImageGreenCircel").gameObject;

        m_goRedCircle.SetActive(false);
        m_goGreenCircle.SetActive(false);

        m_selfrotateCircleIn = transform.FindChild("ImageCircleShow/ImageInCircle").GetComponent<SelfRotate>();
        m_selfrotateCircleOut = transform.FindChild("ImageCircleShow/ImageOutCircle").GetComponent<SelfRotate>();
    }

    /// <summary>
    /// Plays the key sound on every click; the callback fires for locked entries too, unlike
    /// UIItemCannonLevel.
    /// </summary>
    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem)
        {
            if (AcClickCallBack != null && m_iItemId >= 0)
            {
                AcClickCallBack(m_iItemId);
            }
        }
    }

    /// <summary>
    /// All three sprites are looked up by the ID's string; the boolean passed is true only for the
    /// cannon image.
    /// </summary>
    public void Set(int iItemID, string sRMBCount, bool bUnLocked, System.Action<int> AcClickCallBack)
    {
        CheckInit();
        m_bUnocked = bUnLocked;
        m_iItemId = iItemID;
        //设置图片 
        string sShowModelID = iItemID.ToString();

        //设置VIP图片
        Util.MatchingSpriteFromDty(m_imgVip, sShowModelID, AssetsLoadCtr.s_dtyVipSp, false);

        //设置炮台图片
        Util.MatchingSpriteFromDty(m_ImageCannonModel, sShowModelID, AssetsLoadCtr.s_dtyVipPaoSp, true);  

        //设置炮台名字图片
        Util.MatchingSpriteFromDty(m_ImageCannonName, sShowModelID, AssetsLoadCtr.s_dtyVipPaoNameSp, false);

        this.AcClickCallBack = AcClickCallBack;

        //如果解锁
        m_goCover.SetActive(!bUnLocked);

        //设置外圈颜色
        //红色
        m_goRedCircle.SetActive(!bUnLocked); 
        //绿色
        m_goGreenCircle.SetActive(bUnLocked);
    }

    /// <summary>
    /// Compares against the current model ID: a match gets scale 1.05 and spinning rings, and every
    /// other entry gets 0.9 and still rings. Call it after Set, because the rings are cached in
    /// CheckInit.
    /// </summary>
    public void SetSelect(int nowmodel)
    {
        if (m_iItemId == nowmodel)
        {
            transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            m_selfrotateCircleIn.enabled = true;
            m_selfrotateCircleOut.enabled = true;
        }
        else
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            m_selfrotateCircleIn.enabled = false;
            m_selfrotateCircleOut.enabled = false;
        }
    }
}
