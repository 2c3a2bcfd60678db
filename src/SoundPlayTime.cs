/// <summary>
/// The moment a PlaySound component waits for before playing its clips.
/// </summary>
public enum SoundPlayTime { ByTime, OptimalRendering, Death }
