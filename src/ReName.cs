/*
 * Renames every direct child of parent to a sequential number starting at startID, on Awake, on
 * each inspector edit and from the context menu; deeper descendants keep their names.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 给Hierarchy列表中同一个父物体下的第一层子物体重新命名
/// 排除非本级子物体
/// </summary>
public class ReName : MonoBehaviour {
	[SerializeField]
	int startID;
	[SerializeField]
	Transform parent;

	 void Awake () {
		Deploy();
	}

	void OnValidate() {
		Deploy();
	}
    
	[ContextMenu("Deploy")]    
	void Deploy() {
		List<GameObject> buffer = new List<GameObject>();
		foreach (Transform child in parent) {
			buffer.Add(child.gameObject);
		}
		for (int i = 0; i < buffer.Count; i++) {
			// With startID 5 and three children, they become "5", "6" and "7" in hierarchy order.
			buffer[i].name = string.Empty + (i + startID);
		}
	}
}
