/*
 * Holds a static instance and draws debug buttons with the immediate-mode GUI; of the three, only
 * Tween1 acts, showing the share-game panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    #region Fields

    public static UIRoot instance;

    private uint ids = 0;
    private uint fishid = 0;
    private byte fishtype = 0;
    private ushort pathid=0;
    private uint sceenid = 0;

    private int m_nChairID;
    private int m_nMasss;
    private int m_niddkkd;

    public CannonCtr m_CannonCtr;

    private ushort changelv = 2;

    private int[] m_ids = new int[] { 0, 60, 61, 63, 64 };

    #endregion

    private void Awake()
    {
        // Unlike the other panels, each Awake here overwrites the instance, so the last UIRoot to
        // wake is the one kept.
        instance = this.GetComponent<UIRoot>();
    }
    void Start ()
	{
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(100, 50, 100, 50), "Tween1"))
        {
            UIGamePanelShareGame.instance.Show();
            return;
        }

        if (GUI.Button(new Rect(100, 100, 100, 50), "Tween2"))
        {
        }

        if (GUI.Button(new Rect(100, 200, 100, 50), "needVIP"))
        {
        }

    }
}
