/*
 * Checks music and sound playback started by timeline events and by PlayMaker actions: crossfades
 * with their volume curve, one-shot cues, loops and particle bursts. Each fact makes its clips
 * after Fresh.Start, builds the players in the scene, then steps time and reads the AudioSource
 * state. The last fact covers a crossfade replaced mid-way and one cut short by Stop.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
    AudioClip calm, battle, beep;

    // Made after Fresh.Start, which drops every object.
    void Clips() { (calm, battle, beep) = (AudioClip.Create("calm", 30f), AudioClip.Create("battle", 30f), AudioClip.Create("beep", 0.2f)); }

    /// <summary>
    /// Makes a part named "Player" with a player of type T; called with no clips its sound list is
    /// an empty array.
    /// </summary>
    static T Player<T>(params AudioClip[] sounds) where T : SoundPlayer
    {
        T p = CutsceneParts.Add<T>("Player");
        p.sounds = sounds;
        return p;
    }

    [Fact]
    public void TheTimelineCrossFadesTheMusicPlaysACueAndBurstsParticles()
    {
        Fresh.Start();
        Clips();
        Music music = null;
        SoundPlayer alarm = null;
        ParticleSystem sparks = null;
        Engine.BuildScene(() =>
        {
            music = Player<Music>();
            // The crossfade to battle starts at 0.5 s and lasts 2 s, so it ends at 2.5 s.
            var fade = CutsceneParts.Add<TEPlayMusic>("MusicCue");
            (fade.clip, fade.crossfade, fade.crossfadeTime) = (battle, true, 2f);
            // The cue plays the alarm's beep once, as a one-shot.
            var cue = (alarm = Player<SoundPlayer>(beep)).gameObject.AddComponent<TEPlaySound>();
            (sparks = CutsceneParts.Add<ParticleSystem>("Sparks")).playOnAwake = false;
            var burst = sparks.gameObject.AddComponent<TEPlayParticle>();
            burst.burstCount = 30;
            // A sound event with no player and no sounds, placed at 0.6 s; the fact expects it to
            // log no error.
            var silent = CutsceneParts.Add<TEPlaySound>("NoSounds");
            // The burst uses action BURST at 1 s and emits 30 particles at once.
            CutsceneParts.Timeline((fade, 0.5f, 0), (cue, 0.5f, 0), (silent, 0.6f, 0), (burst, 1f, (int)TEPlayParticle.Action.BURST));
        });
        music.PlayLoop(calm);
        // Muting before the crossfade checks that the crossfade unmutes the music.
        music.Audio.mute = true;

        // At 0.8 s, 0.3 s into the fade, the old clip still plays with its volume part way down.
        Engine.Run(0.8f);
        Assert.True(!music.Audio.mute && music.Audio.clip == calm);
        Assert.InRange(music.Audio.volume, 0.5f, 0.9f);
        Assert.True(alarm.Audio.oneShotCount == 1 && sparks.particleCount == 0);

        // At 1.8 s, 1.3 s into the fade, battle is looping and rising from low volume; the burst
        // at 1 s has emitted its 30.
        Engine.Run(1f);
        Assert.Equal(30, sparks.particleCount);
        Assert.True(music.Audio.clip == battle && music.Audio.loop && music.Audio.isPlaying);
        Assert.InRange(music.Audio.volume, 0.1f, 0.5f);
        // At 2.8 s the fade is over and volume is back at 1; the cue has still played only once.
        Engine.Run(1f);
        Assert.True(music.Audio.volume == 1f && alarm.Audio.oneShotCount == 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FsmActionsPlayMusicLoopAShotAndCrossFade()
    {
        Fresh.Start();
        Clips();
        Music music = null;
        SoundPlayer hum = null, gun = null;
        PlayMakerFSM fsm = null;
        Engine.BuildScene(() =>
        {
            music = Player<Music>();
            hum = Player<SoundPlayer>();
            gun = Player<SoundPlayer>(beep);
            (fsm = CutsceneParts.Add<PlayMakerFSM>("Fsm")).AddState("Idle")
               .AddState("Music", new PlayMusic { clip = calm })
               .AddState("Hum", new SoundPlayerPlayLoop { soundPlayer = hum, audioClip = calm }, new SundPlayerPlay { soundPlayer = gun })
               .AddState("Fade", new CrossfadeAudio { soundPlayer = hum, fadeTime = 1f, toClip = battle })
               .AddState("Done")
               .AddTransition("Idle", "GO", "Music").AddTransition("Music", "FINISHED", "Hum")
               .AddTransition("Hum", "FINISHED", "Fade").AddTransition("Fade", "FINISHED", "Done");
        });
        // One frame lets the FSM enter Idle before the event is sent.
        Engine.Frame();
        music.Audio.mute = true;
        // Each state's actions finish at once, so GO runs Music, Hum and Fade through FINISHED
        // into Done within this call.
        fsm.SendEvent("GO");
        Assert.Equal("Done", fsm.ActiveStateName);
        Assert.True(!music.Audio.mute && music.Audio.isPlaying && music.Audio.loop && music.Audio.clip == calm);
        Assert.True(gun.Audio.oneShotCount == 1 && hum.Audio.clip == calm);

        // The 1 s crossfade on hum runs after its state has been left; after 1.1 s it has ended at
        // full volume.
        Engine.Run(1.1f);
        Assert.True(hum.Audio.clip == battle && hum.Audio.isPlaying && hum.Audio.loop && hum.Audio.volume == 1f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ANewCrossFadeReplacesTheRunningOneAndStopCutsItWithTheVolumeBack()
    {
        Fresh.Start();
        Clips();
        SoundPlayer p = null;
        Engine.BuildScene(() => p = Player<SoundPlayer>());
        p.PlayLoop(calm);
        // The first crossfade is replaced 0.5 s in by one to battle; 2.5 s later only battle
        // remains, at volume 1.
        p.CrossFade(beep, 2f);
        Engine.Run(0.5f);
        p.CrossFade(battle, 2f);
        Engine.Run(2.5f);
        Assert.True(p.Audio.clip == battle && p.Audio.volume == 1f);

        p.CrossFade(calm, 2f);
        Engine.Run(0.5f);
        // Stop half a second into a crossfade cuts playback, keeps the current clip and restores
        // volume to 1; the fade does not resume in the following second.
        p.Stop();
        Engine.Run(1f);
        Assert.True(!p.Audio.isPlaying && p.Audio.clip == battle && p.Audio.volume == 1f);
    }
}
