/*
 * Copies startingLives into lifeCounter at Start; each TakeLife subtracts one.
 */
using UnityEngine;

public class LifeManager : MonoBehaviour {

	public int startingLives = 3;
	public int lifeCounter;

	void Start () {
		lifeCounter = startingLives;
	}

	public void TakeLife(){
		lifeCounter--;
	}
}
