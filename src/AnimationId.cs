/*
 * Holds integer identifiers for page, submenu, palette, settings, popup, delete-button and
 * slide-list animations, grouped by the comments above them; the fields are static but neither
 * const nor readonly, so any code can reassign them at run time.
 */
using UnityEngine;

public static class AnimationId
{
	// Pages
	public static int SlidePageMoveAnimation = 0;
	public static int SlidePageHideAnimation = 2000;
	public static int SlidePageShowAnimation = 4000;

	// Submenu
	public static int SubmenuOnMoveBubbleAnimation = 6000;
	public static int SubmenuOnMoveContentAnimation = 6001;
	public static int SubmenuOnScaleContentAnimation = 6002;

	public static int PalleteOnScaleAnimation = 7000;
	public static int PalleteOnMoveAnimation = 7001;
	public static int SettingsAdvancedOnScaleAnimation = 7002;

	public static int PopupDisplayContentAnimation = 8000;
	public static int PopupDisplayBubbleAnimation = 8001;

	public static int DeleteButton = 8002;

	public static int SlideListSoftClampAnimation = 10000;
};
