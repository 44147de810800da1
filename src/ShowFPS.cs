/*
 * Draws a frames-per-second counter centred at the top of the screen and keeps one instance alive
 * across scene loads. Update counts frames and, once at least 0.01 s of real time has passed,
 * divides that count by the elapsed time into frame. Every tenth Update copies frame into m_FPS,
 * which OnGUI draws.
 */
using System;
using UnityEngine;

/// <summary>
/// 性能信息
/// </summary>
public class ShowFPS : MonoBehaviour
{
    /// <summary>
    /// 刷新时间点
    /// </summary>
    private float m_LastUpdateShowTime = 0f;
    /// <summary>
    /// 一段时间内的帧数
    /// </summary>
    private int m_FrameUpdate = 0;
    /// <summary>
    /// 刷新间隔
    /// </summary>
    private float m_UpdateShowDeltaTime = 0.01f;
    /// <summary>
    /// 当前FPS
    /// </summary>
    private float m_FPS;

    private int frame, cii;
    private static bool s_bExist = false;

    private void Awake()
    {
        // A later instance destroys its own GameObject; the flag is static and shared by every
        // instance.
        if (s_bExist)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        s_bExist = true;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        m_LastUpdateShowTime = Time.realtimeSinceStartup;
    }
    void Update()
    {
        m_FrameUpdate++;

        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
        {
            // Example: 3 frames over 0.05 s gives 60.
            frame = (int)((float)m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime));
            m_FrameUpdate = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }

        if (cii++ % 10 == 0)
        {
            m_FPS = frame;
            // cii goes back to 0 on reaching 10000, which keeps the counter from growing without
            // bound.
            if (cii >= 10000)
            {
                cii = 0;
            }
        }
    }
    void OnGUI()
    {
        GUIStyle text = new GUIStyle();
        text.fontSize = 30;
        text.alignment = TextAnchor.UpperCenter;
        text.normal.textColor = new Color(1f, 1f, 1f);
        GUI.Label(new Rect((float)(Screen.width / 2 - 100), 0f, 200f, 200f), "FPS: " + (int)m_FPS, text);
    }
}
