/*
 * Emits one particle every 0.2 seconds from a child particle system, each turned to the object's
 * current yaw plus a correction offset, for as long as the coroutine keeps running.
 */
using UnityEngine;
using System.Collections;

namespace SWS {
	public class PathIndicator : MonoBehaviour {
        public float modRotation;           //修正偏转角度
        private ParticleSystem pSys;        //粒子系统
		
		void Start(){
            pSys = GetComponentInChildren<ParticleSystem>();    //获取粒子系统组件
            StartCoroutine("EmitParticles");

		}

        IEnumerator EmitParticles()
        {
            float current;
            yield return new WaitForEndOfFrame();   //等一帧，不等会有获取到null的情况发生
            for (; ; )
            {

                // modRotation is in degrees and is added before the conversion to radians, which
                // startRotation expects.
                current = (transform.eulerAngles.y + modRotation) * Mathf.Deg2Rad;    //获取对象Yaw轴偏转弧度
                pSys.startRotation = current;                                           //设置粒子朝向
                pSys.Emit(1);                                                           //发射一个粒子                                                  

                yield return new WaitForSeconds(0.2f);   //等0.2秒再发射下一个粒子               
            }
        }

	}
}
