using UnityEngine;
using Xunit;

public class ExhaustTests
{
	static Rigidbody Ship(out Transform tail)
	{
		World.Cam(new Vector3(0, 30, 0));
		var ship = World.Add<Rigidbody>("Ship");
		tail = new GameObject("Tail").transform;
		tail.parent = ship.transform;
		tail.localPosition = new Vector3(0, 0, -1);
		tail.localRotation = Quaternion.Euler(0, 180, 0);
		return ship;
	}

	/// <summary>Distance from the ribbon's newest sample to its oldest.</summary>
	static float Length(MeshFilter f, int segments)
	{
		Vector3[] v = f.sharedMesh.vertices;
		return Vector3.Distance(v[0] + v[1], v[2 * segments] + v[2 * segments + 1]) / 2f;
	}

	[Fact]
	public void EmitterRibbonTrailsTheMovingShipAndShortensWhenStiff()
	{
		Fresh.Start();
		ExhaustEmitter emitter = null;
		Engine.BuildScene(() => {
			Transform tail;
			var ship = Ship(out tail);
			ship.velocity = new Vector3(0, 0, 20);
			tail.gameObject.AddComponent<SingleExhaustParams>().parameters = new ExhaustEmitter.Params {
				segmentCount = 4, widthCurve = AnimationCurve.Linear(0, 1, 1, 0), exhaustSpeed = 10, time = 0.5f };
			emitter = World.Add<ExhaustEmitter>("Exhaust", ship.transform);
			emitter.gameObject.AddComponent<MeshFilter>();
			emitter.tailTransforms = new[] { tail };
			emitter.velocityMeter = ship.gameObject.AddComponent<VelocityMeter>();
			ship.gameObject.AddComponent<ExhaustSpeedSwitch>();
		});
		var filter = emitter.GetComponent<MeshFilter>();

		Engine.Run(1f);
		// Ship 20/s forward, exhaust Lerp(10, 20, 0.2) = 12/s back, for 0.5 s: 16 behind the tail.
		Vector3[] v = filter.sharedMesh.vertices;
		Assert.Equal(16f, Length(filter, 4), 1);
		Assert.Equal(-1f, (v[0].z + v[1].z) / 2f, 2);
		Assert.Equal(1f, Vector3.Distance(v[0], v[1]), 2);

		emitter.transform.parent.SendMessage("MakeStiff");
		Engine.Run(0.5f);
		// Exhaust 20/s, time 0.125 s: (20 + 20) * 0.125 = 5.
		Assert.Equal(5f, Length(filter, 4), 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TailShowsEachFramesRibbonFromAlternatingMeshes()
	{
		Fresh.Start();
		Rigidbody ship = null;
		MeshFilter filter = null;
		int meshes = Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length;
		Engine.BuildScene(() => {
			Transform tail;
			ship = Ship(out tail);
			ship.gameObject.AddComponent<ExhaustTailParams>().parameters = new ExhaustTail.Params {
				segmentCount = 5, widthCurve = AnimationCurve.Linear(0, 1, 1, 1), exhaustSpeed = 10, time = 0.5f };
			filter = tail.gameObject.AddComponent<MeshFilter>();
			tail.gameObject.AddComponent<ExhaustTail>().getParamsFromParent = true;
		});

		Engine.Run(0.6f);
		Assert.Equal(5f, Length(filter, 5), 1);
		ship.velocity = new Vector3(0, 0, 20);
		Engine.Run(1f);
		Mesh shown = filter.sharedMesh;
		Assert.Equal(15f, Length(filter, 5), 1);
		Engine.Frame();
		Assert.NotSame(shown, filter.sharedMesh);
		Assert.Equal(15f, Length(filter, 5), 1);
		// Its bounds pass made no copy of a mesh: only meshes A and B exist.
		Assert.Equal(meshes + 2, Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CheckpointRestoreSnapsTheRibbonToTheShip()
	{
		Fresh.Start();
		Rigidbody ship = null;
		MeshFilter filter = null;
		Engine.BuildScene(() => {
			Transform tail;
			ship = Ship(out tail);
			tail.gameObject.AddComponent<SingleExhaustParams>().parameters = new ExhaustEmitter.Params {
				segmentCount = 2, widthCurve = AnimationCurve.Linear(0, 1, 1, 1), time = 0.5f };
			var emitter = World.Add<ExhaustEmitter>("Exhaust", ship.transform);
			filter = emitter.gameObject.AddComponent<MeshFilter>();
			emitter.tailTransforms = new[] { tail };
		});
		Engine.Run(1f);
		ship.transform.position = new Vector3(0, 0, 500);
		NotificationManager.Instance.SendNotification(NotificationType.OnCheckpointRestored);
		Engine.Frame();
		Assert.Equal(0f, Length(filter, 2), 2);
	}
}
