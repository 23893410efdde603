/*
 * Tests the player's and enemies' weapons end to end in a small arena: each test starts fresh,
 * builds managers and a scene, fires weapons and advances simulated time. The assertions then
 * check enemy health, weapon state, live missile counts or pooled objects. Ship is the shared
 * setup that mounts a weapon on an aiming player ship. Every test ends by requiring that the
 * engine logged no errors.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	// The ship aiming at an enemy 50 ahead, the weapon in its main slot.
	static Weapon Ship(Weapon weapon, out Enemy enemy)
	{
		// Locals are used because a lambda cannot capture the out parameter, so the enemy is
		// copied out after the scene is built.
		Enemy e = null; WeaponSlot slot = null;
		Engine.BuildScene(() =>
		{
			e = Arena.Target(0f, 50f);
			var ship = Arena.Player();
			ship.Add<SimpleAimController>(a => a.target = e);
			slot = Arena.Slot(ship, weapon);
		});
		enemy = e;
		// One frame runs after building so the scene has started before the slot's weapon is read.
		Engine.Frame();
		return slot.Weapon;
	}

	static float Hp(Enemy e) => e.HealthCached.CurrentHealth;

	/// <summary>
	/// FindObjectsOfTypeAll also returns inactive objects, so pooled bullets waiting in the pool
	/// are counted; one instance is taken off the total.
	/// </summary>
	static int Bullets() => Resources.FindObjectsOfTypeAll(typeof(SimpleBullet)).Length - 1;

	[Fact]
	public void EquippedGunComesFromTheConfigAndItsPooledBulletsHitTheTarget()
	{
		Fresh.Start();
		Arena.Managers();
		// The gun prefab is reachable through the path Prefabs/Pulse, the config maps id pulse to
		// prefab name Pulse, and mainWeaponId selects it, so Ship(null) must resolve the weapon
		// through all three.
		var gun = Arena.Gun<BasicGun>("Pulse", g => { g.weaponId = "pulse"; g.shootingDelay = 0.25f; g.bulletPrefab = Arena.Shot(); });
		Resources.Register("Prefabs/Pulse", gun.gameObject);
		GameStateManager.Instance.weaponConfiguration.weaponDefinition.Add(new WeaponConfig.Definition { name = "pulse", prefabName = "Pulse" });
		PlayerPrefs.SetString("mainWeaponId", "pulse");
		var weapon = Ship(null, out var enemy);
		// Prewarming four bullets before any shot means the count of 4 comes from the pool alone.
		Engine.BuildScene(() => Arena.Go("Prewarm").Add<PrewarmPlayerBulletsPool>(p => p.count = 4));
		Engine.Frame();
		Assert.Equal(4, Bullets());
		weapon.Shoot();
		// The extra second after StopShooting lets bullets still in flight reach the enemy 50
		// ahead.
		Engine.Run(1.1f);
		weapon.StopShooting();
		Engine.Run(1f);
		Assert.Equal(60f, Hp(enemy));
		Assert.Equal(4, weapon.GetComponent<AudioSource>().oneShotCount);

		// With no sound clips the second burst must still fire and do the same damage, taking
		// health from 60 to 20.
		weapon.GetComponent<SoundPlayer>().sounds = new AudioClip[0];
		weapon.Shoot();
		Engine.Run(1.1f);
		weapon.StopShooting();
		Engine.Run(1f);
		Assert.Equal(20f, Hp(enemy));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LauncherKeepsItsCooldownAndStock()
	{
		Fresh.Start();
		Arena.Managers();
		var launcher = Arena.Launcher();
		launcher.infiniteAmmo = false;
		launcher.gameObject.Add<Cooldown>(c => c.duration = 0.5f);
		var weapon = Ship(launcher, out var enemy);
		// Shoot is called again while the cooldown runs and after the stock of 2 is spent, so the
		// state and final health show that both limits hold.
		weapon.Amunition = 2;
		weapon.Shoot();
		weapon.Shoot();
		Engine.Run(0.6f);
		weapon.Shoot();
		Assert.Equal(Weapon.State.NO_AMMO, weapon.GetState());
		Engine.Run(0.6f);
		weapon.Shoot();
		Engine.Run(1f);
		Assert.Equal(20f, Hp(enemy));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LockOnLauncherFiresOnlyAfterAFullLock()
	{
		Fresh.Start();
		Arena.Managers();
		var lockOn = Ship(Arena.Gun<MissleLauncher>("Lock", l => { l.misslePrefab = Arena.Missile(); l.lockOnTime = 1f; l.missleCount = 1; l.sounds = new MissleLauncher.Sounds(); }), out var enemy);
		// Releasing after 0.5 s, before the 1 s lock completes, must launch nothing; holding 1.1 s
		// launches the one missile, which leaves the launcher out of ammo.
		lockOn.Shoot();
		Engine.Run(0.5f);
		lockOn.StopShooting();
		Assert.Equal(0, Arena.Live<GuidedMissle>());
		lockOn.Shoot();
		Engine.Run(1.1f);
		lockOn.StopShooting();
		Engine.Run(1f);
		Assert.Equal(60f, Hp(enemy));
		Assert.Equal(Weapon.State.NO_AMMO, lockOn.GetState());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SwarmGoesToTheNearestVisibleEnemiesUpToItsStock()
	{
		Fresh.Start();
		Arena.Managers();
		var weapon = Ship(Arena.Gun<SwarmMissleLauncher>("Swarm", s => { s.misslePrefab = Arena.Missile(); s.misslesPerShot = 3; s.missleCount = 2;
			s.viewDistance = 200f; s.enemyMask = ~0; s.initialSpeed = 10f; s.sounds = new SwarmMissleLauncher.Sounds();
			s.gameObject.Add<Cooldown>(); }), out var far);
		// Near sits at (5, 30) and far at (0, 50), both ahead within view distance 200, while
		// behind is at z -20, so with only 2 missiles in stock the behind enemy stays at 100.
		Enemy near = null, behind = null;
		Engine.BuildScene(() => { near = Arena.Target(5f, 30f); behind = Arena.Target(0f, -20f); });
		weapon.Shoot();
		Engine.Run(3f);
		Assert.Equal(new[] { 60f, 60f, 100f }, new[] { Hp(near), Hp(far), Hp(behind) });
		Assert.Equal(Weapon.State.NO_AMMO, weapon.GetState());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnemyLaunchersSendGuidedMissilesAtTheirTargets()
	{
		Fresh.Start();
		Arena.Managers();
		Transform target = null; MFLauncher mf = null; YamatoGun yamato = null;
		Engine.BuildScene(() =>
		{
			target = Arena.Player(0f, -100f).transform;
			mf = Arena.Go("MF").Add<MFLauncher>(l => { l.torpedoPrefab = Arena.Missile(); l.shootFrom = new List<Transform> { Arena.Go("P1", -5f).transform, Arena.Go("P2", 5f).transform }; });
			Arena.Go("Fan").Add<SwarmTorpedoLauncher>(l => { l.torpedoPrefab = Arena.Missile(); l.target = target; l.shotsNumber = 3; l.delayBetweenShots = 0.3f; });
			Arena.Go("Torpedo").Add<TorpedoLauncher>(l => { l.torpedoPrefab = Arena.Missile(); l.target = target; l.delay = 0.5f; });
			yamato = Arena.Go("Yamato").Add<YamatoGun>(y => { y.yamatoShotPrefab = Arena.Missile(); y.target = target; });
		});
		Engine.Frame();
		// Only MF and Yamato are told to shoot; the fan and torpedo launchers fire by themselves.
		mf.Shoot();
		yamato.Shoot();
		Engine.Run(0.55f);
		Assert.Equal(8, Arena.Live<GuidedMissle>());   // a volley of 2, a fan of 3, 1 Yamato shot, 2 torpedoes
		// MF is given no target, so this also requires its missiles to aim at the player's
		// transform.
		foreach (var m in Object.FindObjectsOfType<GuidedMissle>()) Assert.Same(target, m.Target);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TorpedoLauncherTurnedOffAndOnKeepsOneLoop()
	{
		Fresh.Start();
		Arena.Managers();
		TorpedoLauncher l = null;
		Engine.BuildScene(() => l = Arena.Go("Torpedo").Add<TorpedoLauncher>(t => { t.torpedoPrefab = Arena.Missile(); t.delay = 0.5f; }));
		Engine.Frame();
		// Disabling and re-enabling in the same frame must not start a second firing loop, which
		// would raise the count above 4.
		l.enabled = false;
		l.enabled = true;
		Engine.Run(1.2f);
		Assert.Equal(4, Arena.Live<GuidedMissle>());   // 1, then 1 at once and 1 every 0.5 s
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FsmFiresTheWeaponWithItsFlashAndPooledShotsFlyAFullFlightEachTime()
	{
		Fresh.Start();
		Arena.Managers();
		var l = Arena.Launcher();
		var flash = Arena.Go("Flash", parent: l.gameObject).Add<MeshRenderer>(r => r.sharedMaterial = new Material());
		var uv = flash.gameObject.Add<UVSheetAnimation>(u => u.columns = 4);   // 4 frames at 30 a second
		l.gameObject.Add<WeaponUvAnimMapper>(m => { m.weapon = l; m.anim = uv; m.renderers = new List<MeshRenderer> { flash }; });
		var weapon = Ship(l, out _);
		var made = new FsmGameObject();
		PlayMakerFSM fsm = null;
		Engine.BuildScene(() =>
		{
			fsm = Arena.Go("Fsm").Add<PlayMakerFSM>();
			fsm.AddState("Idle").AddState("Fire", new FireWeaponAction { weapon = weapon })
			   .AddState("Make", new CreatePooled { gameObject = Arena.Shot().gameObject, spawnPoint = Arena.Go("At", 7f).transform, storeResult = made, resetRigidbody = true })
			   .AddState("Drop", new DestroyPooled { target = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = made } });
			// Each state gets a global transition named after it, so SendEvent with that name
			// jumps there from any state.
			foreach (string s in new[] { "Fire", "Make", "Drop" }) fsm.AddGlobalTransition(s, s);
		});
		Engine.Frame();
		// The flash is looked up again under the weapon Ship returned, since that is the weapon
		// the FSM fires.
		flash = weapon.GetComponentInChildren<MeshRenderer>();
		fsm.SendEvent("Fire");
		Assert.Equal(1, Arena.Live<GuidedMissle>());
		Assert.True(flash.enabled);
		// Four frames at 30 a second last about 0.13 s, so the flash must be off by 0.2 s.
		Engine.Run(0.2f);
		Assert.False(flash.enabled);
		fsm.SendEvent("Make");
		var shot = made.Value;
		Engine.Run(1.1f);
		Assert.False(shot.activeSelf);   // its time is up: back in the pool
		fsm.SendEvent("Make");
		// Getting the same object back shows the shot was reused from the pool rather than created
		// again.
		Assert.Same(shot, made.Value);
		Engine.Run(0.5f);
		Assert.Equal(50f, shot.transform.position.z, 0);   // a full flight again
		fsm.SendEvent("Drop");
		// DestroyPooled returns the shot to the pool; one frame later it must be inactive.
		Engine.Frame();
		Assert.False(shot.activeSelf);
		Assert.Empty(Engine.Errors);
	}
}
