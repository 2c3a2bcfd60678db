/*
 * Drives a burning fuse. After Play, a countdown drains the fuse sprite's fill from 1 to 0 and
 * triggers each PetardLine's Boom at evenly spaced moments, while a fuse sound loops through
 * AudioPlayerScript. When time runs out, or Stop is called, the sprite fill, tween, timer, line
 * index and every line's Reset return to their start state.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class PetardLent : MonoBehaviour
{
	
    public float timer = 7.0f;
    public PetardLine[] lines;
    public int currentLine;
    public GameObject sparksObject;
    public UI2DSprite fuseSprite;
    private bool isPlay;
    public AudioClip fuseSound;
    private float timeLeft;
    private float boomDeltaTime;

    private TweenPosition moveScript;

    void Start()
    {
        fuseSprite = GetComponent<UI2DSprite>();
        moveScript = GetComponentInChildren<TweenPosition>();
        timeLeft = timer;
        // With timer 7 and 4 lines, boomDeltaTime is 5.9/4 = 1.475, so lines fire as timeLeft
        // falls to 5.9, 4.425, 2.95 and 1.475, and then nothing fires until zero.
        boomDeltaTime = (timer - 1.1f) / lines.Length;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlay)
        {
            UpdateTimer();
        }
    }

    void UpdateTimer()
    {
        timeLeft -= Time.deltaTime;
        // The clamp keeps fill within 0..1 and makes the exact zero check reachable.
        timeLeft = Mathf.Clamp(timeLeft, 0, timer);
        fuseSprite.fillAmount = timeLeft / timer;
        // Stop resets timeLeft to timer, so the check below fires no extra line in the same frame.
        if (timeLeft == 0)
        {
            Stop();
        }

        // Only one line fires per frame, so a long frame that crosses two thresholds fires the
        // second one on the next frame.
        if (timeLeft <= (boomDeltaTime*(lines.Length - currentLine)))
        {
            PlayEffect();
        }
    }

    void PlayEffect()
    {
        lines[currentLine].Boom();
        currentLine++;
    }
	
    public void Play()
    {
        if (!isPlay)
        {
            isPlay = true;

            moveScript.PlayForward();
            sparksObject.SetActive(true);
            // The clip must also be loaded under Sounds, because the player looks it up by name.
            AudioPlayerScript.Instance.PlayLoopSound(fuseSound.name);
        }
    }

    public void Stop()
    {
        if (isPlay)
        {
            isPlay = false;

            sparksObject.SetActive(false);
            moveScript.enabled = false;
            moveScript.ResetToBeginning();
            timeLeft = timer;
            fuseSprite.fillAmount = 1f;
            AudioPlayerScript.Instance.StopLoopSound();
            currentLine = 0;
            foreach (PetardLine line in lines)
            {
                line.Reset();
            }
        }
    }
}
