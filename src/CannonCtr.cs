/*
 * Plays the cannon's fire animation and a 0.1 s muzzle flash. Awake requires a Body child with an
 * Animation; the flash child is activated but its Image starts disabled.
 */
using UnityEngine;
using Image = UnityEngine.UI.Image;
using Debug = UnityEngine.Debug;
public class CannonCtr : MonoBehaviour {

    private Animation m_ani = null;
    private Image m_imgFlash=null;
    private string m_sFire = "gongji";
    private string m_sIdle = "daiji";

    void Awake() {
        m_ani = transform.FindChild("Body").GetComponent<Animation>();

        Transform trFlash = transform.FindChild("ImageFlash");
        if (trFlash) {
            trFlash.gameObject.SetActive(true);
            m_imgFlash = trFlash.GetComponent<Image>();
            if (m_imgFlash) {
                m_imgFlash.enabled = false;
            }
        }
    }

    public void PlayFire() {
        ShowFlash();
        // Stopping first restarts the fire clip on rapid shots; idle is queued to fade in once
        // fire ends, and either clip is skipped if absent.
        m_ani.Stop();
        if (m_ani[m_sFire]) {
            m_ani.Play(m_sFire);
        }
        if (m_ani[m_sIdle]) {
            m_ani.CrossFadeQueued(m_sIdle);
        }
    }
    private void ShowFlash() {
        if (m_imgFlash) {
            m_imgFlash.enabled = true;
            Invoke("HideFlash",0.1f);
        }
    }
    private void HideFlash() {
        if (m_imgFlash) {
            m_imgFlash.enabled = false;
        }
    }
}
