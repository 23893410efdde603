using UnityEngine;
using Xunit;

public class EnemyTests
{
	// An enemy 40 ahead facing the player; on top a turret: base, barrel, two guns.
	static TurretEntity Turret(out GameObject player, out Transform barrel)
	{
		Arena.Managers();
		GameObject p = null; TurretEntity turret = null; AxisLookAt b = null;
		Engine.BuildScene(() =>
		{
			p = Arena.Player(10f, 0f, 0f);
			p.Add<Rigidbody>();
			var enemy = Arena.Target(0f, 40f).gameObject;
			enemy.Add<EnemyBasicAim>(); enemy.Add<VelocityMeter>();
			enemy.transform.rotation = Quaternion.LookRotation(Vector3.back);
			var t = Arena.Go("Turret", 0f, 3f, 0f, enemy);
			t.Add<SoundPlayer>(s => s.sounds = Arena.Clips);
			b = Arena.Go("Barrel", parent: Arena.Go("Base", parent: t).Add<AxisLookAt>(a => a.turnSpeed = 360f).gameObject)
				.Add<AxisLookAt>(a => { a.axis = Vector3.right; a.turnSpeed = 360f; });
			var guns = new TurretGun[2];
			for (int i = 0; i < 2; i++)
			{
				guns[i] = Arena.Go("Gun", i - 0.5f, 0f, 1f, b.gameObject).Add<TurretGun>();
				Arena.Go("Muzzle", parent: guns[i].gameObject).SetActive(false);
			}
			turret = t.Add<TurretEntity>(e => { e.bulletPrefab = Arena.Shot().gameObject; e.guns = guns; e.frequency = 4f; });
		});
		player = p; barrel = b.transform;
		return turret;
	}

	[Fact]
	public void EnemyTurretTracksThePlayerGunsTakeTurnsHittingHimAndItRestsWhenHeIsGone()
	{
		Fresh.Start();
		var turret = Turret(out var player, out var barrel);
		Engine.Run(0.5f);
		Assert.True(Vector3.Angle(barrel.forward, player.transform.position - barrel.position) < 1f);
		turret.Shoot();
		Engine.Run(0.9f);
		turret.StopShooting();
		Engine.Run(1f);
		Assert.Equal(60f, player.GetComponent<Health>().CurrentHealth);
		foreach (var gun in turret.guns) Assert.True(gun.muzzles[0].activeSelf);
		Assert.Equal(4, turret.GetComponent<AudioSource>().oneShotCount);
		Object.Destroy(player);
		Engine.Run(0.5f);
		Assert.Equal(Quaternion.identity, barrel.localRotation);   // no target: back to rest
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FighterGroupFliesInAlongItsPathAndIsDisabledWhole()
	{
		Fresh.Start();
		Arena.Managers();
		FighterGroup group = null; Enemy[] fighters = new Enemy[2];
		Engine.BuildScene(() =>
		{
			var root = Arena.Go("Path");
			var a = Arena.Go("A", parent: root).Add<SplineNode>(n => n.duration = 2f);
			a.next = Arena.Go("B", 0f, 0f, 100f, root).Add<SplineNode>(n => n.previous = a);
			var path = root.Add<SplinePath>(s => s.splineRoot = root);
			group = Arena.Go("Group").Add<FighterGroup>();
			group.gameObject.Add<SplinePathFollower>(f => f.splinePath = path);
			for (int i = 0; i < 2; i++)
			{
				fighters[i] = Arena.Target(0f, 0f);
				fighters[i].transform.parent = group.transform;
				fighters[i].gameObject.SetActive(false);
			}
		});
		Engine.Frame();
		group.Enable();
		Engine.Run(1.5f);
		Assert.InRange(group.transform.position.z, 30f, 99f);
		Assert.True(fighters[1].gameObject.activeSelf);
		group.Disable();
		Assert.False(fighters[0].gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}
}
