/*
 * Scroll-value helper for the ranking list, keyed by ranking type.
 */
using UnityEngine;

public class UIRankingScrollValueChange : UIScrollRectValueChangeHelp<CMD_Plaza.enTopType>
{

}
