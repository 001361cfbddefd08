/*
 * Tests Mission's scoring on its own: Start resets the engine, loads a Mission with one success
 * and one failure message, registers the shared ended list as a status callback and runs 0.05 s.
 * Objective makes callbacks that report a fixed progress and text, where 1 is done and −1 is
 * failed. Each test removes its callback at the end, because Mission registers callbacks
 * statically while xUnit builds a new class instance, and so a new list, for every test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MissionTests
{
	readonly List<bool> ended = new List<bool>();

	Mission Start(params bool[] primary)
	{
		Engine.Reset();
		Mission mission = null;
		Engine.Loading(delegate
		{
			mission = new GameObject("Mission").AddComponent<Mission>();
			mission.successMessages = new[] { "won" };
			mission.failureMessages = new[] { "lost" };
		});
		Mission.AddStatusCallback(ended.Add);
		Engine.Run(0.05f);
		return mission;
	}

	static Mission.ObjectiveStatusCallback Objective(float progress, string text)
	{
		return delegate(Mission.Status s) { s.progress = progress; s.text = text; };
	}

	[Fact]
	public void PrimaryObjectivesDoneWinTheMission()
	{
		Mission mission = Start();
		Mission.AddObjective(Objective(1f, "Destroy the base"), true);
		Mission.AddObjective(Objective(0.5f, "Capture the flag"), false);
		// A single primary objective at 1 wins, even with an optional one still at 0.5.
		Assert.True(Engine.RunUntil(() => mission.missionIsOver, 2f));
		Assert.True(mission.successful);
		Assert.Equal("won", mission.finalMessage);
		Assert.Equal("- (Done) Destroy the base", Mission.primaryObjectives[0].text);
		Assert.Equal("- (Optional) Capture the flag", Mission.optionalObjectives[0].text);
		// The status callback runs exactly once, reporting a win.
		Assert.Equal(new[] { true }, ended);
		Mission.RemoveStatusCallback(ended.Add);
	}

	[Fact]
	public void OptionalObjectivesAloneScoreAsPrimary()
	{
		Mission mission = Start();
		Mission.AddObjective(Objective(1f, "a"), false);
		Mission.AddObjective(Objective(0.5f, "b"), false);
		Engine.Run(0.5f);
		Assert.False(mission.missionIsOver);
		// With no primary objectives, the optional ones are averaged: (1 + 0.5) / 2 = 0.75.
		Assert.Equal(0.75f, mission.missionCompletion, 3);
		// A progress of −1 fails c, and with only optional objectives that loses the mission.
		Mission.AddObjective(Objective(-1f, "c"), false);
		Assert.True(Engine.RunUntil(() => mission.missionIsOver, 2f));
		Assert.False(mission.successful);
		Assert.Equal("- (Failed) c", Mission.optionalObjectives[2].text);
		Mission.RemoveStatusCallback(ended.Add);
	}

	[Fact]
	public void FailedPrimaryObjectiveOrFailLosesAndResetStartsAgain()
	{
		Mission mission = Start();
		Mission.ObjectiveStatusCallback primary = Objective(-1f, "Keep the tank alive");
		Mission.AddObjective(primary, true);
		Assert.True(Engine.RunUntil(() => mission.missionIsOver, 2f));
		Assert.False(mission.successful);
		Assert.Equal("lost", mission.finalMessage);

		int resets = 0;
		Mission.AddResetCallback(() => resets++);
		// The reset runs every registered reset callback once, clears missionIsOver and clears the
		// failed flag on each objective.
		Mission.ResetMission();
		Assert.Equal(1, resets);
		Assert.False(mission.missionIsOver);
		Assert.False(Mission.primaryObjectives[0].failed);

		Mission.RemoveObjective(primary);
		Mission.AddObjective(Objective(0.2f, "Hold"), true);
		// A message passed to Fail replaces the failure messages.
		Mission.Fail("Out of tanks");
		Assert.True(Engine.RunUntil(() => mission.missionIsOver, 2f));
		Assert.Equal("Out of tanks", mission.finalMessage);
		// One false for each of the two losses.
		Assert.Equal(new[] { false, false }, ended);
		Mission.RemoveStatusCallback(ended.Add);
	}
}
