/*
 * Sets up perspective constants shared with the fish layers and shakes the camera parent. Awake
 * forces the first fish camera's field of view before computing those values. The two shake
 * methods share one flag, so a shake requested while another runs is ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraControl : MonoBehaviour {

    private const string TAG = "CameraControl-> ";

    public static CameraControl instance;
    public GameObject m_goCameraFather;
    public Camera[] m_cameraFish;
    bool isShaking = false;
    public Transform m_trLayerFishs;
    public float m_fStrength = 90f;
    public int vibrato = 10;
    public float randomness = 90f;

    void Awake()
    {
        instance = gameObject.GetComponent<CameraControl>();
        CalCameraRandTan();
    }

    /// <summary>
    /// 获取相机坐标
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public Vector3 GetCameraPosZ(int nID) {
        // Returns the camera's whole position, not only z; an ID outside the array throws.
        if (nID >= 0 && nID < m_cameraFish.Length) {
            return m_cameraFish[nID].transform.position;
        } else {
            throw (new System.IndexOutOfRangeException("Camera count is only " + m_cameraFish.Length + ",and id is " + nID));
        }
    }
    /// <summary>
    /// 计算鱼层克隆Scale的系数
    /// </summary>
    private void CalCameraRandTan(){
        m_cameraFish[0].fieldOfView = 30f;
        Constant.s_fCameraFishTan = Mathf.Tan(Mathf.Deg2Rad * m_cameraFish[0].fieldOfView * 0.5f);
        Vector3 v3 = m_cameraFish[0].transform.position;
        // Example: a camera at z = -100 gives |-500 / -400| = 1.25, so the clone scale factor is 1
        // - 1/1.25 = 0.2. FishLayerCtr.CheckInit runs last, after these statics are set.
        FishLayerCtr.s_fLayerScaleK = Mathf.Abs((v3.z - 400f) / (v3.z - 300f));
        Constant.s_fCloneScaleK = 1 - 1 / FishLayerCtr.s_fLayerScaleK;
        FishLayerCtr.CheckInit();
    }
    
    /// <summary>
    /// 中爆相机抖动
    /// </summary>
    public void ShakeCamera1()
    {
        if (!isShaking)
        {
            StartCoroutine(ShakeGameObject(m_goCameraFather, 2f, 2f * 14f, 1.0f));
        }
    }

    public void ShakeCamera2()
    {
        if (!isShaking)
        {
            StartCoroutine(ShakeGameObject(m_goCameraFather, 3f, 4f * 14f, 1.5f));
        }
    }

    /// <summary>
    /// gameobject抖动
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="shakeStrength"></param>
    /// <param name="rate"></param>
    /// <param name="shakeTime"></param>
    /// <returns></returns>
    IEnumerator ShakeGameObject(GameObject obj, float shakeStrength=0.2f, float rate = 14, float shakeTime = 0.4f){
        isShaking = true;
        float t = 0;
        float speed = 1 / shakeTime;
        
        Vector3 orgPosition = obj.transform.position;
        while (t < 1)
        {
            t += Time.deltaTime * speed;
            // The offset circles at angle rate times t while its radius shrinks linearly to zero;
            // e.g. ShakeCamera1 turns through 28 radians over its 1 s.
            obj.transform.position = orgPosition + new Vector3(Mathf.Cos(rate * t), Mathf.Sin(rate * t), 0) * Mathf.Lerp(shakeStrength, 0, t);
            // Yielding a number just waits one frame.
            yield return Time.deltaTime;
        }
        obj.transform.position = orgPosition;
        isShaking = false;
    }
}
