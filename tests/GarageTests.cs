/*
 * Tests the garage as a signed-in player uses it. Tanks are browsed with the select buttons, and
 * purchases and upgrades go to the server. Client.Message waits for the server's answer text, and
 * Client.Refreshed waits for the refresh that follows, so state is read only after both. Garage is
 * looked up anew on each use.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// The tag is spelled "Profille", as the scene uses it.
	/// </summary>
	static SelectTank Garage { get { return GameObject.FindGameObjectWithTag("Profille").GetComponent<SelectTank>(); } }

	[Fact]
	public void BrowsingShowsEachTankAndOnlyAnOwnedOneGoesToBattle()
	{
		Client.SignIn();
		Assert.Equal("Tank1", SelectTank.tank.name);
		Assert.False(ngui.gui.buyPanel.Visible);
		Assert.True(ngui.gui.upgrade.VisibleUpgrade && ngui.gui.upgrade.VisibleMax && ngui.gui.upgrade.VisibleBaksMax);

		ngui.gui.selectTankButton.Right();
		Upgrade u = ngui.gui.upgrade;
		Assert.True(ngui.gui.buyPanel.Visible);
		Assert.Equal(1, ngui.gui.buyPanel.Id);
		Assert.Equal("3000", ngui.gui.buyPanel.Price1);
		Assert.Equal("30", ngui.gui.buyPanel.Price2);
		Assert.Equal("206", u.Max);
		Assert.Equal("6", u.UpgradeMax);
		Assert.Equal("2000", u.BaksMax);
		Assert.Equal("20", u.PlatinumMax);
		Assert.Equal("2", u.BaksLeavelHp);
		Assert.Equal(Color.red, u.ColorHp);
		// On an unowned tank the upgrade controls are hidden, while the selected tank stays Tank1.
		Assert.False(u.VisibleUpgrade || u.VisibleMax || u.VisibleBaksMax);
		Assert.Equal("Tank1", SelectTank.tank.name);

		ngui.gui.selectTankButton.Right();
		ngui.gui.selectTankButton.Right();
		ngui.gui.selectTankButton.Right();
		// The view was already at 1 after the first Right. Three more reach only 3, so browsing
		// stops at 3, and four Lefts from 3 stop at 0.
		Assert.Equal(3, SelectTank.mCurrentProfile);
		ngui.gui.selectTankButton.Left();
		ngui.gui.selectTankButton.Left();
		ngui.gui.selectTankButton.Left();
		ngui.gui.selectTankButton.Left();
		Assert.Equal(0, SelectTank.mCurrentProfile);
		Assert.Equal("154", u.Max);
		Assert.Equal(Color.green, u.ColorMax);
	}

	[Fact]
	public void BuyingATankWithGoldOrPlatinum()
	{
		Client.SignIn();
		ngui.gui.selectTankButton.Right();
		Assert.Equal("Поздравляем с покупкой!", Client.Message(ngui.gui.buyPanel.Click1));
		Client.Refreshed();
		Assert.True(Garage.tanks[1].bought);
		// 3000 gold paid from a starting 5000 leaves 2000.
		Assert.Equal("2000", ngui.gui.buttonPanel.Gold);
		Assert.Equal("Tank2", SelectTank.tank.name);
		Assert.False(ngui.gui.buyPanel.Visible);

		ngui.gui.selectTankButton.Right();
		Assert.Equal("Не достаточно средств. Пополните их в левом верхнем углу.", Client.Message(ngui.gui.buyPanel.Click2));
		Client.Refreshed();
		Assert.False(Garage.tanks[2].bought);
		Assert.Equal("50", ngui.gui.buttonPanel.Platinum);
		// The refused platinum purchase leaves the selection on the bought tank.
		Assert.Equal("Tank2", SelectTank.tank.name);
	}

	[Fact]
	public void UpgradesRaiseTheLevelUntilTheTopOrTheMoneyRunsOut()
	{
		Client.SignIn();
		for (int level = 1; level <= 4; level++)
		{
			// Each upgrade costs 1000 gold. After four, Max rises from 154 to 171 and the player
			// has 1000 left.
			Assert.Equal("Поздравляем с апгрейдом!", Client.Message(() => core.network.actions.UpgradeWeapon1(0, 1000, 1, false)));
			Client.Refreshed();
			Assert.Equal(level, Garage.tanks[0].max);
		}
		Assert.Equal("171", ngui.gui.upgrade.Max);
		Assert.False(ngui.gui.upgrade.VisibleMax);
		Assert.Equal("Не достаточно средств. Пополните их в левом верхнем углу.", Client.Message(() => core.network.actions.UpgradeWeapon1(0, 1000, 1, false)));
		Client.Refreshed();
		Assert.Equal("Не достаточно средств. Пополните их в левом верхнем углу.", Client.Message(() => core.network.actions.UpgradeWeapon1(0, 5000, 5, false)));
		Client.Refreshed();
		Assert.Equal(4, Garage.tanks[0].max);
		Assert.Equal(0, Garage.tanks[0].hp);
		// 5000 − 4 × 1000 = 1000, so the two refused upgrades charged nothing.
		Assert.Equal("1000", ngui.gui.buttonPanel.Gold);
	}
}
