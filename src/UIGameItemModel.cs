using UnityEngine;

/// <summary>
/// Makes list rows of the game panels from a hidden template row: the copy sits beside the
/// template, at scale one and z 0, and is active.
/// </summary>
public static class UIGameItemModel
{
    public static GameObject Clone(GameObject goModel)
    {
        GameObject goItem = Object.Instantiate(goModel);
        goItem.transform.SetParent(goModel.transform.parent);
        goItem.transform.localScale = Vector3.one;
        Vector3 v3Pos = goItem.transform.localPosition;
        v3Pos.z = 0;
        goItem.transform.localPosition = v3Pos;
        goItem.SetActive(true);
        return goItem;
    }
}
