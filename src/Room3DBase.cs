/*
 * Base for room items whose OnNormal and OnChoose keep ChooseState false or true.
 */
using UnityEngine;
public class Room3DBase : MonoBehaviour
{
    virtual public void OnNormal()
    {
        ChooseState = false;
    }

    virtual public void OnChoose()
    {
        ChooseState = true;
    }

    virtual public void OnRoomIn() { }

    public bool ChooseState { get; set; }
}
