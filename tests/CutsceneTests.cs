using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

// Shared by the cutscene, spline, sound and set-piece tests.
static class CutsceneParts
{
    public static TimelineManager Timeline(params (TimelineEvent te, float at, int action)[] entries)
    {
        if (!Object.FindObjectOfType<NotificationManager>())
            new GameObject("Managers", typeof(CheckpointManager), typeof(NotificationManager));
        return ScenePieces.Timeline(entries);
    }

    public static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
}

public class CutsceneTests
{
    GameObject door, crate, ship, dock;
    Camera main, close;
    Transform rotor, shaker;
    UIWidget fade;
    Animation anim;

    // Every step at 0.5 s (the shake stops at 1 s); a timeline forced to start at startAt.
    void Stage(float startAt = -1f)
    {
        Engine.BuildScene(() =>
        {
            var dot = CutsceneParts.Add<UIWidget>("Dot");
            dot.gameObject.AddComponent<AimingDot>().dot = dot;
            main = CutsceneParts.Add<Camera>("Main Camera");
            close = new GameObject("Close", typeof(Camera), typeof(AudioListener)).GetComponent<Camera>();
            main.tag = close.tag = "MainCamera";
            var cams = main.gameObject.AddComponent<TEChangeCamera>();
            cams.cameraList = new List<Camera> { main, close };
            var look = close.gameObject.AddComponent<TELookAt>();
            (look.lookTarget = new GameObject("Target").transform).position = new Vector3(100, 0, 0);
            look.autoStart = false;

            var act = CutsceneParts.Add<TEActivateGameObject>("Act");
            (act.targets, act.deactivateOnStart) = (new List<GameObject> { (door = new GameObject("Door")) }, true);
            (dock = new GameObject("Dock")).transform.position = new Vector3(0, 0, 50);
            var reparent = (ship = new GameObject("Ship")).AddComponent<TEChangeParent>();
            reparent.newParent = dock.transform;
            var spin = CutsceneParts.Add<TERotate>("Rotor");
            (spin.amount, rotor) = (new Vector3(0, 90, 0), spin.transform);
            rotor.localRotation = Quaternion.Euler(30, 0, 0);
            var shake = CutsceneParts.Add<TEShake>("Shaker");
            (shake.amount, shaker) = (Vector3.one, shake.transform);

            fade = CutsceneParts.Add<UIWidget>("Fade");
            var interp = CutsceneParts.Add<TEInterpolate>("Interp");
            interp.targets = new List<TEInterpolate.Config> { new TEInterpolate.Config { target = fade, property = "alpha", startValue = 1, endValue = 0, duration = 1 } };
            var hot = CutsceneParts.Add<HOTweenComponent>("Hot");
            hot.tweenDatas.Add(new HOTweenManager.HOTweenData { target = ship.transform, propertyName = "localScale", endValue = new Vector3(2, 2, 2), duration = 1, easeType = EaseType.Linear, paused = true });
            var tween = hot.gameObject.AddComponent<TEHotween>();
            tween.hotweenComponent = hot;
            (anim = CutsceneParts.Add<Animation>("Anim")).playAutomatically = false;
            anim.AddClip("idle", 5f);
            anim.AddClip("open", 5f);
            var play = anim.gameObject.AddComponent<TEPlayAnimation>();
            var clean = CutsceneParts.Add<TECleanup>("Clean");
            clean.toDestroy = new List<GameObject> { (crate = new GameObject("Crate")) };

            var tm = CutsceneParts.Timeline((act, 0.5f, 0), (cams, 0.5f, 1), (reparent, 0.5f, 0), (look, 0.5f, 0), (spin, 0.5f, 0),
                (shake, 0.5f, 0), (interp, 0.5f, 0), (tween, 0.5f, 0), (play, 0.5f, 1), (clean, 0.5f, 0), (shake, 1f, 1));
            (tm.forceStartTime, tm.startTime) = (startAt >= 0f, startAt);
        });
    }

    void AssertStaged(float scale, float alpha, float angle)
    {
        Assert.True(door.activeSelf && !main.enabled && close.enabled && close.GetComponent<AudioListener>().enabled && !crate);
        Assert.True(ship.transform.parent == dock.transform && ship.transform.position == dock.transform.position);
        Assert.True(close.transform.forward == Vector3.right && anim.IsPlaying("open") && !anim.IsPlaying("idle"));
        // within two frames
        Assert.InRange(ship.transform.localScale.x - scale, -0.035f, 0.035f);
        Assert.InRange(fade.alpha - alpha, -0.035f, 0.035f);
        Assert.InRange(rotor.localEulerAngles.y - angle, -3.1f, 3.1f);
    }

    [Fact]
    public void EachStepActsWhenTheTimelineReachesIt()
    {
        Fresh.Start();
        Stage();
        Engine.Run(0.45f);
        Assert.True(!door.activeSelf && main.enabled && !close.enabled && ship.transform.parent == null && crate);
        Assert.True(ship.transform.localScale == Vector3.one && shaker.localRotation == Quaternion.identity && fade.alpha == 1f && !anim.isPlaying);
        Assert.True(rotor.localRotation == Quaternion.Euler(30, 0, 0));

        Engine.Run(0.15f);
        AssertStaged(1.1f, 0.9f, 9f);
        Assert.NotEqual(Quaternion.identity, shaker.localRotation);
        Engine.Run(0.5f);
        Assert.Equal(Quaternion.identity, shaker.localRotation);
        Engine.Run(1f);
        AssertStaged(2f, 0f, 144f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AJumpToALaterTimeSetsEachStepToItsPlaceThere()
    {
        Fresh.Start();
        Stage(1.2f);
        Engine.Frame();
        AssertStaged(1.7f, 0.3f, 64.5f);
        Engine.Run(0.1f);
        AssertStaged(1.8f, 0.2f, 73.5f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FsmAndMessagesResetAnimationsAndSwitchRenderersObjectsAndComponents()
    {
        Fresh.Start();
        Animation door = null;
        PlayMakerFSM fsm = null;
        Renderer hull = null, light = null;
        GameObject hatch = new GameObject("Hatch"), go = null;
        TELookAt look = null;
        Engine.BuildScene(() =>
        {
            go = (door = CutsceneParts.Add<Animation>("Door")).gameObject;
            door.AddClip("open", 4f);
            hull = go.AddComponent<MeshRenderer>();
            (light = CutsceneParts.Add<MeshRenderer>("Light")).transform.parent = door.transform;
            go.AddComponent<ActivateObject>().target = hatch;
            go.AddComponent<EnableComponents>().behaviours = new List<MonoBehaviour> { (look = go.AddComponent<TELookAt>()) };
            (fsm = go.AddComponent<PlayMakerFSM>()).AddState("Idle")
               .AddState("Reset", new ResetAnimation { gameObject = go, animName = "open" })
               .AddState("Hide", new ActivateRenderer { activate = false, inChildren = false, target = new HutongGames.PlayMaker.FsmOwnerDefault() })
               .AddState("HideAll", new ActivateRenderer { activate = false, inChildren = true, target = go });
            foreach (string state in fsm.StateNames) fsm.AddGlobalTransition(state, state);
        });
        Engine.Run(1f);
        Assert.True(door["open"].time > 0.9f);
        fsm.SendEvent("Reset");
        Assert.True(!door.isPlaying && door["open"].time == 0f);
        fsm.SendEvent("Hide");
        Assert.True(!hull.enabled && light.enabled);
        fsm.SendEvent("HideAll");
        Assert.False(light.enabled);

        go.SendMessage("Disable");
        Assert.False(hatch.activeSelf || look.enabled);
        go.SendMessage("Enable");
        Assert.True(hatch.activeSelf && look.enabled);
        Assert.Empty(Engine.Errors);
    }
}
