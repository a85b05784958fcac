/*
 * After the delay, shows a selection notice and opens the Android album picker.
 */
using UnityEngine;

public class LoadCustomImageButton : DelayButton
{
	protected override void PostDelayAction ()
	{
		Popup.Instance.DisplayState(PopupText.CUSTOM_IMAGE_SELECTED);
		
		EtceteraAndroid.promptForPictureFromAlbum(0, 0, "custom");
	}
}
