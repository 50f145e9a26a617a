// Stand-in for the GoogleIAB billing plugin (Google Play billing not on this machine): answers unpaid, no purchase ever succeeds.
using UnityEngine;

/// Google Play in-app billing; here every purchase request is logged and refused, nothing is granted.
public static class GoogleIAB
{
	/// Asks to buy the product: logs the request and its refusal; no purchase succeeds.
	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB: purchase of '" + sku + "' requested");
		Debug.Log("GoogleIAB: purchase of '" + sku + "' refused: billing is not available, nothing granted");
	}
}
