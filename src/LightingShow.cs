/*
 * Draws a short-lived chain of lightning through a list of points. For each pair of neighbouring
 * points it spawns a line prefab that is stretched, centred and rotated between them, and a ball
 * prefab sits on every point. All spawned objects share one new empty parent, which is destroyed
 * after two seconds, so the effect clears itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightingShow : MonoBehaviour
{
    public enum EnLightColor
    {
        Normal,
        Blue,
        Yellow,
    }

    /// <summary>
    /// Set in Awake, so if several instances exist, the one that wakes last is referenced.
    /// </summary>
    public static LightingShow instance;

    public Transform[] m_points;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 显示 
    /// </summary>
    public void Show(List<Vector3> points, EnLightColor enLightColor)
    {
        GameObject goLight = null;
        GameObject goLightBoll = null;
        // Both prefabs are picked by the enum's integer value, so Normal loads the index 0 assets.
        GetPrefab(enLightColor, out goLight, out goLightBoll);

        Transform parent = new GameObject().transform;
        float angle;//旋转角度
        float distance;//距离
        Vector3 point;//位置
        Vector3 goLightScale = Vector3.one;//Prefab 缩放
        Vector3 goLightEul = Vector3.zero; //prefab 欧拉角

        // Each pass draws the segment from point i-1 to point i. With fewer than two points
        // nothing spawns, but the empty parent is still made and destroyed.
        for (int i = 1; i < points.Count; i++)
        {
            // The angle uses only x and y, so the segment turns about z in the XY plane, while the
            // distance also counts z.
            angle = Mathf.Atan2(points[i].y - points[i - 1].y, points[i].x - points[i - 1].x) * Mathf.Rad2Deg;
            distance = Vector3.Distance(points[i - 1], points[i]);
            point = (points[i - 1] + points[i]) * 0.5f;

            //生成

            GameObject goLightTemp = GameObject.Instantiate<GameObject>(goLight);
            goLightTemp.transform.SetParent(parent);
            Vector3 lightScaleSource = goLight.transform.localScale;
            goLightScale.x = distance;
            // Width keeps the prefab's aspect ratio, then is clamped to 4..10: a prefab scale of
            // (2,1) and a distance of 6 give 3, raised to 4.
            goLightScale.y = Mathf.Clamp(distance / lightScaleSource.x * lightScaleSource.y, 4, 10);
            goLightTemp.transform.localScale = goLightScale;
            goLightTemp.transform.position = point;
            goLightEul.z = angle;
            goLightTemp.transform.eulerAngles = goLightEul;

            GameObject goLightTempBoll = GameObject.Instantiate<GameObject>(goLightBoll);
            goLightTempBoll.transform.SetParent(parent);
            goLightTempBoll.transform.position = points[i - 1];
            if (i == points.Count - 1)//如果该段是最后一段  则生成最后一个Boll
            {
                GameObject goLightTempBoll2 = GameObject.Instantiate<GameObject>(goLightBoll);
                goLightTempBoll2.transform.SetParent(parent);
                goLightTempBoll2.transform.position = points[i];
            }

        }
        Destroy(parent.gameObject, 2f);
    }

    public void Show(Transform[] points, EnLightColor enLightColor)
    {
        List<Vector3> positions = new List<Vector3>();
        for (int i = 0; i < points.Length; i++)
        {
            positions.Add(points[i].position);
        }
        Show(positions, enLightColor);
    }

    void GetPrefab(EnLightColor enLightColor, out GameObject goLight, out GameObject goLightBoll)
    {
        int index = (int)enLightColor;
        goLight = AssetsLoadCtr.GetPrefab("Game/Lighting_" + index);
        goLightBoll = AssetsLoadCtr.GetPrefab("Game/LightDianQiu_" + index);
    }
}
