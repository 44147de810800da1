/*
 * A serializable pair of the transform wp and the two-slot transform array cp.
 */
using UnityEngine;

namespace SWS {
	[System.Serializable]
	public class BezierPoint {
		
		public Transform wp;
		public Transform[] cp = new Transform[2];
	}
}
