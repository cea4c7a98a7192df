using UnityEngine;
using System.Collections;

public class OrbAmmo : MonoBehaviour {

	public GameObject OrbText;
	public float spawnTime = 2f;
	//jika masuk coolider player


	void OnTriggerEnter(Collider other){
		//jika renderer dalam keadaan Nyala
		if(GetComponent<Renderer>().enabled){
			
			WeaponController playerOrb = other.GetComponentInChildren<WeaponController>();                               
			
			if(playerOrb){
				//Pas player dapet mati obj dlu
				GetComponent<Renderer>().enabled = false;
				//Jalankan sound
				GetComponent<AudioSource>().Play();
				playerOrb.ReloadOrb();
				
				StartCoroutine(ShowMessageOrb());
				

				StartCoroutine(Delay());
			}
		}
	}
	
	
	/// <summary>
	/// The message stays for 2 seconds, whatever spawnTime is.
	/// </summary>
	IEnumerator ShowMessageOrb(){
		OrbText.SetActive(true);
		yield return new WaitForSeconds(2);
		OrbText.SetActive(false);
	}
	
	//Delay
	IEnumerator Delay(){		
		yield return new WaitForSeconds(spawnTime);
		GetComponent<Renderer>().enabled = true;
	}
}
