/*
 * Previews a fish formation. Ticking m_bStart takes the selected shape, looks it up in
 * LoadPath.s_dtyShape, and starts one coroutine per shape point. Each coroutine waits for its
 * point's delay, clones the matching model from m_trFishModels under m_trFishFather, and hands the
 * point to a new SceneLookFish that moves it. A missing shape or model is logged and skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLook : MonoBehaviour
{
    /// <summary>
    /// The cast to int makes each value the dictionary key it names, so Shape_5 looks up key 5.
    /// </summary>
    public enum EmShapeID
    {
        Shape_0,
        Shape_1,
        Shape_2,
        Shape_3,
        Shape_4,
        Shape_5,
        Shape_6,
        Shape_7,
        Shape_8,
        Shape_9,
        Shape_10,
        Shape_11,
        Shape_12,
        Shape_13,
        Shape_14,
        Shape_15,
        Shape_16,
        Shape_17,
        Shape_18,
    }
    public EmShapeID m_emShapeID;
    public bool m_bStart;

	public Transform m_trFishModels;    //鱼模型的容器
    public Transform m_trFishFather;    //鱼预制体的容器


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
    void Update()
    {
        if (m_bStart)
        {
            // The flag is cleared before spawning, so each tick of m_bStart starts the shape
            // exactly once instead of on every frame.
            m_bStart = false;
            StartShowScene((int) m_emShapeID);
        }
	}

    void FixedUpdate()
    {
    }

    void StartShowScene(int iShapeID)
    {
        if (!LoadPath.s_dtyShape.ContainsKey(iShapeID))
        {
            Debug.Log("Error Shape Not Found! ShapeID:" + iShapeID);
            return;
        }
        Shape shape = LoadPath.s_dtyShape[iShapeID];
        Debug.Log("Start==>ShapeID:"+shape.iShapeID+",Duration:"+shape.fSceneDuration);
        CreateFish(shape);
    }

    //创建鱼群
    void CreateFish(Shape shape)
    {
        int iCountPoint = shape.liShapePoint.Count;
        for (int i = 0; i < iCountPoint; i++)
        {
            ShapePoint shapePoint = shape.liShapePoint[i];
            // All coroutines start in the same frame, and each waits its own fDelay, so fish
            // appear on the shape's timing rather than in list order.
            StartCoroutine(DelayCreateFish(shapePoint.fDelay,shapePoint));
        }
    }

    IEnumerator DelayCreateFish(float fDelayTime,ShapePoint shapePoint)
    {
        yield return new WaitForSeconds(fDelayTime);
        // The child is found by name built from the type, so iType 3 looks for "Fish3".
        Transform trFishModel = m_trFishModels.FindChild("Fish"+shapePoint.iType);
        if (!trFishModel)
        {
            Debug.LogError("Error Fish Not Found:FishType:" + shapePoint.iType);
            yield break;
        }
        GameObject goFish = (GameObject) GameObject.Instantiate(trFishModel.gameObject);
        goFish.transform.SetParent(m_trFishFather);
        goFish.transform.localScale = Vector3.one * 0.5f;
        // The clone is already parented when StartMove sets its world position on the path.
        SceneLookFish sceneLookFish = goFish.AddComponent<SceneLookFish>();
        sceneLookFish.StartMove(shapePoint);
    }
}
