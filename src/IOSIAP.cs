/*
 * An empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

public class IOSIAP : MonoBehaviour
{
}
