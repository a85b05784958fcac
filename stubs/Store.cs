// Stand-in for the app store's in-app billing: nothing can be paid here, so a purchase is refused and a restore finds nothing,
// unless a test's own call has granted the product.
using System;
using System.Collections.Generic;

public static class Store
{
	static List<string> owned = new List<string>();

	public static bool IsPurchased(string product)
	{
		return owned.Contains(product);
	}

	// Asks to buy the product; done(bought, error).
	public static void Purchase(string product, Action<bool, string> done)
	{
		if (owned.Contains(product)) {
			done(true, null);
		} else {
			done(false, "payment not possible: unpaid");
		}
	}

	// Hands back the products bought earlier.
	public static void Restore(Action<List<string>> done)
	{
		done(new List<string>(owned));
	}

	// For tests only: the product counts as bought.
	public static void Grant(string product)
	{
		if (!owned.Contains(product)) {
			owned.Add(product);
		}
	}

	public static void Reset()
	{
		owned.Clear();
	}
}
