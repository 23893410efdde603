/*
 * Builds one cutscene in which a scripted beam hits a frigate, a tractor beam latches onto a tug,
 * the player's weapon slot puts a rocket on a rail and shots are aimed at the frigate. It then
 * steps the engine in small slices and checks each stage against the timeline times. Ship and
 * Beams fill the shared fields and must run inside Engine.BuildScene, before any assertion reads
 * them. The second fact checks that restoring a checkpoint registered before the beam starts
 * returns the beam, frigate and wreck to their unfired state.
 */
using UnityEngine;
using Xunit;

public class SetPieceTests
{
    /// <summary>
    /// Parts made while the scene is built, kept so the assertions can reach them after BuildScene
    /// returns.
    /// </summary>
    GameObject frigate, tug, muzzle, hitFx;
    TiledLineRenderer line;
    TEScriptedBeam beam;
    TETractorBeam tractor;
    WeaponSlot slot;
    Transform rail;

    // The player's ship with a missile launcher in its main slot.
    void Ship()
    {
        FirstScene.Build();
        Object.DestroyImmediate(Object.FindObjectOfType<FabricInitializer>().gameObject);
        var missile = Engine.Prefab("Missile");
        // Only the missile prefab carries GuidedMissle; the fact later looks one up with
        // FindObjectOfType and expects its Target to be the frigate.
        missile.AddComponent<GuidedMissle>().gameObject.AddComponent<Rigidbody>();
        var launcher = Engine.Prefab("Launcher").AddComponent<BasicLauncher>();
        (launcher.misslePrefab, launcher.infiniteAmmo, launcher.tailTransforms) = (missile, true, new Transform[0]);
        var ship = new GameObject("Ship", typeof(Health), typeof(Energy), typeof(VelocityMeter), typeof(SimpleAimController));
        ship.tag = "Player";
        // The slot is parented to the ship, so slot.transform.parent holds the SimpleAimController
        // that the weapon's AimController is compared with later.
        slot = CutsceneParts.Add<WeaponSlot>("Main");
        slot.transform.parent = ship.transform;
        slot.weaponPrefab = launcher.gameObject;
    }

    // A beam from the origin to a frigate, seen from above, and a tractor beam.
    void Beams()
    {
        var cam = CutsceneParts.Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 10, 0);
        (frigate = new GameObject("Frigate", typeof(BoxCollider), typeof(AimAhead))).transform.position = new Vector3(0, 0, 10);
        // Width 2 and tiling 0.5 set the mesh checked later: vertices at x = ±1, and a u of 10 ×
        // 0.5 = 5 at the far end.
        line = new GameObject("Beam", typeof(MeshFilter), typeof(MeshRenderer)).AddComponent<TiledLineRenderer>();
        (line.width, line.tiling) = (2f, 0.5f);
        (muzzle = new GameObject("Muzzle")).transform.parent = line.transform;
        (hitFx = new GameObject("HitFx")).transform.parent = line.transform;
        beam = line.gameObject.AddComponent<TEScriptedBeam>();
        beam.whatToDestroy = frigate;
        beam.explosionPrefab = Engine.Prefab("Explosion");
        // The beam reaches its hit 1 s after starting (hitDuration) and hides 0.5 s after that
        // (hideAfter), matching the times checked in the first fact.
        beam.destroPrefab = Engine.Prefab("Wreck");
        (beam.hitDuration, beam.hideAfter, beam.animateBeam) = (1f, 0.5f, true);

        (tug = new GameObject("Tug")).transform.position = new Vector3(5, 5, 5);
        (tractor = CutsceneParts.Add<TETractorBeam>("Tractor"))._target = tug;
        tractor.gameObject.AddComponent<SoundPlayer>().sounds = new[] { AudioClip.Create("hum", 2f) };
        // The rays do not play on awake, so they can only be playing once the tractor event has
        // started them.
        var rays = CutsceneParts.Add<ParticleSystem>("Rays");
        (rays.playOnAwake, rays.transform.parent) = (false, tractor.transform);
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, so an inactive clone is still
    /// found; with no match the result is null.
    /// </summary>
    static GameObject Live(string name) { return (GameObject)System.Array.Find(Resources.FindObjectsOfTypeAll(typeof(GameObject)), o => o.name == name + "(Clone)"); }

    [Fact]
    public void TheSetPieceFiresBeamsRocketAndShots()
    {
        Fresh.Start();
        Engine.BuildScene(() =>
        {
            Ship();
            Beams();
            var shoot = CutsceneParts.Add<TEShootAt>("ShootAt");
            shoot.target = frigate.GetComponent<AimAhead>();
            var spawn = CutsceneParts.Add<TESpawnPlayerRocket>("Rail");
            (spawn.weaponSlot, rail) = (slot, spawn.transform);
            // Each entry is (event, start time, action id); everything starts at 0.5 s with action
            // 0, and the tractor and shots get action 1 at 1 s.
            CutsceneParts.Timeline((beam, 0.5f, 0), (tractor, 0.5f, 0), (spawn, 0.5f, 0), (shoot, 0.5f, 0), (tractor, 1f, 1), (shoot, 1f, 1));
        });
        Engine.Run(0.45f);
        // At 0.45 s nothing has fired; reaching the last operand requires that a Wreck clone
        // already exists, though inactive.
        Assert.False(line.enabled || muzzle.activeSelf || hitFx.activeSelf || tractor.transform.parent || Live("Missile") || Live("Wreck").activeSelf);

        Engine.Run(0.1f);
        // At 0.55 s the beam has just started: its renderer is on and the hit effect sits on the
        // frigate.
        Assert.True(line.GetComponent<MeshRenderer>().enabled && muzzle.activeSelf && hitFx.transform.position == frigate.transform.position);
        Mesh mesh = line.GetComponent<MeshFilter>().sharedMesh;
        // Half the width either side of the line gives x = ±1, at z 0 and z 10.
        Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(1, 0, 10), new Vector3(-1, 0, 10) }, mesh.vertices);
        // The far corner's u is the length 10 times tiling 0.5 = 5.
        Assert.Equal(new Vector2(5, 0.99f), mesh.uv[3]);
        Assert.True(tractor.transform.parent == tug.transform && tractor.transform.localPosition == Vector3.zero);
        Assert.True(tractor.GetComponentInChildren<ParticleSystem>().isPlaying && tractor.GetComponent<SoundPlayer>().Audio.loop);
        // The spawned rocket is the rail's first child, placed at the rail itself and carrying no
        // GuidedMissle.
        Assert.True(rail.GetChild(0).position == rail.position && !rail.GetChild(0).GetComponent<GuidedMissle>());
        Assert.Same(frigate.transform, Object.FindObjectOfType<GuidedMissle>().Target);

        // At 1.05 s the tractor's action 1 has stopped its rays and sound, and the hit at 1.5 s
        // has not come yet, so there is no explosion.
        Engine.Run(0.5f);
        Assert.False(tractor.GetComponentInChildren<ParticleSystem>().isPlaying || tractor.GetComponent<SoundPlayer>().Audio.isPlaying || Live("Explosion"));
        Assert.Same(slot.transform.parent.GetComponent<AimController>(), slot.Weapon.AimController);
        // At 1.55 s the hit has happened: explosion and wreck appear at the frigate, which is
        // still shown.
        Engine.Run(0.5f);
        Assert.True(Live("Explosion") && Live("Wreck").activeSelf && frigate.activeSelf);
        Assert.Equal(frigate.transform.position, Live("Wreck").transform.position);
        Assert.Equal(frigate.transform.position, Live("Explosion").transform.position);
        // At 2.05 s, past hideAfter, the frigate and the beam object are both hidden.
        Engine.Run(0.5f);
        Assert.False(frigate.activeSelf || beam.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ACheckpointBeforeTheShotBringsTheBeamBackUnfired()
    {
        Fresh.Start();
        Engine.BuildScene(() =>
        {
            new GameObject("Managers", typeof(CheckpointManager), typeof(NotificationManager));
            Beams();
        });
        var checkpoints = PersistentManager<CheckpointManager>.Instance;
        // The checkpoint is registered before the beam starts, so restoring it must undo
        // everything the beam did.
        checkpoints.RegisterCheckpoint();
        // Started directly with action 0, no timeline involved, so the beam starts at time 0.
        beam.StartEvent(0);
        Engine.Run(1.6f);
        Assert.False(beam.gameObject.activeSelf);
        // Restore has to reactivate the beam and frigate and hide the line, muzzle, hit effect and
        // wreck again.
        checkpoints.Restore();
        Assert.True(beam.gameObject.activeSelf && frigate.activeSelf);
        Assert.False(line.enabled || muzzle.activeSelf || hitFx.activeSelf || Live("Wreck").activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
