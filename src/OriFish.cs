/*
 * Passes trigger contacts from colliders tagged Net to the OneFish on m_goOrifish; other
 * colliders, and a missing OneFish, are ignored.
 */
using UnityEngine;

/// <summary>
/// 挂在原生fish预制体上的脚本
/// </summary>
public class OriFish : MonoBehaviour
{
	public GameObject m_goOrifish;
	public int m_iFishType = 0; //鱼类型
	public int m_iFishPrice = 0;//鱼价值
	public int m_iFishID = 0;//鱼ID

	#region 生命周期Start
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Net"))
		{
			OneFish oneFish = m_goOrifish.GetComponent<OneFish>();
			if (oneFish)
			{
				oneFish.OnHit();
			}
		}
		
	}
	#endregion
}
