/*
 * Checks RadarSite.GetEffectOn, which starts from 1 for a position and faction, adds 1 − d/40 for
 * each friendly site within range and subtracts the same for each enemy site, then clamps the
 * total to between 0 and 1.5.
 */
using UnityEngine;
using Xunit;

public class RadarSiteTests
{
	static void Site(int faction, Vector3 position)
	{
		var go = new GameObject("Site");
		go.transform.position = position;
		go.AddComponent<Unit>().faction = faction;
		go.AddComponent<RadarSite>().range = 40f;
	}

	[Fact]
	public void FriendlySitesAddEnemySitesSubtractClamped()
	{
		Engine.Reset();
		Engine.Loading(delegate
		{
			Site(1, new Vector3(10, 0, 0));
			Site(2, new Vector3(-20, 0, 0));
		});
		Engine.Run(0.05f);
		// friendly 10 away: +0.75; enemy 20 away: -0.5
		Assert.Equal(1.25f, RadarSite.GetEffectOn(Vector3.zero, 1), 3);
		Assert.Equal(0.75f, RadarSite.GetEffectOn(Vector3.zero, 2), 3);
		// At x = 10: 1 + 1 − 0.25 = 1.75, clamped to 1.5.
		Assert.Equal(1.5f, RadarSite.GetEffectOn(new Vector3(10, 0, 0), 1), 3);
		// Faction 3 has both sites as enemies: 1 − 1 − 0.25 = −0.25, clamped to 0.
		Assert.Equal(0f, RadarSite.GetEffectOn(new Vector3(-20, 0, 0), 3), 3);
		// At x = 500 both sites are out of range, so the base value of 1 is left.
		Assert.Equal(1f, RadarSite.GetEffectOn(new Vector3(500, 0, 0), 1), 3);
	}
}
