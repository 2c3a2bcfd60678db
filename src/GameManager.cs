using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameObject[] levels;
    private int currentLevel;

    void Awake()
    {
        Instance = this;
    }

    public void LoadLevel(int index)
    {
        levels[currentLevel].SetActive(false);
        currentLevel = index;
        levels[currentLevel].SetActive(true);
    }

    /// <summary>
    /// Hides and shows the current level, so that what it plays on enable starts over.
    /// </summary>
    public void ResetLevel()
    {
        levels[currentLevel].SetActive(false);
        levels[currentLevel].SetActive(true);
    }
}
