/*
 * LoadedLevel builds the first scene and then loads a named level through LevelManager; the pause
 * tests use it too. QualityTests builds LV1 with a camera optionally tagged CameraWagon and
 * carrying FastBloom, a hull with a Hull and a Glass material, an UltraGraphicsManager listing
 * "Hull", a QualityLOD with ULTRA and LOW groups, and sparks disabled below HIGH. The tests check
 * the quality a new player gets, that changing it is saved and applied to the objects, and how
 * forced ultra swaps materials. They also cover LOD mesh choice by distance, per-level camera
 * effect settings, and wireframe limited to one camera.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Q = QualityManager.QualityLevel;

/// <summary>The first scene, then the level built by build loaded through LevelManager.</summary>
public static class LoadedLevel
{
    public static void Level(string name, System.Action build)
    {
        FirstScene.Build();
        // The level is registered under its name before LoadLevel asks for it, and the trailing
        // frame lets the load complete.
        Engine.AddLevel(name, build);
        PersistentManager<LevelManager>.Instance.LoadLevel(name);
        Engine.Frame();
    }
}

public class QualityTests
{
    GameObject _low, _ultra, _sparks;
    MeshRenderer _hull;
    FastBloom _bloom;

    void Scene(bool wagon = true, bool forceUltra = false)
    {
        LoadedLevel.Level("LV1", () =>
        {
            // The tag is the only thing wagon changes, so it decides whether forced ultra swaps
            // materials or keeps bloom.
            var cam = new GameObject("Wagon") { tag = wagon ? "CameraWagon" : "Untagged" };
            cam.AddComponent<Camera>();
            _bloom = cam.AddComponent<FastBloom>();
            _bloom.enabled = forceUltra;
            _hull = new GameObject("Hull").AddComponent<MeshRenderer>();
            _hull.sharedMaterials = new[] { new Material { name = "Hull" }, new Material { name = "Glass" } };
            // A separate "Hull" material is registered at the ultra path. UltraHull compares by
            // instance, so the hull's original material, which has the same name, does not count
            // as swapped.
            Resources.Register("Materials/UltraMaterials/Hull", new Material { name = "Hull" });
            var ultra = new GameObject("Ultra").AddComponent<UltraGraphicsManager>();
            ultra.minQuality = Q.ULTRA;
            ultra.forceUltra = forceUltra;
            ultra.config = ScriptableObject.CreateInstance<MaterialSwitcherConfig>();
            ultra.config.materialNames = new List<string> { "Hull" };
            _low = new GameObject("ShipLow");
            _ultra = new GameObject("ShipUltra");
            new GameObject("Ship").AddComponent<QualityLOD>().groups = new[] {
                new QualityLOD.Group { level = Q.ULTRA, gameObject = _ultra }, new QualityLOD.Group { level = Q.LOW, gameObject = _low } };
            _sparks = new GameObject("Sparks");
            _sparks.AddComponent<DisableBelowQuality>().minQuality = Q.HIGH;
        });
        Engine.Frame();
    }

    bool UltraHull { get { return _hull.sharedMaterials[0] == Resources.Load<Material>("Materials/UltraMaterials/Hull"); } }

    [Fact]
    public void ANewDesktopPlayerGetsUltraAndTheStoredQualityIsAppliedAnnouncedAndKeptAcrossARestart()
    {
        Fresh.Start();
        Scene();
        // A new desktop player is stored as ULTRA and QualitySettings is set to 1.
        Assert.Equal((int)Q.ULTRA, PlayerPrefs.GetInt(PersistentGameStateManager.FX_QUALITY));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.True(UltraHull && _bloom.enabled);
        Assert.True(!_low.activeSelf && _ultra.activeSelf && _sparks.activeSelf);

        QualityManager.Level = Q.LOW;
        Assert.Equal((int)Q.LOW, PlayerPrefs.GetInt(PersistentGameStateManager.FX_QUALITY));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.True(_low.activeSelf && !_ultra.activeSelf && !_sparks.activeSelf);
        // Lowering quality at runtime hides the ultra group and the sparks but leaves the swapped
        // hull material in place; only a fresh load at LOW keeps the plain one.
        Assert.True(UltraHull);

        Engine.Quit();
        Engine.Reset();
        // The platform is Android only for the second boot, so the stored LOW must win over any
        // mobile default.
        Application.platform = RuntimePlatform.Android;
        Scene();
        Assert.Equal(Q.LOW, QualityManager.Level);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(UltraHull || _bloom.enabled);
        Assert.True(_low.activeSelf && !_ultra.activeSelf && !_sparks.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ForcedUltraOnANewMobilePlayersMedSwapsListedMaterialsOnlyWithACameraWagonAndNoEffects(bool wagon)
    {
        Fresh.Start();
        Application.platform = RuntimePlatform.Android;
        Scene(wagon, forceUltra: true);
        // A new Android player gets MED. With forceUltra, only the listed "Hull" material is
        // swapped, and only when the camera is tagged CameraWagon; that camera also has its bloom
        // turned off, while an untagged camera keeps bloom on.
        Assert.Equal(Q.MED, QualityManager.Level);
        Assert.Equal(wagon, UltraHull);
        Assert.Equal("Glass", _hull.sharedMaterials[1].name);
        Assert.Equal(!wagon, _bloom.enabled);
    }

    [Theory]
    [InlineData(5f, "near")]
    [InlineData(30f, "mid")]
    [InlineData(100f, "far")]
    public void LodShowsTheMeshForTheCameraDistance(float distance, string mesh)
    {
        Fresh.Start();
        MeshFilter filter = null;
        Engine.BuildScene(() =>
        {
            new GameObject("Cam") { tag = "MainCamera" }.AddComponent<Camera>();
            var ship = new GameObject("Ship");
            ship.transform.position = new Vector3(0, 0, distance);
            filter = ship.AddComponent<MeshFilter>();
            // The meshes are listed out of order. The expected pick is the one with the smallest
            // maxDistance that still covers the camera distance, so 5 gives near (10) and 30 gives
            // mid (40). At 100, which is beyond all of them, the largest, far (50), is kept.
            ship.AddComponent<LOD>().detailMeshes = new[] {
                new LOD.LodMesh { mesh = new Mesh { name = "far" }, maxDistance = 50f },
                new LOD.LodMesh { mesh = new Mesh { name = "near" }, maxDistance = 10f },
                new LOD.LodMesh { mesh = new Mesh { name = "mid" }, maxDistance = 40f } };
        });
        Engine.Run(1f);
        Assert.Equal(mesh, filter.sharedMesh.name);
    }

    [Theory]
    [InlineData("LV1", 2f)]
    [InlineData("LV2", 1f)]
    public void CameraEffectsTakeTheLevelsSettingsElseTheFirst(string level, float intensity)
    {
        Fresh.Start();
        var curve = new AnimationCurve();
        FastBloom bloom = null;
        MobileCC cc = null;
        LoadedLevel.Level(level, () =>
        {
            var cam = new GameObject("Cam");
            cam.AddComponent<Camera>();
            bloom = cam.AddComponent<FastBloom>();
            cc = cam.AddComponent<MobileCC>();
            // LV1 has its own entry, so it gets intensity 2, the curve and 3 blur iterations. LV2
            // has no entry and is expected to fall back to the first one, Menu, with intensity 1,
            // keeping the LV1-only curve and blur iterations away.
            new GameObject("Effects").AddComponent<CameraEffects>().effectsConfig = new[] {
                new CameraEffects.Params { level = "Menu", intensity = 1f },
                new CameraEffects.Params { level = "LV1", intensity = 2f, colorCorrectionCurve = curve, blurIterations = 3 } };
        });
        Assert.Equal(intensity, bloom.intensity);
        Assert.Equal(level == "LV1", cc.colorCurve == curve && bloom.blurIterations == 3);
    }

    /// <summary>
    /// Records whether GL.wireframe was on just before its own camera rendered.
    /// </summary>
    class Probe : MonoBehaviour
    {
        public bool sawWireframe;
        void OnPreRender() { sawWireframe = GL.wireframe; }
    }

    [Fact]
    public void WireframeIsOnOnlyForItsCamerasRender()
    {
        Fresh.Start();
        Probe wire = null, plain = null;
        Engine.BuildScene(() =>
        {
            var a = new GameObject("Wire");
            // Depth 0 renders before depth 1, so the Plain camera's render comes after Wire's. The
            // wireframe flag must be switched off by then and stay off after the frame.
            a.AddComponent<Camera>().depth = 0;
            a.AddComponent<CameraWireframe>();
            wire = a.AddComponent<Probe>();
            var b = new GameObject("Plain");
            b.AddComponent<Camera>().depth = 1;
            plain = b.AddComponent<Probe>();
        });
        Engine.Frame();
        Assert.True(wire.sawWireframe);
        Assert.False(plain.sawWireframe);
        Assert.False(GL.wireframe);
    }
}
