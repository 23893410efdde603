using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class DamageTests
{
	[Fact]
	public void HitsDrainTheShieldThatRefillsThenHealthAndTheShipTumblesToItsDeath()
	{
		Fresh.Start();
		Arena.Managers();
		GameObject ship = null, area = null; PlayMakerFSM fsm = null;
		Engine.BuildScene(() =>
		{
			ship = Arena.Player(energy: 20f);
			ship.Add<Rigidbody>();
			ship.GetComponent<Health>().maxHealth = 30f; ship.GetComponent<Health>().agonyTime = 5f;
			ship.Add<Shields>(s => s.particlePrefab = Arena.Prefab<Explosion>("Sparkle", e => e.duration = 1f).gameObject);
			ship.Add<ExplodeRotation>(r => { r.minDuration = r.maxDuration = 1f; r.minPullSpeed = r.maxPullSpeed = 10f; r.minRotation = r.maxRotation = 90f; });
			area = Arena.Go("Area");
			area.Add<BoxCollider>(c => { c.size = Vector3.one * 10f; c.isTrigger = true; });
			area.Add<DamageArea>(d => { d.damagePerSecond = 20f; d.onEnterSound = area.Add<AudioSource>(a => { a.clip = Arena.Clips[0]; a.playOnAwake = false; }); });
			area.SetActive(false);
			fsm = Arena.Go("Fsm").Add<PlayMakerFSM>().AddState("Idle").AddState("Hit", new ApplyDamage { gameObject = ship, amount = 40f })
				.AddState("Kill", new KillActorAction { gameObject = ship }).AddGlobalTransition("Hit", "Hit").AddGlobalTransition("Kill", "Kill");
		});
		int agony = 0, death = 0;
		var notes = NotificationManager.Instance;
		notes.AddListener(n => agony++, NotificationType.OnPlayerAgony);
		notes.AddListener(n => death++, NotificationType.OnPlayerDeath);
		var health = ship.GetComponent<Health>(); var energy = ship.GetComponent<Energy>();
		ObjectPoolManager.CreatePooled(Arena.Shot().gameObject, new Vector3(0f, 0f, -5f), Quaternion.identity);
		Engine.Run(0.2f);
		Assert.Equal(10f, energy.CurrentEnergy);
		Assert.Single(ship.GetComponentsInChildren<Explosion>());
		Engine.Run(1.8f);
		Assert.Equal(10f, energy.CurrentEnergy);
		Engine.Run(1.2f);
		Assert.Equal(20f, energy.CurrentEnergy);   // refills 2 s after the hit, 10 a second
		area.SetActive(true);
		Engine.Frame();
		Assert.True(area.GetComponent<AudioSource>().isPlaying);
		Engine.Run(1.5f);
		area.SetActive(false);
		Assert.InRange(health.CurrentHealth, 19.5f, 20.5f);   // 30 hurt, 20 on the shield
		fsm.SendEvent("Hit");
		fsm.SendEvent("Hit");
		Assert.False(health.IsAlive);
		Assert.Equal(1, agony);
		Engine.Run(1.5f);
		// pushed at 2.5 easing to 10 a second
		Assert.InRange(ship.transform.position.magnitude, 4.5f, 10f);
		Assert.Equal(90f, Mathf.Abs(Mathf.DeltaAngle(0f, ship.transform.localEulerAngles.z)), 0);
		fsm.SendEvent("Kill");
		Engine.Frame();
		Assert.Equal(1, death);
		Assert.False(ship);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExplosionsPeakThenGoBackToThePoolAndComeBackFresh()
	{
		Fresh.Start();
		Arena.Managers();
		QualityManager.Level = QualityManager.QualityLevel.ULTRA;
		var boom = Engine.Prefab("Boom");
		var fx = Arena.Go("Fx", parent: boom);
		fx.Add<SoundPlayer>(s => s.sounds = Arena.Clips);
		fx.Add<Explosion>(e => { e.apogeeAfter = 0.2f; e.duration = 0.5f; e.poolParent = true; });
		var fighter = Arena.Prefab<FighterDeathExplosion>("Fighter", f => { f.minApogee = f.maxApogee = 0.3f; f.duration = 1f; f.postBursts = new BurstParticles[0]; });
		var parts = fighter.gameObject;
		fighter.preEffects = new[] { parts.Add<ParticleSystem>() };
		fighter.postEffects = new[] { Arena.Go("Post", parent: parts).Add<ParticleSystem>() };
		fighter.explosionLight = Arena.Go("Light", parent: parts);
		var random = Arena.Prefab<RandomExplosion>("Random");
		random.GetComponent<RandomInstance>().prefabs = new[] { Arena.Prefab<Explosion>("Variant", e => e.apogeeAfter = 0.7f).gameObject };
		var b = ObjectPoolManager.CreatePooled(boom);
		var f = ObjectPoolManager.CreatePooled(parts).GetComponent<FighterDeathExplosion>();
		var r = ObjectPoolManager.CreatePooled(random.gameObject).GetComponent<RandomExplosion>();
		int peaks = 0;
		b.GetComponentInChildren<Explosion>().OnApogee += () => peaks++;
		Engine.Run(0.1f);
		Assert.Equal(0.7f, r.apogeeAfter);
		Engine.Run(0.15f);
		Assert.Equal(1, peaks);
		Assert.Equal(1, b.GetComponentInChildren<AudioSource>().oneShotCount);
		Assert.False(f.preEffects[0].enableEmission);
		Assert.True(f.postEffects[0].isPlaying && f.explosionLight.activeSelf);
		Engine.Run(0.3f);
		Assert.False(b.activeSelf);
		Assert.Same(b, ObjectPoolManager.CreatePooled(boom));
		Engine.Run(0.25f);
		Assert.Equal(2, peaks);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MineOpensOnceItSeesThePlayerHomesInAndBlowsUpOnHim()
	{
		Fresh.Start();
		Arena.Managers();
		GameObject player = null, mine = null, wall = null; Animator anim = null;
		Engine.BuildScene(() =>
		{
			player = Arena.Player(energy: 0f);
			player.Add<Rigidbody>(r => r.isKinematic = true);
			mine = Arena.Go("Mine", 3f, 0f, 20f);
			mine.transform.rotation = Quaternion.LookRotation(Vector3.back);
			mine.Add<BasicMotor>(m => m.speed = 5f);
			anim = mine.Add<Animator>();
			var hp = mine.Add<Health>();
			var radar = Arena.Go("Radar", parent: mine);
			radar.Add<SphereCollider>(c => { c.radius = 19f; c.isTrigger = true; });
			radar.Add<MineRadar>(r => { r.animator = anim; r.acceleration = 100f; r.maxSpeed = 30f; r.occlusionMask = 1 << 8; });
			var fuse = Arena.Go("Fuse", parent: mine);
			fuse.Add<SphereCollider>(c => c.isTrigger = true);
			fuse.Add<MineExplodeRadar>(x => { x.damage = 30f; x.selfHealth = hp; });
			wall = Arena.Go("Wall", 1.5f, 0f, 8f);
			wall.layer = 8;
			wall.Add<BoxCollider>(c => c.size = new Vector3(1f, 1f, 0.1f));
		});
		Engine.Run(0.5f);
		Assert.True(anim.GetBool("opened"));
		Assert.Equal(17.5f, mine.transform.position.z, 1);   // walled off: motor only
		wall.SetActive(false);
		Engine.Frame();
		Assert.False(mine.GetComponent<BasicMotor>().enabled);   // homing alone moves it now
		Engine.Run(1f);
		Assert.False(mine);
		Assert.Equal(70f, player.GetComponent<Health>().CurrentHealth);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TorpedoHuntsThePlayerInTheMovingSceneAndContainersSpinUntilTheirTime()
	{
		Fresh.Start();
		Arena.Managers();
		GameObject player = null, scene = null;
		Engine.BuildScene(() =>
		{
			Arena.Go("Wagon").tag = "CameraWagon";
			scene = Arena.Go("Scene");
			scene.tag = "SceneWagon";
			player = Arena.Player(0f, 40f);
		});
		var t = ObjectPoolManager.CreatePooled(Arena.Prefab<BossTorpedoMotor>("Torpedo", m => { m.disengageSpeed = 10f; m.maxSpeed = 40f; m.maxAccel = 200f; m.lifeTime = 4f; m.targetingDelay = 0.2f; }).gameObject,
			new Vector3(20f, 0f, 80f), Quaternion.LookRotation(Vector3.back));
		var c = ObjectPoolManager.CreatePooled(Arena.Prefab<ITSContainerMotor>("Box", m => { m.maxSpeed = m.maxAccel = 5f; m.lifeTime = 2f; m.minMaxAngularVelocity = new Vector2(90f, 90f); }).gameObject);
		float closest = 100f;
		for (int i = 0; i < 120; i++)
		{
			scene.transform.position += Vector3.forward * 0.1f;
			player.transform.position += Vector3.forward * 0.1f;
			Engine.Frame();
			closest = Mathf.Min(closest, Vector3.Distance(t.transform.position, player.transform.position));
		}
		Assert.True(closest < 2f);
		Assert.True(c.activeSelf && t.transform.parent == scene.transform && c.transform.parent == scene.transform);
		Assert.True(Quaternion.Angle(Quaternion.identity, c.transform.rotation) > 30f);
		Engine.Run(0.1f);
		Assert.False(c.activeSelf);
		Engine.Run(3f);
		Assert.False(t.activeSelf);
		Assert.Empty(Engine.Errors);
	}
}
