/*
 * Spreads the children of this object evenly around a circle or a rectangle outline and moves them
 * around it every frame at m_fSpeed. Start collects the children and runs the setup for the chosen
 * shape; Update then runs the matching move step. For a circle the children are placed once and
 * this object's z rotation is advanced, carrying them with it. For a rectangle each child keeps
 * its own distance along the perimeter, which is advanced and turned into a position each frame.
 * Bad sizes or no children set the shape to None, and Update then does nothing.
 */
using UnityEngine;

public class MovePurpose : MonoBehaviour
{

	public enum EmShape
	{
		None,
		Circle,					// 圆形
		Rectangle				// 矩形
	}

	public enum EmDir
	{
		Clockwise,				// 顺时针
		CounterClockwise		// 逆时针
	}

	public float[] m_fSize;
	public EmShape m_emShape = EmShape.Circle;
	public EmDir m_emDir = EmDir.CounterClockwise;
	public float m_fSpeed = 10;

	private Transform[] m_trChild;

	#region 圆形

	private RectTransform m_rtrFather;
	private Vector3 m_v3CircleLocalRotation;
	private float m_fCircleRadius = 1;
	private int m_nCircleSign = 1;

	#endregion

	#region 矩形

	private float m_fRectangleX;
	private float m_fRectangleY;
	private float[] m_fRectangleLength;
	private float m_fRectangleTotalLength;
	private int m_nRectangleSign = 1;
	private Vector3 m_v3RectanglePos = Vector3.zero;

	#endregion

	// Use this for initialization
	void Start()
    {
		// 获得子节点 Transform
		int n = transform.childCount;
		m_trChild = new Transform[n];
		for (int i = 0; i < n; i++)
		{
			m_trChild[i] = transform.GetChild(i);
		}

		switch (m_emShape)
		{
			case EmShape.Circle:
				InitCircle();
				break;
			case EmShape.Rectangle:
				InitRectangle();
				break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (m_emShape)
		{
			case EmShape.Circle:
				MoveCircle();
				break;
			case EmShape.Rectangle:
				MoveRectangle();
				break;
		}
	}

	#region 圆形

	private void InitCircle ()
	{
		// Radius 0 is accepted; only a missing or negative size disables the shape.
		if (m_fSize.Length < 1 || m_fSize[0] < 0)
		{
			m_emShape = EmShape.None;
			return;
		}

		m_fCircleRadius = m_fSize[0];

		if (m_trChild.Length < 1)
		{
			m_emShape = EmShape.None;
			return;
		}

		// 得到父节点的RectTransform 组件
		m_rtrFather = transform.GetComponent<RectTransform>();
		m_v3CircleLocalRotation = m_rtrFather.localEulerAngles;

		// 根据子节点数量将整个圆形进行分割
		float angle = 360.0f / m_trChild.Length;
		float f = 0;

		// 将子节点设置到圆形区域里
		for (int i = 0; i < m_trChild.Length; i++)
		{
			// Child i sits at i·360/n degrees, measured from +y and turning counterclockwise. With
			// 4 children and radius 100: (0,100), (-100,0), (0,-100), (100,0).
			float tem = 3.1415927f * f / 180;
			m_trChild[i].localPosition = new Vector3(-m_fCircleRadius * Mathf.Sin(tem), m_fCircleRadius * Mathf.Cos(tem), 0);
			f += angle;
		}

		// A positive z rotation turns counterclockwise in Unity, so clockwise motion needs the -1
		// sign.
		m_nCircleSign = m_emDir == EmDir.Clockwise ? -1 : 1;
	}

	private void MoveCircle ()
	{
		// 旋转父节点Rotation 组件
		m_v3CircleLocalRotation.z += m_fSpeed * Time.deltaTime * m_nCircleSign;
		// Keeps the stored angle within 0 to 360 so it does not grow without limit.
		if (m_v3CircleLocalRotation.z > 360)
		{
			m_v3CircleLocalRotation.z -= 360;
		}
		else if (m_v3CircleLocalRotation.z < 0)
		{
			m_v3CircleLocalRotation.z += 360;
		}
		m_rtrFather.localEulerAngles = m_v3CircleLocalRotation;
	}

	#endregion

	#region 矩形

	private void InitRectangle ()
	{
		// 判断物体数量，决定矩形的分割段数
		if (m_trChild.Length < 1)
		{
			m_emShape = EmShape.None;
			return;
		}

		// 判断尺寸
		if (m_fSize.Length < 1)
		{
			m_emShape = EmShape.None;
			return;
		}
		m_fRectangleX = m_fSize[0];
		// A single size value gives a square.
		m_fRectangleY = m_fSize.Length > 1 ? m_fSize[1] : m_fSize[0];
		if (m_fRectangleX < 0 || m_fRectangleY < 0 ||
			(m_fRectangleX == 0 && m_fRectangleY == 0))
		{
			m_emShape = EmShape.None;
			return;
		}
		// Children are spaced by perimeter/n. With X=200, Y=100 and 3 children, the perimeter is
		// 600, the distances are 0, 200 and 400, and the positions are (-100,50), (100,50) and
		// (0,-50).
		m_fRectangleTotalLength = m_fRectangleX * 2 + m_fRectangleY * 2;

		int n = m_trChild.Length;
		m_fRectangleLength = new float[n];
		float f = m_fRectangleTotalLength / n;
		for (int i = 0; i < n; i++)
		{
			m_fRectangleLength[i] = i * f;
			RectangleSetPos(m_trChild[i], m_fRectangleLength[i]);
		}

		// Distance grows from the top-left corner rightwards and then down the right side, which
		// is clockwise, so clockwise uses +1 here, the reverse of the circle.
		m_nRectangleSign = m_emDir == EmDir.Clockwise ? 1 : -1;
	}


	/// <summary>
	/// 矩形，始终固定长度和宽度
	/// </summary>
	private void MoveRectangle ()
	{
		if (m_fRectangleLength.Length != m_trChild.Length)
		{
			return;
		}
		for (int i = 0; i < m_trChild.Length; i++)
		{
			// 更改该物体对应下的长度
			m_fRectangleLength[i] += m_fSpeed * Time.deltaTime * m_nRectangleSign;
			// Wrapping by one perimeter keeps each distance within 0 to the perimeter, the range
			// RectangleSetPos maps.
			if (m_fRectangleLength[i] > m_fRectangleTotalLength)
			{
				m_fRectangleLength[i] -= m_fRectangleTotalLength;
			}
			else if (m_fRectangleLength[i] < 0)
			{
				m_fRectangleLength[i] += m_fRectangleTotalLength;
			}

			RectangleSetPos(m_trChild[i], m_fRectangleLength[i]);
		}
	}

	/// <summary>
	/// Maps a distance along the perimeter to a local position on a rectangle centred on the
	/// parent. It starts at the top-left corner and runs along the top, the right side, the bottom
	/// and the left side in turn. z stays 0.
	/// </summary>
	private void RectangleSetPos (Transform trPoint, float fLength)
	{
		if (fLength <= m_fRectangleX)
		{
			m_v3RectanglePos.x = -m_fRectangleX * 0.5f + fLength;
			m_v3RectanglePos.y = m_fRectangleY * 0.5f;
		}
		else if (fLength > m_fRectangleX && fLength <= m_fRectangleX + m_fRectangleY)
		{
			m_v3RectanglePos.x = m_fRectangleX * 0.5f;
			m_v3RectanglePos.y = m_fRectangleY * 0.5f - (fLength - m_fRectangleX);
		}
		else if (fLength > m_fRectangleX + m_fRectangleY && fLength <= 2 * m_fRectangleX + m_fRectangleY)
		{
			m_v3RectanglePos.x = m_fRectangleX * 0.5f - (fLength - m_fRectangleX - m_fRectangleY);
			m_v3RectanglePos.y = -m_fRectangleY * 0.5f;
		}
		else if (fLength > 2 * m_fRectangleX + m_fRectangleY && fLength <= 2 * m_fRectangleX + 2 * m_fRectangleY)
		{
			m_v3RectanglePos.x = -m_fRectangleX * 0.5f;
			m_v3RectanglePos.y = -m_fRectangleY * 0.5f + (fLength - 2 * m_fRectangleX - m_fRectangleY);
		}
		trPoint.localPosition = m_v3RectanglePos;
	}

	#endregion
}
