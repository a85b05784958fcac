/*
 * Shows or hides this object and all its children depending on the lite license state, and
 * re-evaluates whenever the license changes.
 */
using UnityEngine;

public class LiteObjectStateChanger: MonoBehaviour {
	public bool liteState;

	protected virtual void Start() {
		SetState();
		LicenseCheck.Instance.LicenseChange += SetState;
	}
	
	protected virtual void SetState() {
		gameObject.SetActiveRecursively( StateCondition() );
	}

	protected bool StateCondition() {
		// True when liteState matches IsLite: with IsLite true and liteState false the object is
		// hidden.
		return LicenseCheck.Instance.IsLite && liteState || !LicenseCheck.Instance.IsLite && !liteState ;
	}
}
