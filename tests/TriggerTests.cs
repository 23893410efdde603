/*
 * Sends a ship with a box collider along +z at 10 units per second from z = −5 through trigger
 * boxes 4 units wide at the origin. It checks that a trigger sends its enter and exit messages,
 * that a spawn trigger places its prefab once where the ship enters, and that a LinkPrefab
 * placeholder is replaced in its parent by a clone.
 */
using UnityEngine;
using Xunit;

public class TriggerTests
{
	static Rigidbody Ship()
	{
		// With a default unit box its front face is at −4.5 and reaches the trigger's face at z =
		// −2 after 0.25 s; its back face leaves at z = 2 after 0.75 s.
		var ship = World.Add<Rigidbody>("Ship", null, new Vector3(0, 0, -5));
		ship.gameObject.AddComponent<BoxCollider>();
		ship.velocity = new Vector3(0, 0, 10);
		return ship;
	}

	static T Volume<T>(string name) where T : Component
	{
		var box = World.Add<BoxCollider>(name);
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 4);
		return box.gameObject.AddComponent<T>();
	}

	[Fact]
	public void TriggerSendsItsMessagesOnEnterAndExit()
	{
		Fresh.Start();
		LensFlare flare = null;
		Engine.BuildScene(() => {
			Ship();
			flare = World.Add<LensFlare>("Beacon");
			flare.fadeSpeed = 4;
			flare.gameObject.AddComponent<ActivateFlare>().flare = flare;
			flare.enabled = false;
			Volume<GenericTrigger>("Gate").recievers = new[] {
				new GenericTrigger.Reciever { target = flare.gameObject, OnTriggerEnter = "Activate", OnTriggerExit = "Deactivate" },
				new GenericTrigger.Reciever { OnTriggerEnter = "Activate" } };
		});
		// At 0.2 s the ship has not reached the box; at 0.3 s it has entered.
		Engine.Run(0.2f);
		Assert.False(flare.enabled);
		Engine.Run(0.1f);
		Assert.True(flare.enabled);
		Engine.Run(0.4f);
		Assert.True(flare.enabled);
		// At 1.1 s, past the 0.75 s exit, Deactivate has turned the flare off.
		Engine.Run(0.4f);
		Assert.False(flare.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TriggerSpawnsItsPrefabOnceWhereTheEntrantIs()
	{
		Fresh.Start();
		Engine.BuildScene(() => {
			World.Add<ObjectPoolManager>("Pool");
			Ship();
			Volume<InstatinateTrigger>("Ambush").prefab = Engine.Prefab("Fighters");
		});
		Engine.Run(1f);
		var spawned = Object.FindObjectsOfType<Transform>();
		var fighters = System.Array.FindAll(spawned, t => t.name == "Fighters(Clone)");
		Assert.Single(fighters);
		// When its front face meets the box at −2 the ship's centre is near −2.5, so the clone
		// lands there.
		Assert.InRange(fighters[0].position.z, -2.5f, -2.3f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LinkPlaceholderBecomesThePrefabInItsPlace()
	{
		Fresh.Start();
		GameObject idle = null;
		Engine.BuildScene(() => {
			var turret = Engine.Prefab("Turret");
			var barrel = new GameObject("Barrel").AddComponent<GuidComponent>();
			barrel.transform.parent = turret.transform;
			var station = new GameObject("Station").transform;
			// Hull is the station's child 0, with TurretLink and Spare after it; the clone then
			// follows as child 3, which is the index in the expected guid.
			new GameObject("Hull").transform.parent = station;
			var link = World.Add<LinkPrefab>("TurretLink", station, new Vector3(1, 2, 3));
			link.prefab = turret;
			var off = World.Add<LinkPrefab>("Spare", station);
			off.prefab = turret;
			// A disabled link is not replaced and its object stays.
			off.enabled = false;
			idle = off.gameObject;
		});
		Engine.Frame();
		Assert.Null(GameObject.Find("TurretLink"));
		Assert.True(idle);
		Transform t = GameObject.Find("Turret(Clone)").transform;
		Assert.Equal("Station", t.parent.name);
		Assert.Equal(new Vector3(1, 2, 3), t.position);
		Assert.Equal("/Station[0]/Turret(Clone)[3]/Barrel[0]", t.GetComponentInChildren<GuidComponent>().guid);
		Assert.Empty(Engine.Errors);
	}
}
