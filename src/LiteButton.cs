/*
 * After the delay, shows the lite popup with license buy and restore callbacks.
 */
using UnityEngine;

public class LiteButton : DelayButton {

	protected override void PostDelayAction() {
		base.PostDelayAction();

		Popup.Instance.DisplayLite( LicenseCheck.Instance.Buy, LicenseCheck.Instance.Restore );
	}
}
