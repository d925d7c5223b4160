// Stand-in for the billing service: not a store. Every purchase answers unpaid: it logs that the
// product was not bought and grants nothing.
using UnityEngine;

public class Purchaser : MonoBehaviour {

	public static Purchaser Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void BuyProductID (int productId)
	{
		Debug.Log ("Purchaser: product " + productId + " was not bought (no billing service)");
	}
}
