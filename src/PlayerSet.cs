/*
 * Each of the three static presets sets the quality level, frame-rate cap, background running and
 * background loading priority in one call. Only DefaultSet also resizes the window. Pausing the
 * app makes the mouse cursor visible again.
 */
using UnityEngine;

public class PlayerSet : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void DefaultSet() {
        QualitySettings.SetQualityLevel(4);
        Application.targetFrameRate = 38;
        Application.runInBackground = true;
        Application.backgroundLoadingPriority = ThreadPriority.High;

        // This is a 1280x738 window, not fullscreen, the same size SetsCtr applies during its
        // Awake.
        Screen.SetResolution(1280, 738, false); 
    }
    public static void HighSet() {
        QualitySettings.SetQualityLevel(5);
        Application.targetFrameRate = 45;
        Application.runInBackground = true;
        Application.backgroundLoadingPriority = ThreadPriority.High;
    }
    public static void LowSet() {
        // This preset is the only one that drops background loading priority to Low.
        QualitySettings.SetQualityLevel(1);
        Application.targetFrameRate = 8;
        Application.runInBackground = true;
        Application.backgroundLoadingPriority = ThreadPriority.Low;
    }

    void OnApplicationPause()
    {
        Cursor.visible = true;
    }
}
