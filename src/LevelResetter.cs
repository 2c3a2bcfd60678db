/*
 * Watches this object's particle system and asks GameManager to reset the level when the effect is
 * over, either after a computed time or as soon as playback ends by itself.
 */
using UnityEngine;

public class LevelResetter : MonoBehaviour
{
    public float resetTime = 0;

    private float endTime;
    private float timer;
    private bool startPlay;

    // Use this for initialization
    void Start()
    {
        if (resetTime > 0.0f)
        {
            // For example, resetTime 2, startLifetime 1.5 and duration 3 give endTime = 2*1.5+3 =
            // 6 seconds.
            endTime = resetTime*particleSystem.startLifetime + particleSystem.duration;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (resetTime > 0.0f)
        {
            timer += Time.deltaTime;
            // Emission stops duration seconds before endTime, at 3 s in the example, so live
            // particles can fade before the reset at 6 s.
            if (timer >= endTime - particleSystem.duration)
            {
                if (particleSystem.isPlaying)
                {
                    particleSystem.Stop();
                }
            }
            if (timer >= endTime)
            {
                timer = 0;
                GameManager.Instance.ResetLevel();
            }
        }
        else
        {
            if (particleSystem.isPlaying)
            {
                // startPlay records that playback was seen, so the reset fires once on the
                // playing-to-stopped edge and not on every stopped frame.
                if (!startPlay)
                {
                    startPlay = true;
                }
            }
            else
            {
                if (startPlay)
                {
                    startPlay = false;
                    GameManager.Instance.ResetLevel();
                }
            }
        }
    }
}
