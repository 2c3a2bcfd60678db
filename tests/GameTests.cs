/*
 * Drives the built scene with the same text lines that Scene.Input takes and checks what the scene
 * prints to the console. Start rebuilds the scene, redirects Console into log and runs the first
 * frame. Do returns only the lines printed by one batch. Play advances frames one at a time and
 * stamps each printed line with the simulated clock, so At can check when a line appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene and Console are shared, so these run one after another in this one class.
public class GameTests
{
    /// <summary>
    /// Do clears this before each batch, so the lines it returns come only from that batch.
    /// </summary>
    private readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Filled only by Play. Each entry holds the clock value after the frame that printed the line.
    /// </summary>
    private readonly List<(float time, string line)> heard = new List<(float, string)>();
    /// <summary>
    /// Counts only frames played through Play. Seconds sent through Do, such as "3", do not move
    /// it.
    /// </summary>
    private float clock;

    private void Start(Action beforeStart = null)
    {
        Scene.Build();
        // Runs after Build but before the first frame, so changes made here are in place before
        // anything starts.
        beforeStart?.Invoke();
        heard.Clear();
        clock = 0;
        Console.SetOut(log);
        GameObject.Frame(0);
    }

    private string[] Do(params string[] lines)
    {
        log.GetStringBuilder().Clear();
        foreach (var line in lines) Scene.Input(line);
        return log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    private void Play(float seconds)
    {
        // Uses the same rounding as Scene.Input, so Play(9) runs 450 frames.
        for (int frames = (int) Math.Round(seconds / Scene.FrameLength); frames > 0; frames--)
        {
            // Advanced before the frame runs, so lines from the first frame are stamped 0.02.
            clock += Scene.FrameLength;
            heard.AddRange(Do("0.02").Select(line => (clock, line)));
        }
    }

    /// <summary>
    /// The times of every heard line with this exact text must match the expected list in order and
    /// count, each within 0.07 s.
    /// </summary>
    private void At(string line, params double[] times) =>
        Assert.Equal(times, heard.Where(h => h.line == line).Select(h => (double) h.time), (a, b) => Math.Abs(a - b) < 0.07);

    private GameObject Rocket()
    {
        // Moves from the first card (Fuse) to Rocket and loads it. Find works only because the
        // level is now active.
        Do("LevelSelect SwitchRight", "LevelSelect LoadLevel");
        return GameObject.Find("Rocket");
    }

    [Fact]
    public void SoundPlayerPlaysLoadedClipOnce()
    {
        Start();
        Assert.Equal(new[] { "Audio plays boom" }, Do("Audio PlaySound boom"));
        // A clip name the player does not hold throws instead of being ignored.
        Assert.Throws<KeyNotFoundException>(() => AudioPlayerScript.Instance.PlaySound("bang"));
    }

    [Fact]
    public void LoopSoundIgnoresRequestsUntilStopped()
    {
        Start();
        // The second request is dropped while a loop is playing.
        Assert.Equal(new[] { "Audio plays fuse (loop)" }, Do("Audio PlayLoopSound fuse", "Audio PlayLoopSound whistle"));
        Assert.Equal(new[] { "Audio stops fuse (loop)" }, Do("Audio StopLoopSound"));
        Assert.Null(AudioPlayerScript.Instance.loopSoundSource.clip);
        Assert.Equal(new[] { "Audio plays whistle (loop)" }, Do("Audio PlayLoopSound whistle"));
    }

    [Fact]
    public void MuteSwitchesEverySource()
    {
        Start();
        Assert.Equal(new[] { "Audio plays boom (muted)", "Audio plays fuse (loop) (muted)" },
            Do("Audio MuteSounds true", "Audio PlaySound boom", "Audio PlayLoopSound fuse"));
        Do("Audio MuteSounds false");
        Assert.DoesNotContain(AudioPlayerScript.Instance.sources, source => source.mute);
    }

    [Fact]
    public void CarouselWrapsAroundShowingOneCard()
    {
        Start();
        Assert.Equal(new[] { "shows RocketCard", "hides FuseCard" }, Do("LevelSelect SwitchLeft"));
        Assert.Equal(new[] { "hides RocketCard", "shows FuseCard" }, Do("LevelSelect SwitchRight"));
    }

    [Fact]
    public void MenusSwitchContainersAndState()
    {
        Start();
        Assert.Equal(new[] { "hides LevelSelectContainer", "shows GameContainer" }, Do("LevelSelect CloseLevelSelect"));
        Assert.Equal(MenuState.Game, Menu.Instance.state);
        Assert.Equal(new[] { "shows LevelSelectContainer", "hides GameContainer" }, Do("LevelSelect ShowLevelSelect"));
        Assert.Equal(MenuState.LevelSelect, Menu.Instance.state);
    }

    [Fact]
    public void LoadLevelShowsTheChosenLevelOnly()
    {
        Start();
        Assert.Equal(new[] { "hides LevelSelectContainer", "shows GameContainer", "shows Fuse" }, Do("LevelSelect LoadLevel"));
        Assert.Equal(new[] { "hides FuseCard", "shows RocketCard", "hides Fuse", "shows Rocket" },
            Do("LevelSelect SwitchRight", "LevelSelect LoadLevel"));
    }

    [Fact]
    public void FuseExplodesLinesInTurnAndResetsWhenBurntDown()
    {
        Start();
        // The first three lines come from LoadLevel, as in LoadLevelShowsTheChosenLevelOnly.
        Assert.Equal(new[] { "shows Sparks", "Audio plays fuse (loop)" }, Do("LevelSelect LoadLevel", "0.02", "Fuse Play").Skip(3));
        var fuse = GameObject.Find("Fuse");
        Assert.True(fuse.GetComponent<TweenPosition>().enabled);
        Play(3.5f);
        Assert.Equal(0.5, fuse.GetComponent<UI2DSprite>().fillAmount, 0.01);
        // Playing again while the fuse burns prints nothing.
        Assert.Empty(Do("Fuse Play"));
        Play(3.6f);
        // Times count from the first Play, after the 0.02 s frame sent through Do.
        At("shows Boom1", 1.1);
        At("shows Boom2", 2.575);
        At("shows Boom3", 4.05);
        At("shows Boom4", 5.525);
        foreach (var line in new[] { "hides Sparks", "Audio stops fuse (loop)", "hides Boom1", "hides Boom4" }) At(line, 7);
        Assert.Equal(1, fuse.GetComponent<UI2DSprite>().fillAmount);
    }

    [Fact]
    public void FuseStoppedEarlyResetsEverything()
    {
        Start();
        // "3" goes through Do, so nothing is added to heard.
        Do("LevelSelect LoadLevel", "0.02", "Fuse Play", "3");
        Assert.Equal(new[] { "hides Sparks", "Audio stops fuse (loop)", "hides Boom1", "hides Boom2" }, Do("Fuse Stop"));
        Assert.Equal(1, GameObject.Find("Fuse").GetComponent<UI2DSprite>().fillAmount);
    }

    [Fact]
    public void BurntFusePlaysEachExplosionOnce()
    {
        Start();
        Assert.Equal(4, Do("LevelSelect LoadLevel", "0.02", "Fuse Play", "8").Count(line => line == "Audio plays boom"));
    }

    [Fact]
    public void ByTimePlaysEveryDelayUntilDurationAndAgainAfterReset()
    {
        Start();
        var rocket = Rocket();
        rocket.GetComponent<LevelResetter>().resetTime = 0;
        var whistle = rocket.GetComponent<PlaySound>();
        whistle.playOneTime = false;
        whistle.duration = 7;
        // The whistle plays at 3 and 6 but not at 9, which is past the 7 s duration. Reset
        // restarts the timing, so the next whistle comes at 12.
        Play(9);
        Do("Rocket Reset");
        Play(3.1f);
        At("Audio plays whistle", 3, 6, 12);
    }

    [Fact]
    public void CountSoundsPlayWhenTheCountFallsOrRises()
    {
        Start();
        Rocket().GetComponent<PlaySound>().soundPlayTime = SoundPlayTime.Death;
        Play(2);
        At("Audio plays whistle", 0.02);
        At("Audio plays boom", 1.52);
    }

    [Fact]
    public void WithoutAudioPlayerSoundsOnlyLogAnError()
    {
        Start(() =>
        {
            GameObject.Find("Audio").SetActive(false);
            // Cleared before the first frame, so no PlaySound can find a player. The two errors
            // both appear in that first frame.
            AudioPlayerScript.Instance = null;
        });
        Rocket();
        Play(4);
        At("error: Audio controller not instantiated!", 0.02, 0.02);
        Assert.DoesNotContain(heard, h => h.line.StartsWith("Audio"));
    }

    [Fact]
    public void ResetterResetsLevelAfterItsParticles()
    {
        Start();
        var particles = Rocket().GetComponent<ParticleSystem>();
        Play(6.1f);
        At("Rocket stops emitting", 3);
        At("hides Rocket", 6);
        // The level is hidden while particles are still alive.
        Assert.True(particles.particleCount > 0);

        // Rebuilds the scene, so the second case starts fresh.
        Start();
        Rocket().GetComponent<LevelResetter>().resetTime = 0;
        Play(5);
        // 4.5 equals the 3 s duration plus the 1.5 s lifetime set in Scene.Rocket.
        At("hides Rocket", 4.5);
    }
}
