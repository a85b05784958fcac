/*
 * Awake reads the store's record once to set IsLite. Buy and Restore each show a waiting popup,
 * then end in one message: success through Unlock, or an error or not-found text. Unlock clears
 * IsLite and raises LicenseChange so listeners can show the full version.
 */
using System.Collections.Generic;
using UnityEngine;

// Whether the app is the Lite version: it asks the store whether the unlock was bought, and buys or restores it.
public class LicenseCheck : MonoBehaviour
{
	public const string PRODUCT = "gameplan.unlock";

	public event VoidDelegate LicenseChange;

	private static LicenseCheck instance;

	public static LicenseCheck Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(LicenseCheck)) as LicenseCheck;
			}
			return instance;
		}
	}

	public bool IsLite { get; private set; }

	void Awake()
	{
		instance = this;
		// After this, only Unlock changes the flag, so a purchase made elsewhere is not seen by
		// this instance.
		IsLite = !Store.IsPurchased(PRODUCT);
	}

	public void Buy()
	{
		Popup.Instance.DisplayState(PopupText.PURCHUASE_PURCHUASING);
		Store.Purchase(PRODUCT, delegate(bool bought, string error) {
			if (bought) {
				Unlock();
			} else {
				Debug.Log("Purchase: " + error);
				Popup.Instance.DisplayMessage(PopupText.PURCHUASE_PRODUCT_ERROR);
			}
		});
	}

	public void Restore()
	{
		Popup.Instance.DisplayState(PopupText.PURCHUASE_RESTORING);
		Store.Restore(delegate(List<string> products) {
			// Only PRODUCT unlocks; any other restored product ids are ignored.
			if (products.Contains(PRODUCT)) {
				Unlock();
			} else {
				Popup.Instance.DisplayMessage(PopupText.PURCHUASE_NOT_FOUND);
			}
		});
	}

	private void Unlock()
	{
		IsLite = false;
		Popup.Instance.DisplayMessage(PopupText.PURCHUASE_SUCCESS);
		if (LicenseChange != null) {
			LicenseChange();
		}
	}
}
