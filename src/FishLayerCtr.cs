/*
 * Keeps static track of the depth layers fish swim in. CheckInit builds three layer records once,
 * each 100 units deep and 300 units further back than the one before, with a scale line and a
 * camera position. Single fish get layers from a counter that rotates 3, 2, 1, 3; grouped fish get
 * one layer per group id; formations ask for a layer by number. Row requests move the shared
 * current counter, which changes where the single-fish rotation resumes. CameraControl.instance
 * must exist before the first call.
 */
using System.Collections.Generic;
using UnityEngine;

//鱼层级相关
public class FishLayerCtr 
{

	private const string TAG = "FishLayerCtr-> ";

	/// <summary>
	/// 层级数量
	/// </summary>
	private static int s_iMaxFishLayer = 3;


	public struct StFishLayer
	{
		public int nLayerID;
		public float fZWidth;				//层级宽度(Z方向)
		public float fStartZ;               //起始Z坐标
		public float fEndZ;                 //结束Z坐标
		public float fStartScale;           //开始缩放比例
		public float fEndScale;             //结束缩放比例
		public float fScaleRateK;           //比例直线方程y=kx+b 中K
		public float fScaleRateB;           //比例直线方程y=kx+b 中b
		public Vector3 v3CameraPos;			//此层级摄像机位置
	}

	private static int s_iNowFishLayer = 3;	//当前层级
	private static int s_iNowGroupFishLayer = 3;	//当前成群鱼层级
	/// <summary>
	/// The row layer is fixed at 1.
	/// </summary>
	private static int s_iRowFishLayer = 1;	//行的层级(这里行的层级1，2，3跟Fish地图上的不同，但为了通用性需要)

	private static List<StFishLayer> s_liFishLayer = new List<StFishLayer>();   //层级信息
	private static int s_iFishNewLayer = 0;

	private static bool s_bInited = false;      //是否初始化了层级比例参数

	public static float s_fLayerScaleK = 1f;	//层级缩放系数



	public const float c_fFirstLayerStartZ = 300f;		//最靠近自我方第一个层鱼的起始位0
	public const float c_fFirstLayerEndZ = 400f;			//最靠近自我方第一个层鱼的结束位置
	public const float c_fFirstLayerZWidth = 100f;		//最靠近自我方第一个层鱼的宽度
	public const float c_fNextLayerZRate = 0.2f;		//下一层级Z轴开始位置倍率
	public const float c_fLayerZDelta = 300f;			//层级Z轴距离


	//键：组ID ; 值：组ID鱼的层级
	static Dictionary<ushort, int> s_dtyGroupToLayer = new Dictionary<ushort, int>();   

	public static List<StFishLayer> GetLayerList()
	{
		return s_liFishLayer;
	}

	/// <summary>
	/// 检查初始化
	/// </summary>
	public static void CheckInit()
	{
		// The flag is set before the loop, so the layers are built only once. Later changes to
		// s_fLayerScaleK do not affect them.
		if(s_bInited)
		{
			return;
		}

		s_bInited = true;

		StFishLayer stFishLayer_0 = new StFishLayer();

		for (int i = 0; i < s_iMaxFishLayer; i++)
		{
			StFishLayer stFishLayer = new StFishLayer();
			stFishLayer.nLayerID = i + 1;
			// Layer 1 spans z 300 to 400, layer 2 spans 600 to 700 and layer 3 spans 900 to 1000.
			// Each width is 100.
			stFishLayer.fStartZ = c_fFirstLayerStartZ + i * c_fLayerZDelta;
			stFishLayer.fEndZ = c_fFirstLayerEndZ + i * c_fLayerZDelta;
			stFishLayer.fStartScale = 1f;
			stFishLayer.fEndScale = s_fLayerScaleK;
			stFishLayer.v3CameraPos = CameraControl.instance.GetCameraPosZ(i);

			//宽度
			stFishLayer.fZWidth = stFishLayer.fEndZ - stFishLayer.fStartZ;

			//为了用伴生鱼近容层级时，缩小比例，需要先根据层级参数求y轴的位移值用于鱼产生时加上缩小比例
			float fZOffset = (stFishLayer.fStartScale * stFishLayer.fZWidth) / (stFishLayer.fEndScale - stFishLayer.fStartScale);

			// fZOffset equals 100/(K - 1). For example, with s_fLayerScaleK at 0.5, fZOffset is
			// -200 and fScaleRateK is -0.005, so the scale 1 - 0.005x falls from 1 to 0.5 across
			// the layer. With the default of 1 the division gives infinity, so fScaleRateK becomes
			// 0.
			stFishLayer.fScaleRateK = stFishLayer.fStartScale / fZOffset;

			stFishLayer.fScaleRateB = stFishLayer.fStartScale;

			s_liFishLayer.Add(stFishLayer);

			stFishLayer_0 = stFishLayer;
		}
	}

   /// <summary>
   /// 获取下一个成群鱼层级
   /// </summary>
   /// <returns></returns>
	public static StFishLayer GetNextGroupFishLayer(int nFishType, ushort uGroupID)
    {
		CheckInit();

		// Nothing in this class removes entries, so a group id keeps its first layer from then on.
		if (s_dtyGroupToLayer.ContainsKey(uGroupID))//判断这个GroupID已经添加过创建级别
        {
			s_iNowGroupFishLayer = s_dtyGroupToLayer[uGroupID];
        }
        else
        {
			// New groups take layers in the order 3, 2, 1 and then wrap back to 3. This counter is
			// separate from the one used for single fish.
			s_iNowGroupFishLayer--;
			if (s_iNowGroupFishLayer < 1)
			{
				s_iNowGroupFishLayer = s_iMaxFishLayer;
			}
			s_dtyGroupToLayer.Add(uGroupID, s_iNowGroupFishLayer);
        }
		

		// Once CheckInit has run, layers 1 to 3 exist, so the exception fires only if the list is
		// shorter than that.
		if (s_liFishLayer.Count >= s_iNowGroupFishLayer)
		{
			return s_liFishLayer[s_iNowGroupFishLayer - 1];
		}
		else
		{
			throw new System.Exception("FishLayerError:" + s_iNowGroupFishLayer);
		}
    }

	/// <summary>
	/// 获取下一个层级
	/// </summary>
	/// <returns></returns>
	public static StFishLayer GetNextFishLayer(int nFishType)
	{
		CheckInit();

		// The counter rotates 3, 2, 1, 3, and it also moves when row layers are requested.
		s_iNowFishLayer--;

        if (s_iNowFishLayer < 1)
        {
            s_iNowFishLayer = s_iMaxFishLayer;
        }

		if (s_liFishLayer.Count >= s_iNowFishLayer)
		{
			return s_liFishLayer[s_iNowFishLayer - 1];
		}
		else
		{
			throw new System.Exception("FishLayerError:" + s_iNowFishLayer);
		}
	}

	/// <summary>
	/// 获取当前层
	/// </summary>
	/// <returns></returns>
	public static int GetNowFishLayer()
	{
		// This returns the counter as it stands, without running CheckInit.
		return s_iNowFishLayer;
	}

	/// <summary>
	/// 获取行间鱼层级
	/// </summary>
	/// <returns></returns>
	public static int GetRowFishLayer()
	{
		CheckInit();

		// Setting the counter to 1 makes the next GetNextFishLayer wrap around to layer 3.
		s_iNowFishLayer = s_iRowFishLayer;
		return s_iNowFishLayer;
	}

	//获取指定层级
	public static StFishLayer GetRowFishLayer(int nLayer)
	{
		CheckInit();

		// A layer outside 1 to the layer count falls back to 1; for example, 5 becomes 1. The
		// choice also becomes the shared current layer.
		s_iNowFishLayer = (nLayer > 0 && nLayer <= s_liFishLayer.Count) ? nLayer : 1;

		if (s_liFishLayer.Count >= s_iNowFishLayer)
		{
			return s_liFishLayer[s_iNowFishLayer - 1];
		}
		else
		{
			throw new System.Exception("FishLayerError:" + s_iNowFishLayer);
		}
	}

	/// <summary>
	/// 获取最后一层，层级不同变大，比例值越小
	/// </summary>
	/// <returns></returns>
	public static StFishLayer GetLastFishLayer()
	{
		CheckInit();

		if (s_liFishLayer.Count > 0)
		{
			// The last layer is the farthest one, at z 900 to 1000.
			return s_liFishLayer[s_liFishLayer.Count - 1];
		}
		else
		{
			throw new System.Exception("FishLayerError:" + s_iNowFishLayer);
		}
	}
}
