/*
 * Toggles only this object's own active flag, leaving its children untouched.
 */
using UnityEngine;

public class LiteSingleObjectStateChanger : LiteObjectStateChanger {
	protected override void SetState() {
		gameObject.active = StateCondition();
	}
}
