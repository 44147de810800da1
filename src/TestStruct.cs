using UnityEngine;


/// <summary>
/// Calls Example.Main on start, which does nothing.
/// </summary>
public class TestStruct : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        Example.Main();
    }

    // Update is called once per frame
    void Update()
    {

    }
   
}
public class Example
{
    public static void Main()
    {
    }
}
