/*
 * Lays out server rooms as 3D models on a horizontal circle that the player spins by dragging,
 * snaps the nearest room to the front, and connects to a clicked front room when the user's gold
 * fits its limits. AddRoom clones the room and fish templates, labels the online count, stores the
 * room under the next sequential id in a static dictionary and re-lays every room. CallAngle
 * derives spacing, radius and minimum scale from the room count, and ShowRoom(bool) places, scales
 * and fades each room. Each Update feeds drag input or snapping into the angle, then CheckClick
 * raycasts and starts RoomIn.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class RunHorseRoomList : MonoBehaviour
{
	public static RunHorseRoomList instance = null;
	public struct Room
	{
		public Transform trans;
		public BoxCollider collider;
		public RoomParams roomParams;
	}
	public struct RoomParams
	{
		public uint[] ip;
		public ushort port;
		public long lessScore;
		public long maxScore;
		public uint onLineCount;
	}
	public Transform m_trFishsModel;
	GameObject[]	m_goFishs;
	public Sprite[] m_spRoomName;

	/// <summary>
	/// Static, so the rooms and the last chosen id outlive this component; CallAngle reuses
	/// s_iTargetID to start on the previously picked room when that id is still in range.
	/// </summary>
	static Dictionary<int, Room>	s_dtyRoom = new Dictionary<int, Room>();
	int		m_iDefultIndex = 0;
	int		m_iCurrentId = 0;
	int		m_iRoomCount;
	static int		s_iTargetID = 0;
	/// <summary>
	/// Drag pixels per degree: a 30-pixel drag to the right turns the carousel by -10 degrees.
	/// </summary>
	float	m_fMaxMovePix = 3;
	float	m_fMaxTurnAngleRate = 1;
	/// <summary>
	/// Largest per-frame step when snapping back to a room slot.
	/// </summary>
	float	m_fMaxAutoTurnAngle = 2f;

	float	m_fCurrentAngle;
	float	m_fAngleDiff;
	public Transform m_trLight;
	public Camera	m_caRoomCamera;

	float	m_fRadius = 5f;
	float	m_fMinScale = 0.3f;
	float	m_fMinColor = 0.5f;
	float	m_fDefultAngle = 90;
	Color m_cNowColor = Color.white;
	int 	m_iMuchDone = 3;
	public GameObject	m_goRoomModel = null;
	string 		m_sItemName = "RoomModel";
	string 		m_sTextMeshName = "OnlineText";
	string 		m_sBgName = "Bg";
	string 		m_sFishName = "Fish";
	string 		m_sButtonName = "Button";
	string 		m_sNameName = "Name";
	string 		m_sTextBgName = "TextBg";
	string 		m_sDiffusecolorgName = "_Diffusecolor";
	Material[] m_maChild = new Material[5];

	Vector3		m_v3DefultScale;

	Vector3 m_V3RoomPostion = Vector3.zero;
	int[]	m_ciChildIndex = {0,1,3,4,5,6,7,8,9};


	int		m_iShowCount = 0;
	TextMesh m_tmText = null;
	SpriteRenderer m_sprdRoomName = null;
	bool	m_bCanChoose = false;
	Room	m_RRoom;

	float	m_fLastPosX = -1;
	float	m_fNowPosX = -1;
	float	m_fAngle;
	float 	m_fScales = 1;
	float	m_fColorRate;
	float 	m_fMovePix;
	Vector3	m_V3ScalePuch = new Vector3(0.3f, 0.3f,0.3f);

	bool 	m_bIsOverUI = false;
	bool 	m_bClickWait = false;
	int		m_iMinOnlineCount = 1;
	/// <summary>
	/// Holds the first touch's phase as an int, or -1 with no touch; CheckClick only acts on 0
	/// (TouchPhase.Began), so a click is taken only on the frame a touch begins.
	/// </summary>
	int m_tpCurTouchPhase = 0;

	void	Awake()
	{
		instance 	= this;

		// The template stays hidden; only the clones made by AddRoom are shown.
		m_goRoomModel.SetActive(false);
		m_iCurrentId 			= 0;
		m_fCurrentAngle 	= m_fDefultAngle;

		m_v3DefultScale 	= m_goRoomModel.transform.localScale;

		m_bClickWait	= false;
		m_fLastPosX = -1;



		// Caches the fish models in child order so AddRoom can pick one by room id, then hides
		// their container.
		m_goFishs = new GameObject[m_trFishsModel.childCount];
		int index = 0;
		foreach ( Transform t in m_trFishsModel)
		{
			m_goFishs[index] = t.gameObject;
			index++;
		}
		m_trFishsModel.gameObject.SetActive(false);
	}


	void	Start()
	{
	}

	/// <summary>
	/// Destroys every room object and restarts ids at 0, so the next AddRoom fills key 0 again;
	/// s_iTargetID is kept.
	/// </summary>
	public void	ClearRoom()
	{
		if (s_dtyRoom != null)
		{
			foreach (Room r in s_dtyRoom.Values)
			{
				if (r.trans != null)
				{
					Destroy(r.trans.gameObject);
				}
			}
			s_dtyRoom.Clear();
		}
		m_iCurrentId = 0;
	}
	/// <summary>
	/// Adds another room with room 0's parameters; does nothing when there is no room 0.
	/// </summary>
	public void 	AddRoom()
	{
		if (s_dtyRoom.Count >0 && s_dtyRoom.ContainsKey(0))
		{
			RoomParams	room = s_dtyRoom[0].roomParams;
			AddRoom( room );
		}
	}

	public void	AddRoom( RoomParams room	)
	{
									// 在 模板 父节点下复制room 模板
		GameObject	goNewRoomModel = (GameObject)Instantiate( m_goRoomModel ,m_goRoomModel.transform.position , m_goRoomModel.transform.localRotation );
		goNewRoomModel.name = m_sItemName;
		goNewRoomModel.transform.SetParent(m_goRoomModel.transform.parent, false );	// 老风格 false 人性 true( smarter, shortcut)
		goNewRoomModel.AddComponent<RoomID>().m_iID=m_iCurrentId;
		goNewRoomModel.SetActive(false);

		// 创建鱼对象 Modle 的子显示
		int roomIndex = m_iCurrentId >= m_goFishs.Length-1 ?  m_goFishs.Length-1 : m_iCurrentId ;
		Vector3 pos = m_goFishs[roomIndex].transform.localPosition;
		Quaternion quat = m_goFishs[roomIndex].transform.localRotation;
		GameObject goFish	= (GameObject)Instantiate(m_goFishs[roomIndex], pos, quat );
		Transform trFish = goFish.transform;
		trFish.SetParent(goNewRoomModel.transform);
		pos.x = 0;
		// Keeps the template fish's y and z but centres it horizontally in the room model.
		trFish.localPosition = pos;


		// Name sprites are clamped the same way, against the sprite array's own length.
		int 		index = m_iCurrentId >= m_spRoomName.Length ? m_spRoomName.Length - 1 : m_iCurrentId;
		SpriteRenderer	sprRoomName = ((SpriteRenderer)goNewRoomModel.transform.FindChild(m_sNameName).GetComponent<SpriteRenderer>());
		sprRoomName.sprite = m_spRoomName[index];


		// 初始化 房间数据 信息 
		Room	r;
		r = new Room();
		r.trans = goNewRoomModel.transform;
		r.collider = ((BoxCollider)goNewRoomModel.transform.GetComponent<BoxCollider>());
		r.roomParams = room;
		TextMesh		tmText = (TextMesh)goNewRoomModel.transform.Find(m_sTextMeshName).GetComponent<TextMesh>();
		// A count below one shows a text saying the online number cannot be counted; otherwise the
		// label shows that number online.
		if (room.onLineCount < m_iMinOnlineCount)
		{
			tmText.text = "在线人数无法统计";
		}
		else
		{
			tmText.text = "在线" + room.onLineCount + "人";
		}
		// A duplicate id only logs an error; the clone is not stored, so ShowRoom never lays it
		// out and it stays inactive.
		if (! s_dtyRoom.ContainsKey(m_iCurrentId) )
		{
			s_dtyRoom.Add(m_iCurrentId , r);
		}
		else
		{
			Debug.LogError("Error, Exist Key Id in s_dtyRoom:" + m_iCurrentId);
		}

		m_iCurrentId = m_iCurrentId + 1;
		ShowRoom();
	}

	public void	ShowRoom()
	{
		CallAngle();
		ShowRoom(true);
	}

	/// <summary>
	/// With 4 rooms the spacing is 90 degrees, the minimum scale 1.25 - 1 = 0.25 and the radius 3.5
	/// + 2 = 5.5; from 5 rooms on, the minimum scale clamps to 0. The start angle puts the saved
	/// target room in the 90-degree front slot.
	/// </summary>
	void	CallAngle()
	{
		m_iRoomCount = s_dtyRoom.Count;
		m_fAngleDiff = 360f / m_iRoomCount;
		// 存储目标房间
		if (s_iTargetID < m_iRoomCount)
		{
			m_iDefultIndex = s_iTargetID;
		}
		else
		{
			m_iDefultIndex = 0;
		}
		// 从目标房间 计算 初始角度
		m_fCurrentAngle = m_fDefultAngle + m_fAngleDiff * m_iDefultIndex;

		// 计算 最小放缩比
		float minScale = 1.25f - m_iRoomCount * 0.25f;
		m_fMinScale = minScale > 0 ? minScale : 0;
		// 设置 旋转半径
		m_fRadius = 3.5f + m_iRoomCount * 0.5f;
		// The light sits at the front slot, z = -radius.
		m_trLight.position = new Vector3(0, 0, -m_fRadius);
	}

	/// <param name="change">是否强制更新</param>
	void	ShowRoom( bool change )
	{
		m_bCanChoose = false;
		for( int index = 0; index < m_iRoomCount; index++)			// 设置 每个显示的位置
		{
			m_RRoom = s_dtyRoom[index];
			// Room i lies i spacings behind the current angle; at 90 degrees a room lands at x 0,
			// z -radius, the front slot.
			m_fAngle 		= (m_fCurrentAngle - m_fAngleDiff * (index % m_iRoomCount) ) * Mathf.PI / 180;				// 转成 弧度
			m_V3RoomPostion = Vector3.zero;
			m_V3RoomPostion.x = m_V3RoomPostion.x + m_fRadius * Mathf.Cos(m_fAngle );
			m_V3RoomPostion.z = m_V3RoomPostion.z - m_fRadius * Mathf.Sin( m_fAngle );
			m_V3RoomPostion.y = 0;
			m_RRoom.trans.localPosition = m_V3RoomPostion;
			// Scale is linear in z: 1 at the front (z = -radius) and m_fMinScale at the back; e.g.
			// minimum 0.25, radius 5.5, z -5.5 gives -0.75 / 11 * -5.5 + 0.625 = 1.
			m_fScales 		= (m_fMinScale - 1) / (m_fRadius*2) * m_V3RoomPostion.z  +  (1 + m_fMinScale) * 0.5f;
			m_RRoom.trans.localScale = new Vector3( m_v3DefultScale.x * m_fScales , m_v3DefultScale.y * m_fScales , m_v3DefultScale.z * m_fScales );
			m_RRoom.trans.gameObject.SetActive(true);

			// Only a room within 0.005 of the front gets its collider enabled, so the raycast can
			// hit no other room; m_bCanChoose records whether any room is there.
			if (m_V3RoomPostion.z <= -(m_fRadius - 0.005f) )
			{
				m_bCanChoose = true;
				m_RRoom.collider.enabled = true;
			}
			else
			{
				m_RRoom.collider.enabled = false;
			}


			m_tmText = (TextMesh)  m_RRoom.trans.FindChild(m_sTextMeshName ).GetComponent<TextMesh>();
			m_sprdRoomName = (SpriteRenderer)m_RRoom.trans.FindChild(m_sNameName).GetComponent<SpriteRenderer>();

			// Text and name alpha is 1 at the front, m_fMinColor (0.5) at z 0 and 0 at the back.
			m_fColorRate 	=  -m_V3RoomPostion.z / m_fRadius* (1f-m_fMinColor) + m_fMinColor;
			m_cNowColor.a 	= m_fColorRate;
			m_tmText.color 		= m_cNowColor;
			m_sprdRoomName.color 	= m_cNowColor;
		}

	}


	void	Update()
	{
		// The counter wraps after 9999; changeChild is true every third frame.
		m_iShowCount = m_iShowCount+1;
		if (m_iShowCount > 9999)
		{
			m_iShowCount = 0;
		}
		bool	changeChild = m_iShowCount % m_iMuchDone == 0;

		CheckIfOverUI();
		float	axis = GetMouseAxis();
		if (axis != 0)
		{
			m_fCurrentAngle = m_fCurrentAngle + axis * m_fMaxTurnAngleRate;
			ShowRoom(changeChild);
		}
		else
		{
			// Offsetting by half a spacing makes truncation pick the nearest slot: with spacing 90
			// and angle 140, 140 - 45 = 95 gives num 1 and target 180, so the carousel turns 2
			// degrees a frame toward 180.
			float angleDefult = m_fCurrentAngle - (m_fDefultAngle - m_fAngleDiff * 0.5f);

			int	num = (int)(angleDefult / m_fAngleDiff);
			// The cast truncates toward zero, so a negative offset is lowered by one: -30 with
			// spacing 90 gives 0, then -1.
			if (angleDefult < 0)
			{
				num --;
			}
				float tarAngle = m_fDefultAngle + m_fAngleDiff * num;
				float diffAngle = tarAngle - m_fCurrentAngle;
				// There is no snapping while the left mouse button is held; the third branch
				// closes a gap of 2 degrees or less in one step.
				if (diffAngle > m_fMaxAutoTurnAngle && ! Input.GetMouseButton(0) )
				{
					m_fCurrentAngle = m_fCurrentAngle + m_fMaxAutoTurnAngle;
					ShowRoom(changeChild);
				}
				else if (diffAngle < -m_fMaxAutoTurnAngle && ! Input.GetMouseButton(0) )
				{
					m_fCurrentAngle = m_fCurrentAngle - m_fMaxAutoTurnAngle;
					ShowRoom(changeChild);
				}
				else if (diffAngle != 0 && ! Input.GetMouseButton(0) )
				{
					m_fCurrentAngle = m_fCurrentAngle + diffAngle;
					ShowRoom(changeChild);
				}
				else if (diffAngle == 0)
				{

				}
			
		}
		CheckClick();
	}
	
	/// <summary>
	/// Ignores input while over UI or while an earlier click is still waiting (CheckIfOverUI then
	/// reports over-UI), or when no room is at the front. A hit on a room clone records its id as
	/// the target and starts RoomIn.
	/// </summary>
	void	CheckClick()
	{
		if (!m_bIsOverUI && m_bCanChoose)
		{
			if (m_tpCurTouchPhase == 0)
			{
				Ray ray = m_caRoomCamera.ScreenPointToRay(Input.mousePosition);
				
				RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit))
				{
					GameObject hitGo = hit.transform.gameObject;
					if (hitGo.name.Equals(m_sItemName))
					{
						m_bClickWait = true;
						s_iTargetID = hitGo.GetComponent<RoomID>().m_iID;
						StartCoroutine(RoomIn(s_iTargetID));
					}
				}
			}
		}

	}

	/// <summary>
	/// Returns the drag since the last frame in degrees; the press frame only records the start x,
	/// so the first frame never turns.
	/// </summary>
	float	GetMouseAxis()
	{
		if (m_bIsOverUI)
		{
			return 0;
		}
		if( Input.GetMouseButtonDown(0))
		{
			m_fLastPosX = Input.mousePosition.x;
			return 0;
		}
		else if (Input.GetMouseButton(0) )	// 鼠标 拖拽
		{
			m_fNowPosX = Input.mousePosition.x;
			m_fMovePix = m_fNowPosX -  m_fLastPosX;
			m_fLastPosX = m_fNowPosX;
			m_fMovePix = -(m_fMovePix) / m_fMaxMovePix;
			return m_fMovePix;

		}
		else 
		{
			return 0;
		}
	}

	/// <summary>
	/// Shows the keep-out panel, pulses the room smaller and back over 0.1 seconds, then checks
	/// gold. More than a positive maxScore, or less than lessScore, shows a tip and stops; a
	/// maxScore of 0 sets no upper limit. Otherwise it makes a socket with a RoomView sink, stores
	/// that view in RoomView.m_RoomInstance and connects.
	/// </summary>
	IEnumerator	RoomIn( int id)
	{
		if (!s_dtyRoom.ContainsKey(id))
		{
			yield return null;
		}

		UIPublicPanelKeepOut.instance.Show();

		Room	tarRoom = s_dtyRoom[id];

		tarRoom.trans.DOScale(m_v3DefultScale - m_V3ScalePuch, 0.05f );
		yield return new WaitForSeconds(0.05f);
		tarRoom.trans.DOScale(m_v3DefultScale, 0.05f );
		yield return new WaitForSeconds(0.05f);
				
		long	nPlayerGold = GlobalUnits.s_gUserData.lGameGold;
		if (nPlayerGold > tarRoom.roomParams.maxScore && tarRoom.roomParams.maxScore >0 )
		{
            UIPlaza.instance.ShowTip("鱼币太多，请换个房间！");
			yield break;
		}
		else if (nPlayerGold < tarRoom.roomParams.lessScore)
		{
			UIPlaza.instance.ShowTip("鱼币不够入座！");
			yield break;
		}
		else
		{
			TCPSocket socket = new TCPSocket();
			socket.m_bLoginType = TCPSocket.LoginType.Login_Null;
			ITCPSocketSink view = new RoomView( ref socket );
			socket.SetTCPSocketSink( ref view );
			
			RoomView.m_RoomInstance = (RoomView)view;
			socket.Connect(GetIP(tarRoom.roomParams.ip), tarRoom.roomParams.port);
		}
	}


	/// <summary>
	/// Picks the address index from SDKConstant.s_iSimProvider: 1 gives index 1, 2 gives index 2,
	/// and 3 or any other value gives index 0. Returns 0 when the array is too short.
	/// </summary>
	uint	GetIP(uint[] aIp)
	{
		int	index	= 0;
		
		switch (SDKConstant.s_iSimProvider)
		{
		case 1:
			index = 1;
			break;
		case 2:
			index = 2;
			break;
		case 3:
			index = 0;
			break;
		default:
			break;
		}
		
		if (aIp.Length > index)
		{
			return aIp[index];
		}
		return 0;
	}
	/// <summary>
	/// Also empties the static room table, so no rooms are kept after this component is destroyed.
	/// </summary>
	void	OnDestroy()
	{
		ClearRoom();
		m_maChild = null;
	}


	/// <summary>
	/// m_bIsOverUI changes only on a touch's Began phase, so it holds for the rest of that touch;
	/// with no touches it keeps its last value.
	/// </summary>
	void 	CheckIfOverUI()
	{
		if (m_bClickWait)
		{
			m_bIsOverUI = true;
			return;
		}

		m_tpCurTouchPhase = -1;
		if (Input.touchCount > 0)
		{
			Touch firstTouch = Input.GetTouch(0);
			m_tpCurTouchPhase = (int)firstTouch.phase;
			if (firstTouch.phase == TouchPhase.Began)
			{
				if ( UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(firstTouch.fingerId))
				{
					m_bIsOverUI = true;
				}
				else
				{
					m_bIsOverUI = false;
				}
			}
		}
	}

	/// <summary>
	/// Re-enables input after a room click; until it is called, CheckIfOverUI keeps reporting
	/// over-UI, which blocks both dragging and clicking.
	/// </summary>
	public void	ClearClickState()
	{
		m_bClickWait = false;
	}
}
