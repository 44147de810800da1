/*
 * Recycles instances of one prefab so callers reuse inactive GameObjects instead of creating and
 * destroying them each time. InitObjPool must run first: it records the prefab, default pose and
 * scale, builds the two lists and can pre-create idle instances. GetObjFromPool moves an object
 * from the idle list to the in-use list, creating one if none is usable, and FreeObjToPool moves
 * it back or destroys it. Each instance the pool creates is also added to the shared dictionary,
 * mapped to this pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace RENLADOR
{
	public class GameObjPool : MonoBehaviour
	{
		private LinkedList<GameObject> m_lliUsing ;		//正在被使用的对象
		private LinkedList<GameObject> m_lliInPool ;	//对象池中的对象
		private GameObject m_goPrefab ;					//缓存的预设对象
		private Vector3 m_v3InitPos ;					//所有对象要回到的初始位置
		private Quaternion m_queInitRotation ;			//所有对象要回到的初始角度
		private Vector3 m_v3InitScale ;					//所有预缓存对象的原始缩小比例（为了防止那些在编辑期间原始比例是为0的对象，从池中取时不生效）
		private int m_iMaxNum ;    // 由外部配置的最大对象数 

		// 本对象池在一般对象池中的字典
		private Dictionary<GameObject, GameObjPool> m_dtyObjInPool ;   

		public void InitObjPool( GameObject goPrefab , Dictionary<GameObject, GameObjPool> dtyObjInPool, 
			int iInitNum = 0 ,int iMaxNum = 99 )
		{
			InitObjPool( goPrefab, goPrefab.transform.position, goPrefab.transform.rotation, dtyObjInPool, iInitNum, iMaxNum ) ;
		}

		public void InitObjPool( GameObject goPrefab, Vector3 v3Pos, Dictionary<GameObject, GameObjPool> dtyObjInPool, 
			int iInitNum = 0 ,int iMaxNum = 99 )
		{
			InitObjPool( goPrefab, v3Pos, goPrefab.transform.rotation, dtyObjInPool, iInitNum, iMaxNum ) ;
		}

		public void InitObjPool( GameObject goPrefab, Quaternion quaRotation, Dictionary<GameObject, GameObjPool> dtyObjInPool, 
			int iInitNum = 0 ,int iMaxNum = 99 )
		{
			InitObjPool( goPrefab, goPrefab.transform.position, quaRotation, dtyObjInPool, iInitNum, iMaxNum ) ;
		}

		// 初始化对象池
		public void InitObjPool( GameObject goPrefab, Vector3 v3Pos, Quaternion quaRotation, Dictionary<GameObject, GameObjPool> dtyObjInPool, 
			int iInitNum = 0 ,int iMaxNum = 99 )
		{
			m_goPrefab = goPrefab ;
			m_v3InitPos = v3Pos;
			m_queInitRotation = quaRotation;
			m_v3InitScale = goPrefab.transform.localScale ;
			m_dtyObjInPool = dtyObjInPool ;
			// With iInitNum 5 and iMaxNum 3 the cap becomes 5, so all pre-created objects can be
			// kept after being freed.
			m_iMaxNum = Mathf.Max( iInitNum, iMaxNum ) ;    // 选择较大的为最大数量。

			m_lliUsing = new LinkedList<GameObject>() ;
			m_lliInPool = new LinkedList<GameObject>() ;

			for( int i = 0 ; i < iInitNum ; i++ )
			{
				GameObject goTemp  = (GameObject)Instantiate(goPrefab, v3Pos, quaRotation) ;
				goTemp.SetActive( false ) ;
				goTemp.transform.SetParent(transform) ;
				m_lliInPool.AddFirst( goTemp ) ;
				m_dtyObjInPool.Add( goTemp, this ) ;
			}
		}

		// 从池中获取一个对象
		public GameObject GetObjFromPool()
		{
			GameObject goTemp = GetObjFromPool(m_v3InitPos,m_queInitRotation) ;  
			return goTemp ;
		}

		public GameObject GetObjFromPool(Vector3 v3Pos)
		{
			GameObject goTemp = GetObjFromPool(v3Pos,m_queInitRotation) ;     
			return goTemp ;
		}

		public GameObject GetObjFromPool(Quaternion quaRotation)
		{
			GameObject goTemp = GetObjFromPool(m_v3InitPos,quaRotation) ;    
			return goTemp ;
		}

		public GameObject GetObjFromPool(Vector3 v3Pos, Quaternion quaRotation)
		{
			GameObject goTemp = null ;

			int iPoolSize = m_lliInPool.Count ;
			// Idle objects are taken from the front, so the most recently freed one is reused
			// first; entries whose GameObject was destroyed test false and are dropped from the
			// list.
			for( int i = 0 ; i < iPoolSize ; i++ )
			{
				goTemp = m_lliInPool.First.Value ;
				m_lliInPool.RemoveFirst() ;

				if( goTemp )
				{
					// Restores the prefab's scale in case it was changed, even to zero, while the
					// object was in use.
					goTemp.transform.localScale = m_v3InitScale ;
					m_lliUsing.AddLast( goTemp ) ;
					break ;
				}
			}

			// Reached when the idle list was empty or held only destroyed objects; the new
			// instance starts inactive like pooled ones, so callers must activate what they get.
			if( !goTemp )
			{
				goTemp = (GameObject)Instantiate(m_goPrefab) ;
				goTemp.transform.SetParent(transform) ;
				goTemp.SetActive( false ) ;
				m_lliUsing.AddLast( goTemp ) ;
				m_dtyObjInPool.Add( goTemp, this ) ;
			}

			goTemp.transform.position = v3Pos;  // 设置位置
			goTemp.transform.rotation = quaRotation;	// 设置角度

			return goTemp ;

		}

		private void _FreeObjToPool( GameObject goObj )
		{
			if( goObj )
			{
				goObj.SetActive( false ) ;

				// Objects this pool did not hand out are destroyed rather than pooled.
				if ( m_lliUsing.Contains( goObj ) ) // 正在使用的对象,不可能不由池子中取出，却进入这里释放吧。
				{
					m_lliUsing.Remove( goObj ) ;
					// With a cap of 5 and 5 idle objects, a sixth freed object is destroyed.
					if( m_lliInPool.Count < m_iMaxNum )	// 如果对象池的数量小于最大数量
					{
						m_lliInPool.AddFirst( goObj ) ;
						goObj.transform.SetParent(transform) ;
					}
					else
						Destroy( goObj ) ;	// 当超过最大值时销毁对象,不放在对象池中
				}
				else
				{
					Destroy( goObj ) ;
				}
			}
		}

		public void FreeObjToPool( GameObject goObj, float fDelayTime = 0f )
		{
			// A positive delay frees the object after that many seconds through a coroutine on
			// this component; zero or negative frees it at once.
			if( fDelayTime > 0 )
				StartCoroutine( DelayFreeObjToPool(goObj, fDelayTime) ) ;
			else
				_FreeObjToPool( goObj ) ;
		}

		IEnumerator DelayFreeObjToPool( GameObject goObj, float fDelayTime )
		{
			yield return new WaitForSeconds(fDelayTime) ;
			_FreeObjToPool( goObj ) ;
		}

		/// <summary>
		/// Forgets every object without destroying any; the lists become null, so later Get, Free
		/// or Clear calls throw until InitObjPool runs again.
		/// </summary>
		public void Clear()
		{
			m_lliUsing.Clear() ;
			m_lliUsing = null ;

			m_lliInPool.Clear();
			m_lliInPool = null ;

			m_goPrefab = null ;
		}

		/// <summary>
		/// Destroys every tracked object that still exists, in use or idle, then resets the pool
		/// like Clear.
		/// </summary>
		public void ClearAll()
		{
			foreach (GameObject goTemp in m_lliUsing)
			{
				if ( goTemp )
					Destroy( goTemp ) ;
			}

			foreach (GameObject goTemp in m_lliInPool)
			{
				if ( goTemp )
					Destroy( goTemp ) ;
			}

			m_lliUsing.Clear() ;
			m_lliUsing = null ;

			m_lliInPool.Clear();
			m_lliInPool = null ;

			m_goPrefab = null ;
		}
	}
}
