using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the player's diamonds on the menu camera and shows them on the shop panel.
/// </summary>
public class Shop : MonoBehaviour
{
	public float Diamonds;

	private Text Money;

	void Awake ()
	{
		// Looked up while every panel is still active; MenuCamera.Start turns the shop panel off.
		Money = GameObject.Find ("Money").GetComponent<Text> ();
		Diamonds = PlayerPrefs.GetFloat ("Diamonds");
		Money.text = Diamonds.ToString ();
	}

	public void Save ()
	{
		// Store the diamonds on the device and show them again.
		PlayerPrefs.SetFloat ("Diamonds", Diamonds);
		Money.text = Diamonds.ToString ();
	}
}
