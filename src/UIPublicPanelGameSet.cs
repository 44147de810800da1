/*
 * Shows the music and sound-effect switches and keeps their off marks in step with AudioCtr. Show
 * and every click read the mute states back from AudioCtr instead of keeping a copy here. A switch
 * click flips the current state through AudioCtr; the exit and backdrop clicks close the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings: music and sound-effect switches. AudioCtr applies a switch at once and keeps it in
/// the local prefs; ImageOff on a button marks it muted.
/// </summary>
public class UIPublicPanelGameSet : UIPanelBase
{
    public static UIPublicPanelGameSet instance;

    private Transform m_trSelfPanel;
    private Button m_btnExit;
    private Button m_btnBlack;
    private Button m_btnMusic;
    private Button m_btnEffect;
    private GameObject m_goMusicOff;
    private GameObject m_goEffectOff;

    void Awake()
    {
        // Each Awake overwrites the instance, so the panel made last is the one other code
        // reaches.
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelGameSet");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnMusic = trContent.FindChild("ButtonMusic").GetComponent<Button>();
        m_btnEffect = trContent.FindChild("ButtonEffect").GetComponent<Button>();
        m_goMusicOff = m_btnMusic.transform.FindChild("ImageOff").gameObject;
        m_goEffectOff = m_btnEffect.transform.FindChild("ImageOff").gameObject;
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
        m_btnMusic.onClick.AddListener(() => { OnClick(m_btnMusic); });
        m_btnEffect.onClick.AddListener(() => { OnClick(m_btnEffect); });
    }

    public override void Show()
    {
        base.Show();
        ShowMuteState();
    }

    private void ShowMuteState()
    {
        m_goMusicOff.SetActive(AudioCtr.instance.GetBGMMuteState());
        m_goEffectOff.SetActive(AudioCtr.instance.GetEffectMuteState());
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnMusic)
        {
            // Reads the current state and sets its opposite: muted (true) becomes unmuted (false),
            // and the other way round.
            AudioCtr.instance.SetMuteBgm(!AudioCtr.instance.GetBGMMuteState());
        }
        else if (btn == m_btnEffect)
        {
            // Same flip as for music, applied to the effect state.
            AudioCtr.instance.SetMuteEffect(!AudioCtr.instance.GetEffectMuteState());
        }
        else
        {
            Hide(true);
        }
        // Runs after every branch, including the close, so both marks match what AudioCtr reports
        // right after the change.
        ShowMuteState();
    }
}
