/*
 * Tests the menu and panel logic of the ngui view without a server. The constructor resets the
 * engine and builds a bare Core object with the view and its root context, and every test reads
 * the resulting Ui through ngui.gui. OpenEveryWindow and AnyWindowOpen cover the same seven
 * windows, so the tests can check that a menu button closes all of them except its own. The other
 * tests check that close buttons toggle their panels, that the consumable buttons share one
 * purchase panel, and that messages, console lines and loading progress reach their panels.
 */
using EZData;
using UnityEngine;
using Xunit;

public class UiTests
{
	ngui view;
	readonly Ui gui;

	public UiTests()
	{
		Engine.Reset();
		Engine.Loading(delegate
		{
			var go = new GameObject("Core");
			view = go.AddComponent<ngui>();
			view.View = go.AddComponent<NguiRootContext>();
			// One rank name is enough for level 0.
			view.leavelString = new[] { "Рядовой" };
		});
		gui = ngui.gui;
		// The static Ui is the same object as the context bound to the view.
		Assert.Same(gui, view.View.Context);
	}

	void OpenEveryWindow()
	{
		gui.wGame.Visible = gui.wGold.Visible = gui.optionsPanel.Visible = gui.unityPanel.Visible = true;
		gui.shopPanel.Visible = gui.inventoryPanel.Visible = gui.upgrade.Visible = true;
	}

	bool AnyWindowOpen()
	{
		return gui.wGame.Visible || gui.wGold.Visible || gui.optionsPanel.Visible || gui.unityPanel.Visible
			|| gui.shopPanel.Visible || gui.inventoryPanel.Visible || gui.upgrade.Visible;
	}

	[Fact]
	public void MenuButtonsOpenTheirPanelAloneAndInventoryToggles()
	{
		OpenEveryWindow();
		gui.buttonPanel.BuyGold();
		Assert.True(gui.wGold.Visible);
		gui.wGold.Visible = false;
		Assert.False(AnyWindowOpen());

		OpenEveryWindow();
		gui.buttonPanel.Shop();
		Assert.True(gui.shopPanel.Visible);
		gui.shopPanel.Visible = false;
		Assert.False(AnyWindowOpen());

		OpenEveryWindow();
		gui.buttonPanel.Record();
		Assert.True(gui.recordPanel.Visible);
		// The record panel is not among the seven windows, so opening it leaves none of them open.
		Assert.False(AnyWindowOpen());

		OpenEveryWindow();
		gui.inventoryPanel.Visible = false;
		// Close toggles: from hidden it opens the inventory and closes gold, shop and upgrade.
		gui.inventoryPanel.Close();
		Assert.True(gui.inventoryPanel.Visible);
		Assert.False(gui.wGold.Visible || gui.shopPanel.Visible || gui.upgrade.Visible);
		gui.inventoryPanel.Close();
		Assert.False(gui.inventoryPanel.Visible);
	}

	[Fact]
	public void CloseButtonsToggleTheirPanels()
	{
		gui.scorePanel.Close();
		gui.buyPanel.Close();
		gui.recordPanel.Close();
		gui.gamePanel.Close();
		gui.firstGamePanel.Close();
		gui.consolePanel.Click();
		// Each of these controls toggles, so one call on a hidden panel shows it.
		Assert.True(gui.scorePanel.Visible && gui.buyPanel.Visible && gui.recordPanel.Visible && gui.gamePanel.Visible && gui.firstGamePanel.Visible && gui.consolePanel.Visible);
		gui.scorePanel.Close();
		gui.firstGamePanel.Close();
		gui.consolePanel.Click();
		Assert.False(gui.scorePanel.Visible || gui.firstGamePanel.Visible || gui.consolePanel.Visible);
	}

	[Fact]
	public void ConsumableButtonsToggleThePurchasePanel()
	{
		gui.rashod.Click();
		Assert.True(gui.rashod.Visible);
		gui.rashod.ClickHp();
		Assert.True(gui.buyRashodPanel.Visible);
		gui.rashod.ClickGuard();
		// The consumable buttons toggle one shared panel, so the next button closes what the
		// previous one opened.
		Assert.False(gui.buyRashodPanel.Visible);
		gui.rashod.ClickExpl();
		Assert.True(gui.buyRashodPanel.Visible);
		gui.rashod.ClickSpeed();
		Assert.False(gui.buyRashodPanel.Visible);
		gui.rashod.Click();
		Assert.False(gui.rashod.Visible);
	}

	[Fact]
	public void MessagesConsoleAndLoadingReachTheirPanels()
	{
		int changes = 0;
		gui.errorPanel.ErrorProperty.OnChange += () => changes++;
		ngui.Massage("Недостаточно золота");
		Assert.True(gui.errorPanel.Visible);
		Assert.Equal("Недостаточно золота", gui.errorPanel.Error);
		Assert.Equal(1, changes);
		gui.errorPanel.Close();
		Assert.False(gui.errorPanel.Visible);

		ngui.Console("one");
		ChatAddMassage.Add("two");
		// Each console line is indented by four spaces and ends with a newline.
		Assert.Equal("    one\n    two\n", gui.consolePanel.Text);

		Assert.True(gui.loadPanel.Visible);
		view.LoadText("Загрузка магазина");
		Assert.Equal("Загрузка магазина", gui.loadPanel.LoadText);
		// Finishing the download swaps the load panel for the menu and the tank selection arrows.
		view.DownloadColplete();
		Assert.False(gui.loadPanel.Visible);
		Assert.True(gui.buttonPanel.Visible && gui.selectTankButton.VisibleLeft && gui.selectTankButton.VisibleRight);
		Assert.False(gui.inventoryPanel.Visible);
	}
}
