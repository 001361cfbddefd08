/*
 * Checks the messages exchanged with the hosting page: player data taken from it, and invite,
 * stats and payment calls logged to it. Messages are sent to the Core object by name, the way the
 * page would send them. A delayed fallback is then given time to load the friends' names.
 */
using UnityEngine;
using Xunit;

public class SocialTests
{
	[Fact]
	public void ThePageGetsInvitesStatsAndPaymentsAndGivesTheProfile()
	{
		string uid = Client.SignIn();
		Assert.Equal("Иван Броневой", parameters.PLAYER_NAME);
		Assert.Equal(uid, parameters.sapi_uid);
		Assert.Equal(uid, core.network.users.friends);

		ngui.gui.ClickFriend();
		Assert.True(Client.Logged("Page: SAPIInviteFriend"));
		GameObject.Find("Core").SendMessage("Login");
		GameObject.Find("Core").SendMessage("Payment", 10);
		Assert.True(Client.Logged("Page: StatsLogin()") && Client.Logged("Page: StatsPayment(10)"));

		GameObject.Find("Core").SendMessage("PaymentDialog0");
		// PaymentDialog0 asks the page for 1 and Payment5 asks for 50.
		Assert.True(Client.Logged("Page: SAPIPaymentDialog(SAPIPaymentDialog, 1, )"));
		GameObject.Find("Core").SendMessage("Payment5");
		Assert.True(Client.Logged("Page: SAPIPaymentDialog(SAPIPaymentDialog, 50, )"));
		Engine.Run(0.2f);
		Assert.False(ngui.gui.errorPanel.Visible);
		Assert.Equal(50, parameters.PLAYER_PLATINUM);

		// The friends' answer came before the users were loaded; the 5 s fallback asks again and the names load.
		Assert.True(Engine.RunUntil(() => core.network.users.player.first_name == "Иван", 7f));
		Assert.Equal("Иван Броневой", core.network.users.player.full_name);
	}
}
