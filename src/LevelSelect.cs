/*
 * Shows one level object at a time from a wrapping carousel. It switches between the level-select
 * and game screens by toggling containers and setting Menu's state. LoadLevel passes the chosen
 * index to GameManager.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {
	
	public static LevelSelect Instance;
	
	public GameObject mainMenuContainer;
	public GameObject levelSelectContainer;
	public GameObject gameContainer;
	
	public GameObject[] levels;
	
	public int levelIndex;
	public int maxLevelIndex; 
	public int prevLevelIndex;
	
	void Awake () {
		Instance = this;
		// levels needs at least one entry, because Start and the switch methods index it directly.
		maxLevelIndex = levels.Length - 1;
	}
	
	// Use this for initialization
	void Start () {
		
		ShowLevelSelect ();
		levels[levelIndex].SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SwitchLeft () {
		prevLevelIndex = levelIndex;
		// The index wraps, so moving left from 0 goes to the last level and moving right from the
		// last goes to 0.
		if (levelIndex == 0) {
			levelIndex = maxLevelIndex;
		} else {
			levelIndex --;
		}
		// The new level is activated before the previous one is hidden.
		levels[levelIndex].SetActive (true);
		levels[prevLevelIndex].SetActive (false);
	}
	
	public void SwitchRight () {
		prevLevelIndex = levelIndex;
		levels[levelIndex].SetActive (false);
		if (levelIndex == maxLevelIndex) {
			levelIndex = 0;
		} else {
			levelIndex ++;
		}
		levels[levelIndex].SetActive (true);
		levels[prevLevelIndex].SetActive (false);
	}
	
	public void ShowLevelSelect () {
		Menu.Instance.state = MenuState.LevelSelect;
		levelSelectContainer.SetActive (true);
		gameContainer.SetActive (false);
	}
	
	public void CloseLevelSelect () {
		Menu.Instance.state = MenuState.Game;
		levelSelectContainer.SetActive (false);
		gameContainer.SetActive (true);
	}
	
	public void LoadLevel () {
		// The screens are switched to the game view before GameManager loads the selected index.
		CloseLevelSelect ();
		GameManager.Instance.LoadLevel (levelIndex);
	}
}
