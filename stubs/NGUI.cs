// Stand-in for NGUI, which is not to be had here: only the members that src/ calls. Nothing is
// drawn or moved.
using UnityEngine;

public class UI2DSprite : MonoBehaviour
{
    public float fillAmount = 1;
}

public class TweenPosition : MonoBehaviour
{
    public float duration = 1;
    public float progress;

    public void PlayForward() => enabled = true;

    public void ResetToBeginning() => progress = 0;

    private void Update() => progress = Mathf.Clamp(progress + Time.deltaTime / duration, 0, 1);
}
