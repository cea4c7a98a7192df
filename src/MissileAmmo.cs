/*
 * A pickup that, while its renderer is on, gives a missile reload to any entering collider with a
 * WeaponController in its children. It then plays a sound, shows MissileText for 2 seconds and
 * turns the renderer back on after spawnTime seconds.
 */
using UnityEngine;
using System.Collections;

public class MissileAmmo : MonoBehaviour {

	public GameObject MissileText;
	public float spawnTime = 2f;
	
	void OnTriggerEnter(Collider other){
		//jika renderer dalam keadaan Nyala
		if(GetComponent<Renderer>().enabled){
			
			WeaponController playerMissile = other.GetComponentInChildren<WeaponController>();                               
			
			if(playerMissile){
				//Pas player dapet mati obj dlu
				GetComponent<Renderer>().enabled = false;
				//Jalankan sound
				GetComponent<AudioSource>().Play();
				playerMissile.ReloadMissile();
				
				StartCoroutine(ShowMessageMiss());
				
				

				// The hidden renderer acts as the cooldown. Until Delay turns it back on, the
				// check at the top ignores new triggers.
				StartCoroutine(Delay());
			}
		}
	}
	
	
	IEnumerator ShowMessageMiss(){
		MissileText.SetActive(true);
		yield return new WaitForSeconds(2);
		MissileText.SetActive(false);
	}
	
	//Delay
	IEnumerator Delay(){		
		yield return new WaitForSeconds(spawnTime);
		GetComponent<Renderer>().enabled = true;
	}
}
