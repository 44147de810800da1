/*
 * A plain class with no members or behaviour.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

public class SDKForIOS
{
}
