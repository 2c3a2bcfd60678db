// The engine's part, which Unity does from a scene that is not written here: Build makes the
// objects that the scene would hold, and Main starts them and plays the clicks and seconds read.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds the whole scene in code and plays it from console input. Build fills the scene: an audio
/// player with two sources, a menu, a game manager whose levels are the hidden Fuse and Rocket
/// objects, and a level select with one hidden card per level. Main builds once, runs a zero-length
/// frame and then passes each line of standard input to Input until the input ends. Input either
/// advances fixed 0.02 s frames or sends a message to an object it can find by name.
/// </summary>
public static class Scene
{
    /// <summary>
    /// A number of seconds becomes Math.Round(seconds / 0.02) frames, so 3.5 plays 175 frames and
    /// 0.005 plays none.
    /// </summary>
    public const float FrameLength = 0.02f;

    public static void Main()
    {
        Build();
        // A frame with no elapsed time, so that the new objects start before any input is read.
        GameObject.Frame(0);
        for (string line; (line = Console.ReadLine()) != null;) Input(line);
    }

    // OBJECT METHOD [VALUE] clicks an active object; a number plays that many seconds.
    public static void Input(string line)
    {
        // Runs of spaces give no empty words, and a blank line gives zero words, which ends in the
        // error branch.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture makes "0.02" parse the same way under any locale. A single word that
        // is not a number fails both branches and is logged as an error.
        if (words.Length == 1 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
        {
            // For example, "3" plays 150 frames of 0.02 s each.
            for (int frames = (int) Math.Round(seconds / FrameLength); frames > 0; frames--) GameObject.Frame(FrameLength);
        }
        else if (words.Length is 2 or 3 && GameObject.Find(words[0]) is GameObject target)
        {
            // The third word is sent as a bool when it parses as one (for example, MuteSounds
            // true) and as a string otherwise. With two words the argument is null.
            target.SendMessage(words[1], words.Length == 2 ? null : bool.TryParse(words[2], out var flag) ? flag : words[2]);
        }
        else
        {
            Debug.LogError("neither a click on an active object nor seconds: " + line);
        }
    }

    /// <summary>Replaces the scene built before.</summary>
    public static void Build()
    {
        // Clears what an earlier Build made, since the tests rebuild for every test.
        GameObject.Unload();
        var audio = new GameObject("Audio");
        var player = audio.AddComponent<AudioPlayerScript>();
        player.oneShotSoundsSource = audio.AddComponent<AudioSource>();
        player.loopSoundSource = audio.AddComponent<AudioSource>();
        // Lists both sources so that one call can mute or unmute every source.
        player.sources = new[] { player.oneShotSoundsSource, player.loopSoundSource };
        new GameObject("Menu").AddComponent<Menu>();
        new GameObject("Game").AddComponent<GameManager>().levels = new[] { Fuse(), Rocket() };
        var select = new GameObject("LevelSelect").AddComponent<LevelSelect>();
        select.levelSelectContainer = new GameObject("LevelSelectContainer");
        select.gameContainer = new GameObject("GameContainer");
        select.levels = new[] { Hidden("FuseCard"), Hidden("RocketCard") };
    }

    private static GameObject Fuse()
    {
        var fuse = Hidden("Fuse");
        fuse.AddComponent<UI2DSprite>();
        // Disabled, so the tween does not advance until PlayForward enables it.
        fuse.AddComponent<TweenPosition>().enabled = false;
        var lent = fuse.AddComponent<PetardLent>();
        lent.fuseSound = new AudioClip { name = "fuse" };
        lent.sparksObject = Hidden("Sparks");
        lent.lines = new PetardLine[4];
        // Four lines, each with its own hidden explosion, Boom1 to Boom4, playing "boom" from the
        // start.
        for (int i = 0; i < lent.lines.Length; i++)
        {
            var explosion = Hidden("Boom" + (i + 1));
            explosion.AddComponent<ParticleSystem>();
            Sound(explosion, SoundPlayTime.ByTime, "boom").playFromStart = true;
            lent.lines[i] = new GameObject("Line" + (i + 1)).AddComponent<PetardLine>();
            lent.lines[i].explosion = explosion;
        }
        return fuse;
    }

    private static GameObject Rocket()
    {
        var rocket = Hidden("Rocket");
        var particles = rocket.AddComponent<ParticleSystem>();
        particles.duration = 3;
        particles.startLifetime = 1.5f;
        rocket.AddComponent<LevelResetter>().resetTime = 2;
        Sound(rocket, SoundPlayTime.ByTime, "whistle");
        // The whistle is added first, so the tests get it from GetComponent<PlaySound>.
        Sound(rocket, SoundPlayTime.OptimalRendering, "boom");
        return rocket;
    }

    /// <summary>
    /// Deactivated right after creation, so it cannot be found or clicked until something shows it.
    /// </summary>
    private static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    private static PlaySound Sound(GameObject owner, SoundPlayTime when, string clip)
    {
        var sound = owner.AddComponent<PlaySound>();
        sound.soundPlayTime = when;
        sound.sounds = new[] { new AudioClip { name = clip } };
        return sound;
    }
}
