/*
 * Destroys its own game object when AnimDone is called; LoadLogin does nothing.
 */
using UnityEngine;

public class UIPublicLunch : MonoBehaviour
{

    void Start ()
    {
	}

    public void LoadLogin()
    {
        
    }

    public void AnimDone()
    {
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }
}
