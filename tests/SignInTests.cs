/*
 * Follows a player from the first start to the menu, checking the loading steps, the starting
 * values, the first-game panel and the daily bonus, and checks that both panels stay hidden on a
 * second sign-in the same day. A second test feeds new user data and a shortened enemy timer, and
 * checks that the rank, experience and enemy count follow.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SignInTests
{
	[Fact]
	public void NewPlayerSeesLoadingThenMenuFirstGameAndDailyBonus()
	{
		string uid = Client.NewUid();
		Client.Start(uid);
		var texts = new List<string> { ngui.gui.loadPanel.LoadText };
		// The initial text is captured first, then every change, so the list holds the loading
		// steps in the order they were shown.
		ngui.gui.loadPanel.LoadTextProperty.OnChange += () => texts.Add(ngui.gui.loadPanel.LoadText);
		Assert.True(Client.Until(() => !ngui.gui.loadPanel.Visible && core.network.users.player != null));
		Assert.Equal(new[] { "Загрузка", "Соединение с сервером", "Получение данных игрока", "Получаем друзей", "Загрузка магазина" }, texts);

		Engine.Run(0.1f);
		ButtonPanel menu = ngui.gui.buttonPanel;
		Assert.True(menu.Visible);
		Assert.Equal("5000", menu.Gold);
		Assert.Equal("50", menu.Platinum);
		Assert.Equal("0", menu.LeavelString);
		Assert.Equal("Рядовой", menu.LeavelZvanie);
		// A new player starts at level 0 with 0 of 10 experience.
		Assert.Equal("0/10", menu.LeavelInt);
		Assert.Equal("1/100", menu.EnemyInt);
		// The enemy countdown starts just under five minutes.
		Assert.StartsWith("04:5", menu.EnemyString);
		Assert.True(ngui.gui.firstGamePanel.Visible);

		Bonus bonus = ngui.gui.bonusPanel;
		Assert.True(bonus.Visible);
		Assert.Equal(Color.white, bonus.ColorDay1);
		// Day 1 is shown white and the later days red.
		Assert.Equal(Color.red, bonus.ColorDay2);
		Assert.Equal(Color.red, bonus.ColorDay6);
		Assert.Equal(new[] { "1", "1", "1", "1" }, new[] { bonus.Rasxod1, bonus.Rasxod2, bonus.Rasxod3, bonus.Rasxod4 });
		Assert.Equal("1", ngui.gui.rashod.Hp);
		bonus.Close();
		Assert.False(bonus.Visible);

		// The same day again: no first game, no bonus.
		Client.SignIn(uid);
		Assert.False(ngui.gui.firstGamePanel.Visible);
		Assert.False(ngui.gui.bonusPanel.Visible);
	}

	[Fact]
	public void RankFollowsTheLevelAndTheEnemyTimerAsksTheServer()
	{
		Client.SignIn();
		// Sets the player to level 3 with 95 experience, which the menu shows against 270 and with
		// a different rank.
		core.network.users.AddNewUser(parameters.sapi_uid, "0", "95", "3", 0, false, true, false);
		Engine.Run(0.05f);
		Assert.Equal("3", ngui.gui.buttonPanel.LeavelString);
		Assert.Equal("Сержант", ngui.gui.buttonPanel.LeavelZvanie);
		Assert.Equal("95/270", ngui.gui.buttonPanel.LeavelInt);

		// The private time field is shortened through reflection so the enemy timer runs out
		// almost at once and asks the server, which raises ENEMY to 2.
		typeof(ngui).GetField("time", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(core.ngui, 0.01f);
		Assert.True(Client.Until(() => parameters.ENEMY == 2));
		Engine.Run(0.05f);
		Assert.Equal("2/100", ngui.gui.buttonPanel.EnemyInt);
	}
}
