/*
 * Every tweenWait fixed-update ticks, resets the counter and starts a two-second DOTween rotation
 * of this transform to a random small z angle.
 */
using UnityEngine;
using DG.Tweening;

public class BackTween : MonoBehaviour
{
	int waitTimes = 0;

	public int tweenWait = 30;
	
	void Start()
	{
	}

	void FixedUpdate()
	{
		waitTimes++;
		if (waitTimes >= tweenWait)
		{
			waitTimes = 0;
			Vector3 randV = Vector3.zero;
			randV.x = Random.Range(-0.2f,0.21f);
			randV.y = Random.Range(-0.2f,0.21f);
			randV.z = Random.Range(-0.16f,0.18f);
			Vector3 rotate = Vector3.zero;
			rotate.z = Random.Range(-0.3f,0.32f);
			transform.DORotate(rotate ,2);
		}
	}
}
