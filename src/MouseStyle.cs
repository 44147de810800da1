/*
 * Draws a custom on-screen cursor as a UI element. Awake caches the Mouse and Cent children, and
 * Start sets both rocking. Callers move the cursor through UpdateCursorPos or SetCursorPos and
 * read it back with GetCursorPos.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MouseStyle : MonoBehaviour
{
    RectTransform rectMouse;
    RectTransform rectCent;
    Image mouseImage;

    public static MouseStyle instance;
    Animator animator;

    private void Awake()
    {
        instance = this;
        Transform trMouse = transform.FindChild("Mouse");
        rectMouse = trMouse.GetComponent<RectTransform>();
        animator = trMouse.GetComponent<Animator>();
        rectCent = trMouse.FindChild("Cent").GetComponent<RectTransform>();
        // The system cursor stays visible only when running in the Windows editor and is hidden on
        // every other platform, leaving the drawn cursor as the only pointer.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            Cursor.visible = true;
        }else
        {
            Cursor.visible = false;
        }
       
    }

    void Start()
    {
        // Both tweens loop forever in yoyo mode. The outer cursor swings to 130 degrees and back,
        // 2.2 s each way, while Cent turns to -90 degrees in half that time.
        rectMouse.DOLocalRotate(
            		new Vector3(0.0f,
                            0.0f,
                            130.0f),
            		2.2f, RotateMode.Fast).SetEase(Ease.InOutBack)
                                    .SetLoops(-1, LoopType.Yoyo);
        rectCent.DOLocalRotate(
            		new Vector3(0.0f,
                            0.0f,
                            -90f),
            		1.1f, RotateMode.Fast).SetEase(Ease.InOutBack)
                                    .SetLoops(-1, LoopType.Yoyo);
    }

	public void MouseVisible(bool state)
	{
		Cursor.visible = state;
	}

    public void UpdateCursorPos(Vector2 pos)
    {
        // Each axis is multiplied by its own rate, so the caller's coordinates are rescaled before
        // they become the anchored position; SetCursorPos, by contrast, applies a position
        // unscaled.
        rectMouse.anchoredPosition = new Vector2(pos.x * Constant.Exe_Width_RealRate, pos.y * Constant.Exe_Height_RealRate);

        // GetMouseButtonDown is true only in the frame the left button goes down, so the click
        // animation fires once per press.
        if(Input.GetMouseButtonDown(0))
        {
            animator.SetTrigger("click");
        }
    }

	public void SetCursorPos(Vector2 newPos)
	{
		rectMouse.anchoredPosition = newPos;
	}

	public Vector2 GetCursorPos()
	{
		return rectMouse.anchoredPosition;
	}
}
