// Stands in for the ShareSDK namespace: the game only has `using cn.sharesdk.unity3d;` lines and
// calls nothing in it, so the namespace holds a single empty type to exist.
namespace cn.sharesdk.unity3d
{
    public static class ShareSdkNamespace
    {
    }
}
