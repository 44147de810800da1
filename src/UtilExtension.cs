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

    /// <summary>
    /// A shown copy of a row template, placed under the template's parent.
    /// </summary>
    public static GameObject CloneItem(GameObject goItemModel)
    {
        GameObject goItem = Object.Instantiate(goItemModel);
        goItem.transform.SetParent(goItemModel.transform.parent);
        goItem.transform.localScale = Vector3.one;
        goItem.SetActive(true);
        return goItem;
    }
}
