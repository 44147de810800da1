using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Start and Update are empty, so attaching this component adds no behaviour.
/// </summary>
public class UIPanelBtns : MonoBehaviour
{
    // Use this for initialization
    public void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
