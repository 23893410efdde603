/*
 * Tests the ship's auto-aim: which enemy it targets, how the difficulty sets the aiming cone and
 * the width of the dot, when a rival enemy takes the target over, and whether lead-aiming
 * components let shots hit a crossing enemy. Ship builds the managers and a player with
 * VectorAutoAim, a dot and a pulse gun. At places enemies by angle around the aim point. The tests
 * then run the engine and read aim.Target.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class AimTests
{
	// Auto-aim (aim point 8 ahead), aiming dot, a pulse gun.
	static VectorAutoAim Ship(Difficulty difficulty, out UIWidget dot)
	{
		Arena.Managers();
		PersistentManager<PersistentGameStateManager>.Instance.DifficultyLevel = difficulty;
		GameStateManager.Instance.InvalidateDifficultyCache();
		VectorAutoAim aim = null; UIWidget d = null;
		Engine.BuildScene(() =>
		{
			d = Arena.Go("Dot").Add<UIWidget>();
			d.gameObject.Add<AimingDot>(a => a.dot = d);
			var ship = Arena.Player();
			// A mask of all bits (~0) lets every layer count as an enemy layer.
			aim = ship.Add<VectorAutoAim>(a => { a.aimOffset = 1f; a.enemyLayerMask = ~0; });
			Arena.Slot(ship, Arena.Gun<BasicGun>("Pulse", g => { g.shootingDelay = 0.2f; g.bulletPrefab = Arena.Shot(); }));
		});
		dot = d;
		return aim;
	}

	// An enemy at the angle from the aim point, 60 past it.
	static Enemy At(float degrees, Type aimAhead = null)
	{
		Enemy e = null;
		Engine.BuildScene(() =>
		{
			// Angle 0 is straight ahead on +z. For example, At(-12) gives x = 60·sin(-12°) ≈ -12.5
			// and z = 8 + 60·cos(-12°) ≈ 66.7, which is 60 from the point 8 ahead of the ship.
			float r = degrees * Mathf.Deg2Rad;
			e = Arena.Target(60f * Mathf.Sin(r), 8f + 60f * Mathf.Cos(r));
			if (aimAhead == null) return;
			// This swaps the AimAhead that Arena.Target added for the requested type.
			// DestroyImmediate removes it before AddComponent runs, within the same build.
			Object.DestroyImmediate(e.AimAhead);
			e.gameObject.AddComponent(aimAhead);
		});
		return e;
	}

	[Theory]
	[InlineData(typeof(VelocityAimAhead), true)]
	[InlineData(typeof(AdvVelocityAimAhead), true)]
	[InlineData(typeof(AimAhead), false)]
	public void AutoAimPicksTheCrossingEnemyAndLeadAimingHitsIt(Type aimAhead, bool hits)
	{
		Fresh.Start();
		var aim = Ship(Difficulty.NORMAL, out _);
		var enemy = At(-12f, aimAhead);
		// The enemy starts 12 degrees to the left and moves right at 30, across the line of fire.
		// The data rows expect the velocity-based types to land a hit and plain AimAhead to miss.
		enemy.RigidbodyCached.velocity = new Vector3(30f, 0f, 0f);
		Engine.Run(0.3f);
		Assert.Same(enemy, aim.Target);
		var gun = Object.FindObjectOfType<BasicGun>();
		gun.Shoot();
		Engine.Run(0.3f);
		gun.StopShooting();
		Engine.Run(1.5f);
		Assert.Equal(hits, enemy.HealthCached.CurrentHealth < 100f);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(Difficulty.EASY, 23f)]
	[InlineData(Difficulty.NORMAL, 22f)]
	[InlineData(Difficulty.HARD, 19f)]
	[InlineData(Difficulty.NIGHTMARE, 10f)]
	public void TheDifficultySetsTheConeAndTheDot(Difficulty difficulty, float cone)
	{
		Fresh.Start();
		var aim = Ship(difficulty, out var dot);
		// One enemy sits half a degree inside the cone on the right, and the other sits 3 degrees
		// beyond it on the left.
		var inside = At(cone - 0.5f);
		var outside = At(-cone - 3f);
		Engine.Run(0.3f);
		Assert.Same(inside, aim.Target);
		// The dot width is 22 times the cone. For NORMAL, 11 × 22 × 2 = 484.
		Assert.Equal(Mathf.RoundToInt(11f * cone * 2f), dot.width);
		// Moving the inside enemy to 5 above the outside one takes it out of the cone as well, so
		// no target is left.
		inside.transform.position = outside.transform.position + Vector3.up * 5f;
		Engine.Run(0.3f);
		Assert.Null(aim.Target);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RivalWinsOnlyByMoreThanTheBoostUnlessLockedAndDeathOrHidingDropsTheTarget()
	{
		Fresh.Start();
		var aim = Ship(Difficulty.NORMAL, out _);
		int lost = 0;
		var notes = NotificationManager.Instance;
		notes.AddListener(n => lost++, NotificationType.OnTargetLost);
		var current = At(10f);
		Engine.Run(0.3f);
		// The rival at -9.5 degrees is nearer the aim point than the current target at 10, yet the
		// current target is kept, so that small a gain does not switch.
		var rival = At(-9.5f);
		Engine.Run(0.3f);
		Assert.Same(current, aim.Target);
		// During a lock, the rival moves to almost straight ahead and still does not take over.
		// Once OnLockEnd arrives, it does.
		notes.SendNotification(NotificationType.OnLockStart);
		rival.transform.position = new Vector3(0f, 3f, 68f);
		Engine.Run(0.3f);
		Assert.Same(current, aim.Target);
		notes.SendNotification(NotificationType.OnLockEnd);
		Engine.Run(0.3f);
		Assert.Same(rival, aim.Target);
		lost = 0;
		// Destroying the target clears it at once and raises OnTargetLost exactly once. The next
		// scan picks the current enemy again.
		rival.HealthCached.ProcessDestroy();
		Assert.Null(aim.Target);
		Assert.Equal(1, lost);
		Engine.Run(0.3f);
		Assert.Same(current, aim.Target);
		// Deactivating the target drops it after a single frame.
		current.gameObject.SetActive(false);
		Engine.Frame();
		Assert.Null(aim.Target);
		Assert.Empty(Engine.Errors);
	}
}
