/*
 * Keeps a persistent object whose children are active only while the scene mapped from
 * m_enSceneShow is current, rechecking on enable and after each scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏物体 显示控制器
/// </summary>
public class GameObjShowCtr : MonoBehaviour {

    public GameScene.EnScene m_enSceneShow;

    private void Awake()
    {
        // Surviving loads lets the sceneLoaded handler react to every later scene.
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
        Debug.Log("OnEnable");
        if (GameScene.CheckScene(GameScene.GetSceneID(m_enSceneShow)))
        {
            Show(true);
        }
        else
        {
            Show(false);
        }
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Show(GameScene.CheckScene(GameScene.GetSceneID(m_enSceneShow)));
    }

    void Show(bool bShow)
    {
        // Only direct children toggle; the object itself stays enabled so its subscription
        // remains.
        foreach (Transform trTemp in transform)
        {
            trTemp.gameObject.SetActive(bShow);
        }
    }
}
