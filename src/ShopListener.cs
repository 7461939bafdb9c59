using UnityEngine;

public class ShopListener : MonoBehaviour {

	public HelloWorld helloWorld;

	// mode 1 unlocks the challenge mode, 2 the timed mode; the product is named as its unlock flag.
	public void BuyProducts(int mode){
		Store.Buy (mode == 1 ? "lockChallengeMode" : "lockTimeMode", OnPurchase);
	}

	void OnPurchase(string product, bool paid){
		if (!paid) {
			Debug.Log ("purchase not paid: " + product);
			return;
		}
		PlayerPrefs.SetInt (product, 1);
		helloWorld.HideDialog ();
		helloWorld.ShowMenu ();
	}
}
