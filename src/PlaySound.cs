/*
 * Plays a set of clips through AudioPlayerScript, timed by this object's particle system according
 * to soundPlayTime. They can play at start, when the particle count falls or rises, or repeatedly
 * after a delay while particles are alive. With playOneTime they play once for the component's
 * lifetime. durationPlayed halts the delayed repeats after duration seconds until Reset clears it.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	public SoundPlayTime soundPlayTime;
	public float delay;
	public float duration;
	public bool playFromStart;
	public AudioClip[] sounds;
	private AudioPlayerScript ac;
	private bool played;
	public bool playOneTime = true;
	private bool soundPlayed;
	private int prevParticleCount;
	private int particleCount;
	private float timer;
	private float durationTimer;
	public bool durationPlayed;
	private bool canPlay = true;
	
	void OnEnable () {
		// On the first enable ac is still null (OnEnable runs before Start), so Start plays the clips;
		// on later enables the played flag keeps one-shot clips from playing again.
		if (playFromStart && ac) { PlaySounds (); }
	}
	
	// Use this for initialization
	void Start () {
		ac = AudioPlayerScript.Instance;
		if (!ac) {
			canPlay = false;
			Debug.LogError ("Audio controller not instantiated!");
		}
		
		if (soundPlayTime == SoundPlayTime.ByTime && delay == 0f) {
			// For ByTime with no delay set, the particle system's duration is used as the delay.
			delay = particleSystem.duration;
		}
		
		if (duration > 0f) {
			durationTimer = duration;
		}
		
		if (playFromStart) { PlaySounds (); }
	}
	
	void Update () {
		if (canPlay) {
			 
			if (soundPlayTime == SoundPlayTime.OptimalRendering) {
				particleCount = particleSystem.particleCount; 
				// Fires on any frame with fewer live particles than the frame before.
				if (particleCount < prevParticleCount) {
					PlaySounds ();
				} 
				prevParticleCount = particleCount; 
			}
		
			if (soundPlayTime == SoundPlayTime.Death) { 
				particleCount = particleSystem.particleCount;
				// This is the opposite test: it fires on any frame where the count grows.
				if (particleCount > prevParticleCount) {
					PlaySounds ();
				} 
				prevParticleCount = particleCount;
			}
		
			if (soundPlayTime == SoundPlayTime.ByTime) {
				if (particleSystem.particleCount > 0) {
					//duration
					if (duration > 0f) {
						durationTimer -= Time.deltaTime;
						// After duration seconds with live particles, durationPlayed becomes true
						// and stops the delayed playback below until Reset.
						if (durationTimer <= 0f) {
							durationPlayed = true;
							durationTimer = duration;
						}
					}
					//delay
					if (!durationPlayed) {
						timer += Time.deltaTime;
						// With delay 2 and no duration, the clips play every 2 seconds while
						// particles live, since timer restarts at 0 after each play, unless
						// playOneTime blocks the repeats.
						if (timer >= delay) {
							PlaySounds ();
							timer = 0f;
						}
					}
				}
			}
		}
	}
	
	void PlaySounds () { 
		if (!played) {
			if (sounds.Length > 0 && ac) {
				foreach (AudioClip sound in sounds) {
					// Each clip is looked up by name, so every clip here must also exist under the
					// Sounds resources folder.
					ac.PlaySound (sound.name);
				} 
			}
			// played is set even when no clip was played, so with playOneTime every later call
			// does nothing.
			if (playOneTime) {
				played = true;
			}
		}
	}
	
	public void Reset () {
		// Reset leaves played untouched, so clips already spent under playOneTime stay silent.
		durationPlayed = false;
		timer = 0f;
		if (duration > 0f) {
			durationTimer = duration;
		}
	}
}
