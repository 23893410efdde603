/*
 * Exercises the particle helper components. Two ExplodingParticles and an EmitFromParticleSystem
 * share one prefab, and all their particles are expected to end up in a single
 * GlobalParticleSystem instance under ParticleManager. The other tests cover an explosion light
 * driven by a curve and reset by the object pool, BurstParticles spreading its count over a
 * duration, and components that clear, delay or randomize a system when it is enabled. The last
 * test checks that LaserParticle lines its particles up from its position toward its end offset.
 */
using UnityEngine;
using Xunit;

public class ParticleTests
{
	static GameObject SparksPrefab()
	{
		// Every emitter is given this same prefab object, so there is one shared system per prefab
		// rather than one per emitter.
		var prefab = Engine.Prefab("Sparks");
		prefab.AddComponent<ParticleSystem>();
		prefab.AddComponent<GlobalParticleSystem>();
		return prefab;
	}

	[Fact]
	public void ExplosionsEmitThroughOneSharedSystemPerPrefab()
	{
		Fresh.Start();
		GameObject single = null;
		Engine.BuildScene(() => {
			var manager = World.Add<ParticleManager>("Particles");
			var prefab = SparksPrefab();
			foreach (int n in new[] { 12, 8 }) {
				// Each explosion sits at x equal to its count, 12 and 8, so the two emitters are
				// at different places.
				var e = World.Add<ExplodingParticles>("Explosion", null, new Vector3(n, 0, 0));
				e.particleSystemPrefab = prefab;
				e.particleCount = n;
				e.minVelocity = 1; e.maxVelocity = 2; e.emitSphereRadius = 1;
			}
			single = World.Add<EmitFromParticleSystem>("Spark").gameObject;
			single.GetComponent<EmitFromParticleSystem>().particleSystemPrefab = prefab;
		});
		Engine.Frame();

		var systems = Object.FindObjectsOfType<GlobalParticleSystem>();
		Assert.Single(systems);
		Assert.Same(ParticleManager.Instance.transform, systems[0].transform.parent);
		// 21 is 12 and 8 from the explosions plus one more, which can only come from the Spark
		// emitter.
		Assert.Equal(21, systems[0].GetComponent<ParticleSystem>().particleCount);
		// This relies on Unity's bool conversion for objects: a destroyed GameObject converts to
		// false, so the Spark object must have removed itself after emitting.
		Assert.False(single);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExplosionLightFollowsItsCurveAndRestartsWhenThePoolReusesIt()
	{
		Fresh.Start();
		GameObject flash = null;
		Engine.BuildScene(() => {
			World.Add<ObjectPoolManager>("Pool");
			flash = Engine.Prefab("Flash");
			flash.AddComponent<Light>().intensity = 2;
			var curve = flash.AddComponent<ExplosionLightCurve>();
			// The curve falls linearly from 1 at t=0 to 0 at t=1 over a duration of 1, and it
			// scales the light's base intensity of 2. At 0.5 s that gives 0.5 × 2 = 1, after 1.5 s
			// it gives 0, and after the pool reuses the light it starts at 1 × 2 = 2 again.
			curve.pulseCurve = AnimationCurve.Linear(0, 1, 1, 0);
			curve.duration = 1;
		});
		var light = ObjectPoolManager.CreatePooled(flash).GetComponent<Light>();
		Engine.Run(0.5f);
		Assert.Equal(1f, light.intensity, 1);
		Engine.Run(1f);
		Assert.Equal(0f, light.intensity, 3);
		ObjectPoolManager.DestroyPooled(light.gameObject);
		// Assert.Same proves the pool hands back the very same Light instance, so the intensity
		// must be reset on reuse rather than by building a new light.
		Assert.Same(light, ObjectPoolManager.CreatePooled(flash).GetComponent<Light>());
		Engine.Frame();
		Assert.Equal(2f, light.intensity, 1);
	}

	[Fact]
	public void BurstEmitsItsWholeCountWithinTheDuration()
	{
		Fresh.Start();
		ParticleSystem ps = null;
		Engine.BuildScene(() => {
			ps = World.Add<ParticleSystem>("Burst");
			var b = ps.gameObject.AddComponent<BurstParticles>();
			// With min 30 and max 31 the test expects exactly 30 particles once the run ends.
			b.min = 30; b.max = 31; b.duration = 0.5f; b.autoStart = true;
		});
		Engine.Frame();
		// After a single frame only part of the count has been emitted, because the burst is
		// spread over its 0.5 s duration.
		Assert.InRange(ps.particleCount, 0, 29);
		Engine.Run(1f);
		Assert.Equal(30, ps.particleCount);
	}

	[Fact]
	public void EnabledSystemsClearStartLateAndVaryTheirRate()
	{
		Fresh.Start();
		ParticleSystem cleared = null, late = null, varied = null;
		Engine.BuildScene(() => {
			cleared = World.Add<ParticleSystem>("Cleared");
			cleared.gameObject.AddComponent<ClearParticleSystem>();
			var delay = World.Add<DelayParticleStart>("Delayed");
			delay.delay = 0.5f;
			late = World.Add<ParticleSystem>("Late", delay.transform);
			varied = World.Add<ParticleSystem>("Varied");
			var r = varied.gameObject.AddComponent<RandomizeEmitterEmission>();
			r.minEmission = 20; r.maxEmission = 30;
		});
		// The rate must already be within 20 to 30 when BuildScene returns, before any frame has
		// run.
		Assert.InRange(varied.emissionRate, 20f, 30f);
		Assert.False(late.isPlaying);
		Engine.Run(0.4f);
		Assert.False(late.isPlaying);
		// 0.4 s plus 0.2 s is 0.6 s in total, past the 0.5 s delay, so the child system should be
		// playing.
		Engine.Run(0.2f);
		Assert.True(late.isPlaying);

		cleared.Emit(5);
		cleared.Stop();
		varied.emissionRate = 0;
		// Each system is toggled off and on. The cleared system must then be empty and playing
		// again, and the varied one must have drawn a fresh rate in place of the 0 set just above.
		foreach (var ps in new[] { cleared, varied }) { ps.gameObject.SetActive(false); ps.gameObject.SetActive(true); }
		Assert.Equal(0, cleared.particleCount);
		Assert.True(cleared.isPlaying);
		Assert.InRange(varied.emissionRate, 20f, 30f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LaserParticlesLineUpFromStartToEnd()
	{
		Fresh.Start();
		LaserParticle laser = null;
		Engine.BuildScene(() => {
			laser = World.Add<LaserParticle>("Laser", null, new Vector3(5, 0, 0));
			laser.gameObject.AddComponent<ParticleEmitter>();
			laser.zigs = 10;
			laser.end = new Vector3(0, 0, 10);
		});
		Engine.Frame();
		// The laser is moved after its first frame, so the positions below show that the particles
		// are laid out again from the new position.
		laser.transform.position = new Vector3(0, 3, 0);
		Engine.Frame();
		var emitter = laser.GetComponent<ParticleEmitter>();
		Particle[] p = emitter.particles;
		Assert.Equal(10, p.Length);
		// With zigs 10 and end (0,0,10), particle i sits at the position plus end × i / 10, giving
		// (0,3,0) through (0,3,9). The last particle stops one step short of the full end offset.
		for (int i = 0; i < 10; i++) Assert.Equal(new Vector3(0, 3, i), p[i].position);
		Assert.Equal(1f, p[9].energy);
	}
}
