using UnityEngine;

/// <summary>
/// Extension-call forms of Util's component helpers, for callers that write go.AddAnyComponent&lt;T&gt;().
/// </summary>
public static class UtilExtension
{
    public static T AddAnyComponent<T>(this GameObject obj) where T : Component
    {
        return Util.AddAnyComponent<T>(obj);
    }

    public static T AddAnyComponent<T>(this Transform obj) where T : Component
    {
        return Util.AddAnyComponent<T>(obj);
    }

    public static ChildList AddChildListComponent(this GameObject obj)
    {
        return Util.AddChildListComponent(obj);
    }
}
