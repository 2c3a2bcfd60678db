/*
 * Holds the current menu state in a static instance set in Awake.
 */
using UnityEngine;

public enum MenuState { LevelSelect, Game }

public class Menu : MonoBehaviour
{
    public static Menu Instance;

    public MenuState state;

    void Awake()
    {
        Instance = this;
    }
}
