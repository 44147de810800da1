/*
 * Spins the object every frame around an axis chosen by m_RotateDir, at m_fRotateSpeed degrees per
 * second; Start switches it on through m_bStart.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour
{
    public enum EmRotateDir
    {
        Forward,
        Back,
        Up,
        Down,
        Left,
        Right,
        Custom,
    }
    public EmRotateDir m_RotateDir;

	public float m_fRotateSpeed = 20f;
	public Vector3 m_v3CustomDir = Vector3.zero;

	[HideInInspector]
	public bool m_bStart;
    private Vector3 m_v3Dir;

	// Use this for initialization
	void Start () {
		m_bStart = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_bStart)
		{
            // The axis is re-read every frame, so inspector changes to the direction or custom
            // axis take effect at once.
            SetDir();
			// Scaling by deltaTime keeps the speed per second: at 20 and a 0.05 s frame, the
			// object turns 1 degree.
			transform.Rotate(m_v3Dir,m_fRotateSpeed*Time.deltaTime);
		}
	}

    void SetDir()
    {
		switch(m_RotateDir)
		{
		case EmRotateDir.Forward:
			m_v3Dir = Vector3.forward;
			break;
		case EmRotateDir.Back:
			m_v3Dir = Vector3.back;
			break;
		case EmRotateDir.Up:
			m_v3Dir = Vector3.up;
			break;
		case EmRotateDir.Down:
			m_v3Dir = Vector3.down;
			break;
		case EmRotateDir.Left:
			m_v3Dir = Vector3.left;
			break;
		case EmRotateDir.Right:
			m_v3Dir = Vector3.right;
			break;
		case EmRotateDir.Custom:
			// The custom vector is used as given, without normalising.
			m_v3Dir = m_v3CustomDir;
			break;
		}
    }
}
