/*
 * Drives the signed-in client through the shop's purchase paths and checks the results against
 * values the server returns. Each test signs in through Client, presses buttons on the panels
 * reachable from ngui.gui, and then polls with Client.Until wherever the answer arrives
 * asynchronously. The tests cover consumable purchases and running out of funds, options loaded
 * from a per-user prefs file, the gold, record, shop and console panels, and server actions
 * started as coroutines without any panel.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void ConsumablesAreBoughtAtTheServersPrice()
	{
		Client.SignIn();
		// Click toggles the panel, so it is hidden first to make this click open it.
		ngui.gui.rashod.Visible = false;
		ngui.gui.rashod.Click();
		Assert.True(ngui.gui.rashod.Visible);
		ngui.gui.rashod.ClickHp();
		Assert.True(ngui.gui.buyRashodPanel.Visible);

		BuyRashodPanel shop = ngui.gui.buyRashodPanel;
		// The prices are read back from the panel's display strings, which the click handlers
		// parse later.
		Assert.Equal(new[] { "5", "5", "8", "8" }, new[] { shop.Hp, shop.Guard, shop.Expl, shop.Speed });
		// Each purchase refreshes the inventory; one made while a refresh runs is shown by the next.
		Assert.Equal("Вы купили расходник.", Client.Message(shop.ClickHp));
		Assert.True(Client.Until(() => ngui.gui.rashod.Hp == "2"));
		Assert.Equal("Вы купили расходник.", Client.Message(shop.ClickGuard));
		Assert.True(Client.Until(() => ngui.gui.rashod.Guard == "2"));
		Assert.Equal("Вы купили расходник.", Client.Message(shop.ClickExpl));
		Assert.True(Client.Until(() => ngui.gui.rashod.Expl == "2"));
		Assert.Equal("Вы купили расходник.", Client.Message(shop.ClickSpeed));
		Assert.True(Client.Until(() => ngui.gui.rashod.Speed == "2"));
		// Worked numbers: 50 starting platinum minus 5 + 5 + 8 + 8 leaves 24.
		Assert.Equal(24, parameters.PLAYER_PLATINUM);

		for (int i = 0; i < 4; i++) Client.Message(shop.ClickExpl);
		// 24 platinum covers three more explosives at 8, so the fifth click gets the funds
		// message.
		Assert.Equal("Не достаточно средств. Пополните их в левом верхнем углу.", Client.Message(shop.ClickExpl));

		shop.Hp = "";
		// The price is parsed from the shown text, so an empty or non-numeric string throws
		// instead of buying.
		Assert.Throws<FormatException>(() => shop.ClickHp());
		shop.Guard = "пять";
		Assert.Throws<FormatException>(() => shop.ClickGuard());
	}

	[Fact]
	public void OptionsComeFromPlayerPrefsAndSoundTogglesAndSaves()
	{
		string uid = Client.NewUid();
		// The file name includes the uid and must exist before sign-in, where it is read; each
		// value carries a type prefix, i for int and f for float.
		File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "prefs-" + uid + ".txt"), new[] { "sound=i:0", "musicVolume=f:0.5" });
		Client.SignIn(uid);
		Assert.Equal(0.5f, ngui.gui.optionsPanel.VolumeMusic);
		Assert.False(ngui.gui.buttonPanel.SoundOn);
		// With sound stored as 0, the listener starts muted.
		Assert.Equal(0f, AudioListener.volume);

		ngui.gui.buttonPanel.ISoundOff();
		Assert.True(ngui.gui.buttonPanel.SoundOn);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(core.sounds.music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));

		ngui.gui.optionsPanel.VolumeMusic = 0.8f;
		// The music source follows the slider only after a frame runs.
		Engine.Run(0.05f);
		Assert.Equal(0.8f, core.sounds.music.volume);
		core.options.Save();
		// The file is reopened so the saved value is read from disk and not from memory.
		PlayerPrefs.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "prefs-" + uid + ".txt"));
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("musicVolume"));

		// The slider's change handlers, with the panel shown: the new values stay
		ngui.gui.optionsPanel.Visible = true;
		GameObject.Find("Core").SendMessage("OnChangeMusic", 0.4f);
		GameObject.Find("Core").SendMessage("OnChangeQuality", 3f);
		Engine.Run(0.05f);
		Assert.Equal(new[] { 0.4f, 0.4f, 3f }, new[] { ngui.gui.optionsPanel.VolumeMusic, core.sounds.music.volume, ngui.gui.optionsPanel.Quality });

		core.options.Fullscreen();
		Assert.True(Screen.fullScreen);
		core.options.WindowMode();
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void GoldRecordShopAndMailPanels()
	{
		Client.SignIn();
		ngui.gui.buttonPanel.BuyGold();
		WGold gold = ngui.gui.wGold;
		Assert.True(gold.Visible);
		Assert.Equal("гол", gold.Currency);
		Assert.Equal(new[] { "1000", "50000", "10", "500" }, new[] { gold.Gold0, gold.Gold4, gold.Gold5, gold.Gold9 });
		// Amounts and prices pair by index, for example 1000 gold for 1 and 50000 gold for 50.
		Assert.Equal(new[] { "1", "50", "1", "50" }, new[] { gold.Price0, gold.Price4, gold.Price5, gold.Price9 });

		ngui.gui.buttonPanel.Record();
		// Opening the record panel closes the gold window.
		Assert.True(ngui.gui.recordPanel.Visible && !gold.Visible);
		ngui.gui.buttonPanel.Shop();
		Assert.True(ngui.gui.shopPanel.Visible);

		ngui.gui.consolePanel.Text = "Привет";
		ngui.gui.consolePanel.Send();
		Assert.True(Client.Until(() => ngui.gui.consolePanel.Text.Contains(">> www >> 65") && ngui.gui.consolePanel.Text.EndsWith(">> true\n")));
	}

	[Fact]
	public void ServerCallsWithoutAButton()
	{
		Client.SignIn();
		core.network.actions.StartCoroutine(core.network.actions.AddBaks());
		// 5000 starting gold plus 100.
		Assert.True(Client.Until(() => parameters.PLAYER_GOLD == 5100));
		Assert.Contains("Получены баксы: 100", ngui.gui.consolePanel.Text);

		core.network.actions.StartCoroutine(core.network.actions.Verify("receipt", "signature"));
		Assert.True(Client.Until(() => Client.Logged("result:false")));

		core.network.actions.StartCoroutine(core.network.actions.SaveRekord(12, 3, 0));
		Assert.True(Client.Until(() => core.network.users.player.kill == "12"));
		Assert.Equal(1, core.network.users.player.leavel);
		Assert.Equal(30, core.network.users.player.nextEnemy);
		// The record save pays 120 more: 5100 + 120 = 5220.
		Assert.Equal(5220, parameters.PLAYER_GOLD);

		// The action id "99" makes the server answer with an error, which is shown in the console.
		core.network.StartCoroutine(core.network.Get(core.network.New("99", null)));
		Assert.True(Client.Until(() => ngui.gui.consolePanel.Text.Contains(">> error >> Ошибка - 'unknown action'")));
	}
}
