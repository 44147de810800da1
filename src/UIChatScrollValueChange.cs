/*
 * Binds the generic scroll-rect value-change helper to UIGamePanelChat.EnChatType.
 */
using UnityEngine;

public class UIChatScrollValueChange : UIScrollRectValueChangeHelp<UIGamePanelChat.EnChatType>
{


}
