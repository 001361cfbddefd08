/*
 * Covers the helpers the game relies on: network_serializer round trips with the value types its
 * callers cast, parameters.Arg field splitting, network_users levels and sorting, and the upgrade
 * panel figures that SelectTank shows after Client.SignIn.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void SerializerRoundTripsEveryTypeTheCallersCast()
	{
		var s = new network_serializer();
		var data = new Hashtable
		{
			{ "gold", "5000" }, { "login", true }, { "sid", 3 }, { "name", "Иван \"Броня\" \\ 1,2" },
			{ "id", new ArrayList { "0", "2" } }, { "inventory", new Hashtable { { 0, "1" }, { 3, "4" } } }, { "none", null }
		};
		var back = (Hashtable)s.Unserialize(s.Serialize(data));
		Assert.Equal("5000", back["gold"]);
		Assert.Equal(true, back["login"]);
		Assert.Equal(3, back["sid"]);
		Assert.Equal("Иван \"Броня\" \\ 1,2", back["name"]);
		Assert.Equal(new ArrayList { "0", "2" }, back["id"]);
		Assert.Equal("4", ((Hashtable)back["inventory"])[3]);
		Assert.Null(back["none"]);
		// A null value comes back as a key that is present, not as a missing key.
		Assert.True(back.ContainsKey("none"));
		// Surrounding whitespace is accepted, while a non-JSON error line or truncated input
		// throws.
		Assert.Equal(false, s.Unserialize(" false "));
		Assert.Equal(100, s.Unserialize("100"));
		Assert.Equal("7", s.Unserialize("\"7\""));
		Assert.Equal(new ArrayList(), s.Unserialize("[]"));
		Assert.ThrowsAny<Exception>(() => s.Unserialize("error:bad secure_key"));
		Assert.ThrowsAny<Exception>(() => s.Unserialize("{\"gold\":"));
	}

	[Fact]
	public void ArgReadsCommaSeparatedFields()
	{
		string init = "10000001,key,,,http://127.0.0.1:8180/server.php,ru,vk,1";
		Assert.Equal("10000001", parameters.Arg(init, 0));
		Assert.Equal("key", parameters.Arg(init, 1));
		// An empty field reads as "0", while an index past the last field, or an empty input,
		// gives an empty string.
		Assert.Equal("0", parameters.Arg(init, 2));
		Assert.Equal("http://127.0.0.1:8180/server.php", parameters.Arg(init, 4));
		Assert.Equal("1", parameters.Arg(init, 7));
		Assert.Equal(string.Empty, parameters.Arg(init, 8));
		Assert.Equal(string.Empty, parameters.Arg(string.Empty, 0));
		// With true, the parts are returned as ints.
		Assert.Equal(new ArrayList { 1, 2, 30 }, parameters.StringToArray("1,2,30", true));
	}

	[Fact]
	public void LevelsAndNextEnemyChangeAtTheirEdgesAndSortPutsTheBestFirst()
	{
		Engine.Reset();
		network_users users = null;
		Engine.Loading(() => users = new GameObject("Users").AddComponent<network_users>());
		Engine.Run(0.05f);
		// Each triple is points, expected level and expected nextEnemy; from level 18 on,
		// nextEnemy is 0.
		int[][] edges = { new[] { 9, 0, 10 }, new[] { 10, 1, 30 }, new[] { 29, 1, 30 }, new[] { 30, 2, 90 }, new[] { 499, 4, 500 },
			new[] { 2500, 9, 5000 }, new[] { 29999, 17, 30000 }, new[] { 30000, 18, 40000 }, new[] { 40000, 18, 0 }, new[] { 300000, 18, 0 } };
		foreach (int[] e in edges)
		{
			NetworkUser u = users.AddNewUser("u" + e[0], e[0].ToString(), e[0].ToString(), "0", 0, true, false, false);
			Assert.Equal(e[1], u.leavel);
			Assert.Equal(e[2], u.nextEnemy);
		}
		// Sorting puts the most points first, from 300000 down to 9, and leaves users_top empty.
		users.SortAll();
		Assert.Equal(edges.Length, users.users_friends.Count);
		Assert.Equal("u300000", users.users_friends[0].uid);
		Assert.Equal("u9", users.users_friends[edges.Length - 1].uid);
		Assert.Empty(users.users_top);
	}

	[Fact]
	public void UpgradeSumsAndRowVisibility()
	{
		Client.SignIn();
		// The tag is looked up exactly as it is spelled here.
		SelectTank garage = GameObject.FindGameObjectWithTag("Profille").GetComponent<SelectTank>();
		int[] maxShown = { 154, 157, 160, 163, 171 };
		for (int level = 0; level <= 4; level++)
		{
			garage.tanks[0].max = level;
			garage.TankSelected();
			Assert.Equal(maxShown[level].ToString(), ngui.gui.upgrade.Max);
			// The max row is hidden at level 4 and the money row from level 3 on.
			Assert.Equal(level < 4, ngui.gui.upgrade.VisibleMax);
			Assert.Equal(level < 3, ngui.gui.upgrade.VisibleBaksMax);
			Assert.Equal(level.ToString(), ngui.gui.upgrade.BaksLeavelMax);
		}
		garage.tanks[0].reload = 2;
		garage.TankSelected();
		// A reload of 2 less 7% is 1.86; it is computed as a float so that ToString formats it the
		// same way the panel does.
		Assert.Equal((2f - 2f * 7 / 100).ToString(), ngui.gui.upgrade.Reload);
	}
}
