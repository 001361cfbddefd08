/*
 * Reports game events to the hosting page by calling a named page function with a single string
 * argument.
 */
using UnityEngine;

public class network_stats : MonoBehaviour
{
	void Call(string functionName, string parameter)
	{
		Application.ExternalCall(functionName, new object[] {parameter});
	}

	void Register()
	{
		Call("StatsRegister", string.Empty);
	}

	void Returned()
	{
		Call("StatsReturned", string.Empty);
	}

	void GameOver()
	{
		Call("StatsGameOver", string.Empty);
	}

	/// <summary>
	/// The amount is sent as its decimal string.
	/// </summary>
	void Payment(int payment)
	{
		Call("StatsPayment", payment.ToString());
	}

	void BuyArtifact()
	{
		Call("StatsBuyArtifact", string.Empty);
	}

	void GiftArtifact()
	{
		Call("StatsGiftArtifact", string.Empty);
	}

	void NewDuel()
	{
		Call("StatsNewDuel", string.Empty);
	}

	void ConfirmDuel()
	{
		Call("StatsConfirmDuel", string.Empty);
	}

	void Login()
	{
		Call("StatsLogin", string.Empty);
	}
}
