using UnityEngine;

// Constants the scripts share: layers, the reference screen, input timing and text limits.
public class Config
{
	public const float ANDROID_TAP_TIME = 0.25f;	// a drag shorter than this counts as a tap
	public const float BUBBLE_PADDING = 2.0f;
	public const int GUI_LAYER = 8;
	public const int NO_RENDER_LAYER = 9;
	public const int DELETED_LAYER = 10;
	public const float SCREEN_WIDTH = 1024.0f;
	public const float SCREEN_HEIGHT = 768.0f;
	public const float BASE_DPI = 132.0f;
	public const string BUNDLE_VERSION = "1.0";
	public const int MAX_NICK_LENGTH = 16;
	public const int MAX_PASSWORD_LENGTH = 16;
	public const int MAX_MESSAGE_LENGTH = 128;
}
