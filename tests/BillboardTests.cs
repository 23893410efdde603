/*
 * Tests camera-related components. Several kinds of billboard face the main camera and then a
 * cut-scene camera after a camera change. A PlayMaker CameraDrift action swings the camera wagon.
 * Marked meshes are combined into one submesh per material, and a lens flare fades out and comes
 * back. Each test builds its scene in Engine.BuildScene, runs frames or seconds, checks
 * transforms, meshes or flare values, and ends by expecting no engine errors.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class BillboardTests
{
	static void Near(Vector3 expected, Vector3 actual)
	{
		// Vectors within 0.001 of each other count as equal, which absorbs float error from the
		// rotations.
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
	}

	[Fact]
	public void BillboardsFaceTheCameraAndFollowItsChange()
	{
		Fresh.Start();
		Camera main = null, cutscene = null;
		Transform bilboard = null, align = null, facing = null, reverse = null, line = null;
		Engine.BuildScene(() => {
			main = World.Cam(new Vector3(0, 10, -10));
			cutscene = World.Add<Camera>("Cutscene", null, new Vector3(20, 0, 0));
			bilboard = World.Add<Bilboard>("Bilboard", null, new Vector3(5, 0, 0)).transform;
			align = World.Add<AlignToCamera>("Align", null, new Vector3(5, 0, 0)).transform;
			facing = World.Add<CameraFacing>("Facing").transform;
			reverse = World.Add<CameraFacing>("Reverse").transform;
			reverse.GetComponent<CameraFacing>().reverseFace = true;
			var parent = new GameObject("Beam").transform;
			parent.rotation = Quaternion.Euler(0, 90, 0);
			line = World.Add<LineBilboard>("Line", parent).transform;
		});
		Engine.Frame();
		// Bilboard turns its forward toward the camera, and AlignToCamera turns it away.
		// CameraFacing takes the camera's backward direction, or its forward direction when
		// reversed.
		Near((main.transform.position - bilboard.position).normalized, bilboard.forward);
		Near((align.position - main.transform.position).normalized, align.forward);
		Near(-main.transform.forward, facing.forward);
		Near(main.transform.forward, reverse.forward);
		// The line's parent is turned 90 degrees about y, and the line keeps +x as forward. Its up
		// points straight away from the camera at (0, 10, -10).
		Near(Vector3.right, line.forward);
		Near(new Vector3(0, -1, 1).normalized, line.up);

		main.enabled = false;
		World.CameraChange(cutscene);
		Engine.Frame();
		// The cut-scene camera at (20, 0, 0) lies along +x from the billboard at (5, 0, 0), so
		// both forwards point right and the line's up becomes world up.
		Near(Vector3.right, bilboard.forward);
		Near(Vector3.right, line.forward);
		Near(Vector3.up, line.up);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CameraDriftsBackAndForthAndEasesBackOnExit()
	{
		Fresh.Start();
		Transform wagon = null;
		PlayMakerFSM fsm = null;
		Engine.BuildScene(() => {
			wagon = new GameObject("Wagon").transform;
			wagon.localRotation = Quaternion.Euler(0, 10, 0);
			World.Add<Rigidbody>("Player", wagon).tag = "Player";
			fsm = World.Add<PlayMakerFSM>("Railgun");
			fsm.AddState("Drift", new CameraDrift { speed = 1, exitSpeed = 0.5f, angle = 20 }).AddState("Calm");
			fsm.AddTransition("Drift", "CALM", "Calm");
		});
		// The wagon starts at 10 degrees of yaw. After about a second it is at 30 (10 plus the
		// angle of 20), and one second later it is back at 10.
		Engine.Run(1.02f);
		Assert.Equal(30f, wagon.localEulerAngles.y, 0);
		Engine.Run(1f);
		Assert.Equal(10f, wagon.localEulerAngles.y, 0);
		Engine.Run(0.5f);
		// CALM arrives mid-swing, half a second into the next swing. The wagon is expected back
		// near 10 degrees within 0.6 seconds.
		fsm.SendEvent("CALM");
		Engine.Run(0.6f);
		Assert.Equal(10f, wagon.localEulerAngles.y, 1);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Each part is a single triangle with vertices at its origin, up and right, drawn with the
	/// given material.
	/// </summary>
	static GameObject Part(string name, Transform parent, Vector3 pos, Material m)
	{
		var go = World.Add<MeshRenderer>(name, parent, pos).gameObject;
		go.GetComponent<MeshRenderer>().sharedMaterial = m;
		var mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right } };
		mesh.triangles = new[] { 0, 1, 2 };
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		return go;
	}

	[Fact]
	public void MarkedMeshesCombineIntoOneSubmeshPerMaterial()
	{
		Fresh.Start();
		MeshFilter ship = null;
		GameObject[] parts = null;
		Engine.BuildScene(() => {
			Material hull = new Material { name = "Hull" }, glass = new Material { name = "Glass" };
			ship = World.Add<MeshFilter>("Ship", null, new Vector3(10, 0, 0));
			ship.gameObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { hull, glass };
			ship.gameObject.AddComponent<CombineMarkedMeshes>();
			// Wing and Cockpit use glass and Nose uses hull. Cockpit is not a child of the ship.
			parts = new[] { Part("Wing", ship.transform, Vector3.forward, glass), Part("Nose", ship.transform, Vector3.back, hull),
				Part("Cockpit", null, new Vector3(10, 5, 0), glass) };
			World.Add<MeshesToCombine>("Marks", ship.transform).toCombine = parts;
		});
		Engine.Frame();
		Mesh m = ship.sharedMesh;
		// There are two submeshes, one per ship material, and 3 parts × 3 vertices = 9 vertices.
		// Submesh 0 (hull) starts at the Nose's origin, (0, 0, -1) in the ship's space. Submesh 1
		// holds the two glass triangles, which is 6 indices.
		Assert.Equal(2, m.subMeshCount);
		Assert.Equal(9, m.vertexCount);
		Assert.Equal(new Vector3(0, 0, -1), m.vertices[m.GetTriangles(0)[0]]);
		Assert.Equal(6, m.GetTriangles(1).Length);
		// Vertices are in the ship's space, so the Cockpit at world (10, 5, 0) puts its right
		// vertex at (1, 5, 0).
		Assert.Contains(new Vector3(1, 5, 0), m.vertices);
		// Once combined, each part's own renderer is disabled.
		Assert.All(parts, p => Assert.False(p.GetComponent<MeshRenderer>().enabled));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FlareFadesOutOnDeactivateAndComesBackOnActivate()
	{
		Fresh.Start();
		LensFlare flare = null;
		Engine.BuildScene(() => {
			flare = World.Add<LensFlare>("Sun");
			flare.brightness = 0.8f;
			flare.fadeSpeed = 2;
			flare.gameObject.AddComponent<ActivateFlare>().flare = flare;
		});
		// Two rounds check that Activate restores the flare fully for the next Deactivate.
		for (int i = 0; i < 2; i++) {
			Engine.Run(1f);
			Assert.True(flare.enabled);
			flare.SendMessage("Deactivate");
			Engine.Run(0.25f);
			// Brightness is expected to be partway down after 0.25 seconds, and to reach 0 with
			// the flare disabled by 0.55 seconds.
			Assert.InRange(flare.brightness, 0.01f, 0.7f);
			Engine.Run(0.3f);
			Assert.False(flare.enabled);
			Assert.Equal(0f, flare.brightness);
			// Activate restores brightness 0.8 and enables the flare at once, without running a
			// frame.
			flare.SendMessage("Activate");
			Assert.True(flare.enabled);
			Assert.Equal(0.8f, flare.brightness);
		}
		Assert.Empty(Engine.Errors);
	}
}
