/*
 * Scenes are put together from small helpers. Go creates a named object at a local position, and
 * Add attaches a component and sets it up in one expression. Prefab does the same on an object
 * from Engine.Prefab. Player, Target, Shot, Missile, Gun and Launcher assemble ready pieces with
 * fixed stats, and Slot mounts a weapon prefab on a ship. Managers builds FirstScene, removes its
 * Boot object, then adds the gameplay managers and a camera tagged MainCamera.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

// Scene parts of the input and combat tests: the first scene's managers (no boot screen), a pool,
// a hit cache, a resolution setup, a camera; ships, enemies, weapons.
static class Arena
{
	public static void Managers()
	{
		FirstScene.Build();
		Object.DestroyImmediate(GameObject.Find("Boot"));
		Engine.BuildScene(() =>
		{
			var m = Go("Gameplay");
			m.Add<ObjectPoolManager>(); m.Add<BaseCache>(); m.Add<ResolutionSetup>();
			Go("Camera").Add<Camera>().tag = "MainCamera";
		});
	}

	public static GameObject Go(string name, float x = 0f, float y = 0f, float z = 0f, GameObject parent = null)
	{
		var g = new GameObject(name);
		// worldPositionStays is false, and the local position is set afterwards anyway, so x, y
		// and z end up relative to the parent.
		if (parent) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// Engine.Prefab supplies the named object, and Add attaches T to it and runs the setup.
	/// </summary>
	public static T Prefab<T>(string name, Action<T> set = null) where T : Component => Engine.Prefab(name).Add(set);

	/// <summary>
	/// Every read builds a new array holding a new 0.1-second clip.
	/// </summary>
	public static AudioClip[] Clips => new[] { AudioClip.Create("clip", 0.1f) };

	/// <summary>
	/// Counts the live objects of type T that are found, so tests can check what spawned or was
	/// destroyed.
	/// </summary>
	public static int Live<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

	public static GameObject Player(float x = 0f, float z = 0f, float energy = 100f)
	{
		var s = Go("Ship", x, 0f, z);
		s.tag = "Player";
		s.Add<Health>(); s.Add<Energy>(e => e.maxEnergy = energy); s.Add<VelocityMeter>(); s.Add<SphereCollider>(); s.Add<AimAhead>();
		return s;
	}

	public static Enemy Target(float x, float z)
	{
		var g = Go("Enemy", x, 0f, z);
		// Radius 2 gives the enemy a hit sphere 4 across. Its Rigidbody is left non-kinematic,
		// unlike the shots' bodies.
		g.Add<SphereCollider>(c => c.radius = 2f); g.Add<Rigidbody>(); g.Add<Health>(); g.Add<AimAhead>();
		return g.Add<Enemy>();
	}

	// Shots are kinematic: they hit bodies, not each other.
	public static SimpleBullet Shot()
	{
		var s = Prefab<SimpleBullet>("Shot", b => { b.damage = 10f; b.speed = 100f; b.time = 1f; b.explosionPrefab = Spark(); });
		s.gameObject.Add<Rigidbody>(r => r.isKinematic = true); s.gameObject.Add<SphereCollider>();
		return s;
	}

	public static GameObject Missile()
	{
		var m = Prefab<GuidedMissle>("Missile", g => { g.damage = 40f; g.speed = 100f; g.explosionPrefab = Spark(); }).gameObject;
		m.Add<Rigidbody>(r => r.isKinematic = true); m.Add<SphereCollider>();
		return m;
	}

	static GameObject Spark() => Prefab<Explosion>("Spark", e => e.duration = 0.5f).gameObject;

	public static T Gun<T>(string name, Action<T> set = null) where T : Weapon
	{
		var w = Prefab(name, set);
		// Every weapon made here gets an empty tail list.
		w.tailTransforms = new Transform[0];
		w.gameObject.Add<SoundPlayer>(p => p.sounds = Clips);
		return w;
	}

	public static BasicLauncher Launcher()
	{
		return Gun<BasicLauncher>("Launcher", l => { l.misslePrefab = Missile(); l.infiniteAmmo = true; l.shootSound = Clips[0]; });
	}

	public static WeaponSlot Slot(GameObject ship, Weapon weapon, WeaponSlot.SlotType type = WeaponSlot.SlotType.MAIN)
	{
		// The slot is a child of the ship, placed 3 ahead of it. A null weapon leaves weaponPrefab
		// null.
		return Go("Slot", 0f, 0f, 3f, ship).Add<WeaponSlot>(s => { s.slot = type; s.weaponPrefab = weapon?.gameObject; });
	}
}
