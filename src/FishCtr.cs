/*
 * Turns server spawn messages into live fish and tracks them by id. Each create call builds Fish
 * records and shifts their path progress by the delay since the message was sent. It then takes a
 * pooled object by type name, gives it a OneFish and starts its path tween on a depth layer chosen
 * by FishLayerCtr. The id-to-object map is the shared GameLogic.s_dtyFishs, and the lookup, catch,
 * speed-up and remove methods all read it. Start must run before any create call, because it
 * fetches the pool and the parent transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishCtr : MonoBehaviour {
    private const string TAG = "FishCtr-> ";

    public static FishCtr instance;
	GameObjPoolCtr m_GameObjPoolCtr;		// 对象池

    /// <summary>
    /// 父对象
    /// </summary>
    Transform m_trFatherFish;

    /// <summary>
    /// 鱼ID对应鱼对象
    /// </summary>
    Dictionary<int, GameObject> m_dtyFishs = GameLogic.s_dtyFishs;

    void Awake()
    {
        // The map is the static GameLogic.s_dtyFishs held by reference. Clearing it here and in
        // OnDestroy also empties it for every other reader of that field.
        instance = this;

        m_dtyFishs.Clear();
    }

    // Use this for initialization
    void Start()
    {
        m_GameObjPoolCtr = GameObjPoolCtr.instance;
        m_trFatherFish = GameLogic.instance.m_trFatherFish;
    }

    void OnDestroy()
    {
        m_GameObjPoolCtr = null;
        m_trFatherFish = null;

        m_dtyFishs.Clear();
    }

    /// <summary>
    /// 创建鱼 ,路线
    /// </summary>
    public void CreateFish(CMD_GameScene.CMD_S_Send_Path_Bird pathBird, float fMsgDelay)
    {

        // The time difference is later divided by 1000, so it is treated as milliseconds of
        // transit delay.
        uint uTrad = Timers.GetInstance().GetTimeDifference(pathBird.time_);

        Fish fish = new Fish(pathBird);

        CreateOneFish(fish, uTrad, pathBird.elapsed_, fMsgDelay);
    }

    //创建混出鱼
    public void CreateMixGroupFish(CMD_GameScene.CMD_S_Send_Path_Mix_Group_Bird Mix_Group_Bird, float fMsgDelay)
    {
        uint uTrad = Timers.GetInstance().GetTimeDifference(Mix_Group_Bird.time_);
        Fish fish = new Fish(Mix_Group_Bird);
        CreateMixFish(fish, uTrad, Mix_Group_Bird.elapsed_, fMsgDelay);

    }

    //创建鱼群
    public void CreateGroupFish(CMD_GameScene.CMD_S_Send_Combine_Bird_Group groupFish, float fMsgDelay)
    {

        uint uTrad = Timers.GetInstance().GetTimeDifference(groupFish.time_);

        int nShapeID = groupFish.shape_id_;

        // An unknown shape id logs an error and spawns nothing.
        if(!AssetsLoadCtr.s_dtyShape.ContainsKey(nShapeID))
        {
            Debug.LogError("Error no shape found："+nShapeID);
            return;
        }

        Shape shape = AssetsLoadCtr.s_dtyShape[nShapeID];

        int iFishCount = shape.liShapePoint.Count;
        Debug.Log("iFishCount:" + iFishCount);

        // One fish is made per shape point, and bird_ids_ is read by the same index. The message
        // must therefore carry at least as many ids as the shape has points.
        for (int i = 0; i < iFishCount; i++)
        {
            int iFishLayer = FishLayerCtr.GetRowFishLayer();

            Fish fish = new Fish(groupFish.bird_ids_[i], shape.liShapePoint[i]);

            // Passing the point's own layer keeps every fish of a formation on the layer its point
            // names, instead of rotating through layers.
            CreateOneFish(fish, uTrad, groupFish.elapsed_, fMsgDelay, shape.liShapePoint[i].iLayer);
        }
    }

    /// <summary>
    /// 创建一条鱼
    /// </summary>
    /// <param name="fish"></param>
    void CreateOneFish(Fish fish, uint uTrad, float fElapsed, float fMsgDelay, int iLayer = 0)
    {

        // Elapsed is the server's elapsed time plus the transit delay in seconds. For example, an
        // elapsed time of 2.5 and a difference of 300 give 2.8, so the tween starts further along
        // the path.
        fish.Elapsed = fElapsed + (uTrad / 1000f);

        // The key has the form PathType_PathId and must match a key in AssetsLoadCtr.s_dtyPaths.
        // If the path is unknown, the error is logged and nothing is spawned.
        string strKey = fish.PathType + "_" + fish.PathId;

        if (AssetsLoadCtr.s_dtyPaths.ContainsKey(strKey))
        {
            string strFishName = string.Empty;

            // The pool is asked by name, for example "Fish7" for type 7.
            strFishName = "Fish" + fish.Type;
            strFishName = strFishName.Trim();       //去掉前后空格

            GameObject goFish = m_GameObjPoolCtr.GetFish(strFishName);
            if (!goFish)
            {
                Debug.LogError("Error fish not found！！type:" + strFishName);
                return;
            }

            goFish.transform.SetParent(m_trFatherFish);

            OneFish oneFish = Util.AddAnyComponent<OneFish>(goFish);
            oneFish.enabled = true;

            // This integer is always 1 here and is passed as the plain layer argument of
            // PlayPathTween.
            int iFishLayer = 1;

            // With a duplicate id, the first object stays in the map. The new object is still
            // shown and tweened, but it cannot be found by id.
            if (!m_dtyFishs.ContainsKey((int)fish.Id))
            {
                m_dtyFishs.Add((int)fish.Id, goFish);
            }
            goFish.SetActive(true);


            FishLayerCtr.StFishLayer fishLayer;
            // A positive layer comes from a formation and is used directly. Otherwise, ungrouped
            // fish (GroupID 0) rotate to the next layer, and grouped fish share the layer already
            // given to their group.
            if (iLayer > 0)
            {
                fishLayer = FishLayerCtr.GetRowFishLayer(iLayer);
            }
            else
            {
                fishLayer = fish.GroupID == 0 ? FishLayerCtr.GetNextFishLayer(fish.Type) : FishLayerCtr.GetNextGroupFishLayer(fish.Type, fish.GroupID);
            }
			
			oneFish.PlayPathTween(fish, iFishLayer, strKey, fMsgDelay, fishLayer);
        }
        else
        {
            Debug.LogError("Client No Path::" + strKey);
        }
    }

    //创建混出鱼
    void CreateMixFish(Fish fish, uint uTrad, float fElapsed, float fMsgDelay)
    {


        fish.Elapsed = fElapsed + (uTrad / 1000f);
        string strKey = fish.PathType + "_" + fish.PathId;
        strKey = strKey.Trim();
        // Unlike CreateOneFish, an unknown path key is ignored here without any log.
        if (AssetsLoadCtr.s_dtyPaths.ContainsKey(strKey))
        {
            string strFishName = string.Empty;
            strFishName = "Fish" + fish.Type;
            strFishName = strFishName.Trim();       //去掉前后空格
            GameObject goFish = m_GameObjPoolCtr.GetFish(strFishName);
            if (!goFish)
            {
                Debug.Log("Error fish not found！！type:" + strFishName);
                return;
            }

            goFish.transform.SetParent(m_trFatherFish);
            OneFish oneFish = goFish.GetComponent<OneFish>();
            if (!oneFish)
            {
                oneFish = goFish.AddComponent<OneFish>();
            }
            oneFish.enabled = true;
            // The number is read before GetNextFishLayer lowers the shared counter in the call
            // below. For example, when the current layer is 3, the integer passed is 3 and the
            // layer record passed is layer 2.
            int iFishLayer = FishLayerCtr.GetNowFishLayer();
            if (!m_dtyFishs.ContainsKey((int)fish.Id))
            {
                m_dtyFishs.Add((int)fish.Id, goFish);
            }

            goFish.SetActive(true);
			oneFish.PlayPathTween(fish, iFishLayer, strKey, fMsgDelay, FishLayerCtr.GetNextFishLayer(fish.Type));
        }
    }

    /// <summary>
    /// 获取鱼类型
    /// </summary>
    /// <param name="iFishID"></param>
    /// <returns></returns>
    public int GetFishType(int iFishID)
    {
        // The method returns -1 both for an unknown id and for an object without OneFish.
        if (m_dtyFishs.ContainsKey(iFishID))
        {
            OneFish oneFish = m_dtyFishs[iFishID].GetComponent<OneFish>();
            if (oneFish)
            {
                return oneFish.m_iFishType;
            }
        }

        return -1;
    }

    /// <summary>
    /// 获取鱼位置
    /// </summary>
    public bool GetFishPos2D(int nFishID, out Vector2 v2Pos)
    {
        if (m_dtyFishs.ContainsKey(nFishID))
        {
            GameObject goFish = m_dtyFishs[nFishID];

            // The check also rejects map entries whose object has already been destroyed.
            // Assigning to a Vector2 drops the z coordinate.
            if (goFish)
            {
                v2Pos = goFish.transform.position;
                return true;
            }
        }

        v2Pos = Vector2.zero;
        return false;
    }

    public bool CatchBird(int iFishID, float fDelayTime, out Vector3 v3Pos)
    {
        if (m_dtyFishs.ContainsKey(iFishID))
        {
            GameObject goFish = m_dtyFishs[iFishID];

            OneFish oneFish = goFish.GetComponent<OneFish>();
            if (!oneFish)
            {
                v3Pos = Vector3.zero;
                return false;
            }

            // The position is read before FishDied, so it reflects the fish at the moment of the
            // catch. The map entry is not removed here; RemoveFish does that.
            v3Pos = oneFish.GetFishClonePos();		//衍生鱼的位置
            oneFish.FishDied(fDelayTime);
            return true;
        }

        v3Pos = Vector3.zero;
        return false;
    }

    //加速
    public void SpeedUp(float fTime)
    {
        int iFishCount = 0;
        // The loop runs over a snapshot of the map's values, so changes to the map during the loop
        // do not break the enumeration.
        List<GameObject> listFishValues = new List<GameObject>(m_dtyFishs.Values);

        foreach (GameObject go in listFishValues)
        {
            OneFish oneFish = go.GetComponent<OneFish>();
            if (oneFish)
            {
                iFishCount++;
                oneFish.SpeedUp(fTime);
            }
        }
    }

    /// <summary>
    /// 杀掉所有鱼
    /// </summary>
    public void KillAllFish()
    {
        // This method works on active objects tagged Fish rather than on the map, so it also
        // reaches fish that were never registered.
        GameObject[] gaAllFish = GameObject.FindGameObjectsWithTag("Fish");

        for (int i = 0, iLength = gaAllFish.Length; i < iLength; i++)
        {
            OneFish oneFish = gaAllFish[i].GetComponent<OneFish>();
            if (oneFish)
            {
                oneFish.ClearFish();
            }
        }
    }
    
    //场景转换
    public void ChangeScene()
    {
        // Like KillAllFish, this method goes by tag and skips objects without OneFish.
        GameObject[] gaAllFish = GameObject.FindGameObjectsWithTag("Fish");

        for (int i = 0, iLength = gaAllFish.Length; i < iLength; i++)
        {
            OneFish oneFish = gaAllFish[i].GetComponent<OneFish>();
            if (oneFish)
            {
                oneFish.Change_Scene();
            }
        }
    }

	/// <summary>
	/// 移除鱼
	/// </summary>
	/// <param name="iFishID"></param>
	public void RemoveFish(int iFishID)
	{
		// Removing an id that is not in the map has no effect.
		if (m_dtyFishs.ContainsKey(iFishID))
		{
			m_dtyFishs.Remove(iFishID);
		}
	}

}
