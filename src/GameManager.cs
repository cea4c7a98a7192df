/*
 * Holds the game's state, Gameplay by default, which the setter simply replaces.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public enum GameManagerState {
		Gameplay,
		GameOver
	}

	public GameManagerState state;

	public void SetGameManagerState(GameManagerState newState){
		state = newState;
	}
}
