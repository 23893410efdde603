/*
 * Tests background effects by building small scenes and running the engine. They cover a light
 * pulsing over time, space fog that takes per-level settings and emits according to ship speed,
 * skybox panels copying the textures of each level's skybox, and a background camera and objects
 * following the active camera. Level changes go through Engine.AddLevel and
 * LevelManager.LoadLevel, with a frame run after each load before anything is checked.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BackgroundTests
{
	[Fact]
	public void LightPulsesBetweenStartAndStartPlusAmplitude()
	{
		Fresh.Start();
		Light light = null;
		Engine.BuildScene(() => {
			light = World.Add<Light>("Beacon");
			var pulse = light.gameObject.AddComponent<LightPulse>();
			pulse.startIntensity = 1; pulse.amplitude = 2; pulse.duration = 2;
		});
		// With start 1, amplitude 2 and duration 2, the intensity is expected to be 2 after one
		// second and 3 after two, rising from start to start plus amplitude over the duration.
		Engine.Run(1f);
		Assert.Equal(2f, light.intensity, 2);
		Engine.Run(1f);
		Assert.Equal(3f, light.intensity, 2);
	}

	/// <summary>
	/// startColor is red scaled by the rate, so the colour reveals which config was picked.
	/// </summary>
	static SpaceFog.Params Fog(float rate, float speed, params string[] levels)
	{
		return new SpaceFog.Params { levels = new List<string>(levels), ratePerSpeed = rate, startSpeed = speed,
			startColor = Color.red * rate, minEmission = 5, maxEmission = 15 };
	}

	[Fact]
	public void FogTakesEachLevelsSettingsAndEmitsWithTheSpeed()
	{
		Fresh.Start();
		Rigidbody ship = null;
		Camera wagon = null;
		ParticleSystem fog = null;
		Engine.BuildScene(() => { World.Cam(Vector3.up); });
		foreach (string level in new[] { "LV1", "LV2" })
			Engine.AddLevel(level, () => {
				ship = World.Add<Rigidbody>("Ship");
				wagon = World.Add<Camera>("Wagon");
				fog = World.Add<ParticleSystem>("Fog");
				var f = fog.gameObject.AddComponent<SpaceFog>();
				f.velocityMeter = ship.gameObject.AddComponent<VelocityMeter>();
				f.wagonCamera = wagon;
				// The first config lists no levels, and the second lists LV0 and LV1. LV1 expects
				// the second config's speed of 7 and its colour. LV2 gets the first config's speed
				// of 1.
				f.config = new[] { Fog(1, 1), Fog(0.4f, 7, "LV0", "LV1") };
			});
		LevelManager.Instance.LoadLevel("LV1");
		Engine.Frame();
		ship.velocity = new Vector3(0, 0, 30);
		Engine.Run(0.5f);
		Assert.Equal(7f, fog.startSpeed);
		Assert.Equal(Color.red * 0.4f, fog.startColor);
		// 0.4 × 30 = 12 lies within 5 to 15. At speed 5, 0.4 × 5 = 2 is below minEmission, so the
		// expected 5 is the minimum.
		Assert.Equal(12f, fog.emissionRate, 1);
		ship.velocity = new Vector3(0, 0, 5);
		Engine.Run(0.5f);
		Assert.Equal(5f, fog.emissionRate, 1);
		// Disabling the wagon camera is expected to stop the emission entirely.
		wagon.enabled = false;
		Engine.Frame();
		Assert.Equal(0f, fog.emissionRate);

		LevelManager.Instance.LoadLevel("LV2");
		Engine.Frame();
		Assert.Equal(1f, fog.startSpeed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SkyboxPanelsTakeEachLoadedLevelsSkybox()
	{
		Fresh.Start();
		// The six texture properties are in the order of the skybox's six child panels, and
		// panel(i) reads the main texture of child i.
		string[] props = { "_BackTex", "_FrontTex", "_DownTex", "_UpTex", "_RightTex", "_LeftTex" };
		var sky = new Dictionary<string, Material>();
		foreach (string level in new[] { "Nebula", "Dust" }) {
			sky[level] = new Material();
			foreach (string p in props) sky[level].SetTexture(p, new Texture2D(1, 1) { name = level + p });
			Engine.AddLevel(level, () => RenderSettings.skybox = sky[level]);
		}
		Engine.AddLevel("Dark", () => RenderSettings.skybox = null);
		Transform box = null;
		Engine.BuildScene(() => {
			World.Cam(Vector3.up);
			box = World.Add<CustomSkybox>("Skybox").transform;
			// Kept across level loads, so the same panels are checked after each LoadLevel.
			Object.DontDestroyOnLoad(box.gameObject);
			foreach (string p in props) World.Add<MeshRenderer>(p, box).sharedMaterial = new Material();
			RenderSettings.skybox = sky["Nebula"];
		});
		System.Func<int, string> panel = i => box.GetChild(i).GetComponent<MeshRenderer>().sharedMaterial.mainTexture.name;

		Engine.Frame();
		Assert.Equal("Nebula_LeftTex", panel(5));
		// Dust sets its own skybox, and Dark sets none, yet after Dark the panels still show
		// Dust's textures.
		foreach (string level in new[] { "Dust", "Dark" }) {
			LevelManager.Instance.LoadLevel(level);
			Engine.Frame();
			for (int i = 0; i < 6; i++) Assert.Equal("Dust" + props[i], panel(i));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackgroundCameraAndObjectsFollowTheActiveCamera()
	{
		Fresh.Start();
		Camera main = null, cutscene = null, background = null;
		Transform planet = null;
		Engine.BuildScene(() => {
			main = World.Cam(new Vector3(1, 2, 3));
			main.fieldOfView = 50;
			cutscene = World.Add<Camera>("Cutscene", null, new Vector3(-4, 0, 9));
			cutscene.transform.rotation = Quaternion.Euler(0, 90, 0);
			cutscene.fieldOfView = 30;
			background = World.Add<Camera>("Background");
			background.gameObject.AddComponent<BackgroundCamera>();
			planet = World.Add<BackgroundObjects>("Planets").transform;
		});
		Engine.Frame();
		Assert.Equal(main.transform.rotation, background.transform.rotation);
		Assert.Equal(50f, background.fieldOfView);
		// The planets are expected to sit on the active camera's position. The background camera
		// copies that camera's rotation and field of view.
		Assert.Equal(main.transform.position, planet.position);

		World.CameraChange(cutscene);
		Engine.Frame();
		Assert.Equal(cutscene.transform.rotation, background.transform.rotation);
		Assert.Equal(30f, background.fieldOfView);
		Assert.Equal(cutscene.transform.position, planet.position);
		Assert.Empty(Engine.Errors);
	}
}
