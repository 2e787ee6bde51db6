using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Black holes, the shield and the space object rules. The planet is at pixel (126, 160).
/// </summary>
public class WorldTests
{
	[Fact]
	public void TapsInSpaceDropAtMostThreeBlackHolesThatShrinkAwayOnceTheFingerLifts()
	{
		Session s = Play.Start("Impact");
		// Of five taps in space between 3 and 3.4 seconds, only three make black holes, and a
		// single Cross with the negative sound marks a refused tap.
		s.Tap(3, 300, 200);
		s.Tap(3.1f, 305, 200);
		s.Tap(3.2f, 350, 100);
		s.Tap(3.3f, 400, 250, 1);
		s.Tap(3.4f, 420, 150);
		s.Run(4.5f);
		Assert.Equal(3, Play.Game.blackHoles.length);
		Assert.Equal(3, GameplayStatistics.blackHolesUsed);
		Assert.Single(s.Output, l => l.Contains("+ Cross"));
		Assert.True(s.Printed("AudioSource.Play: SoundFX/negative2"));
		// At 4.5 seconds the newest hole is larger than the oldest. Twelve seconds later all three
		// have shrunk away and been destroyed.
		Assert.True(((BlackHole)Play.Game.blackHoles[2]).transform.localScale.x > ((BlackHole)Play.Game.blackHoles[0]).transform.localScale.x);

		s.Run(12);
		Assert.Equal(0, Play.Game.blackHoles.length);
		Assert.Equal(3, s.Output.Count(l => l.Contains("- BlackHole")));
	}

	[Fact]
	public void TappingThePlanetRaisesTheShieldOnlyOnceChargedAndItEndsAfterItsLife()
	{
		Session s = Play.Start("Impact");
		// The planet tap at 30 seconds raises no shield. The tap at 62 does, and the shield
		// appears between 61 and 63 seconds.
		s.Tap(30, 126, 160);
		s.Tap(62, 126, 160);
		s.Run(61);
		Assert.False(s.Printed("+ Shield at"));
		s.Run(2);
		Assert.True(s.Printed("+ Shield at"));
		Assert.True(s.Printed("AudioSource.Play: SoundFX/shield"));
		Assert.Equal(1, GameplayStatistics.shieldsUsed);
		((Shield)Object.FindObjectsOfType(typeof(Shield))[0]).asteroidsDestroyed = 5;
		s.Run(8);
		Assert.Contains(s.Output, l => l.EndsWith("- Shield"));
		Assert.True(s.Printed("Social.ReportProgress: 184704 100"));
	}

	[Fact]
	public void InCollisionsTheLargerSurvivesTiesDestroyBothAndTheBarrelAlwaysLoses()
	{
		Session s = Play.Start("Impact");
		s.Run(2);
		// Each pair sits 0.5 apart and meets on the next frame. Size 3 against 5 loses the 3, 4
		// against 4 loses both, and the barrel of 10 loses to a rock of 3, so four are destroyed
		// and the rock is kept.
		SpaceObject small = Spawn(SpaceObject.BASIC_ASTEROID, new Vector3(10, 0, -3), 3);
		SpaceObject large = Spawn(SpaceObject.BASIC_ASTEROID, new Vector3(10.5f, 0, -3), 5);
		SpaceObject tieA = Spawn(SpaceObject.BASIC_ASTEROID, new Vector3(10, 0, 3), 4);
		SpaceObject tieB = Spawn(SpaceObject.BASIC_ASTEROID, new Vector3(10.5f, 0, 3), 4);
		SpaceObject barrel = Spawn(SpaceObject.EXPLOSIVE_BARREL, new Vector3(14, 0, 0), 10);
		SpaceObject rock = Spawn(SpaceObject.BASIC_ASTEROID, new Vector3(14.5f, 0, 0), 3);
		s.Run(Session.FrameTime);
		Assert.True(small.isDestroyed());
		Assert.False(large.isDestroyed());
		Assert.True(tieA.isDestroyed() && tieB.isDestroyed());
		Assert.True(barrel.isDestroyed());
		Assert.False(rock.isDestroyed());
		Assert.Equal(4, GameplayStatistics.asteroidsDestroyed);
	}

	[Fact]
	public void PlanetHitsCostPopulationTheShieldDestroysAndTheBoundaryDeflects()
	{
		Session s = Play.Start("Impact");
		s.Run(2);
		// A size-4 asteroid at 2.5 from the planet hits it within one frame, taking the population
		// from 10 to 9.6 billion, and it counts as destroyed.
		Spawn(SpaceObject.BASIC_ASTEROID, new Vector3(2.5f, 0, 0), 4);
		s.Run(Session.FrameTime);
		Assert.Contains("POPULATION: 9.6 BILLION", Play.Drawn);
		Assert.Equal(1, GameplayStatistics.asteroidsDestroyed);

		// At z -8.5 the asteroid meets the boundary and is counted as deflected, not destroyed.
		Spawn(SpaceObject.BASIC_ASTEROID, new Vector3(5, 0, -8.5f), 3);
		s.Run(Session.FrameTime);
		Assert.Equal(1, GameplayStatistics.asteroidsDeflected);

		// A shield placed at the origin stops a size-3 asteroid at 3.5. The asteroid is destroyed
		// and counted, and the population stays at 9.6.
		Shield shield = ((Transform)Object.Instantiate(Play.Game.shieldPrefab, Vector3.zero, Quaternion.identity)).GetComponent("Shield") as Shield;
		SpaceObject blocked = Spawn(SpaceObject.BASIC_ASTEROID, new Vector3(3.5f, 0, 0), 3);
		s.Run(Session.FrameTime);
		Assert.True(blocked.isDestroyed());
		Assert.Equal(1, shield.asteroidsDestroyed);
		Assert.Equal(2, GameplayStatistics.asteroidsDestroyed);
		Assert.Contains("POPULATION: 9.6 BILLION", Play.Drawn);
	}

	/// <summary>
	/// Places an object through the game controller, then sets the size that the collision rules
	/// compare.
	/// </summary>
	private static SpaceObject Spawn(int type, Vector3 at, float size)
	{
		SpaceObject spaceObject = Play.Game.spawnSpaceObject(type, at);
		spaceObject.setObjectSize(size);
		return spaceObject;
	}
}
