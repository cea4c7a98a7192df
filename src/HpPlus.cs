using UnityEngine;
using System.Collections;

public class HpPlus : MonoBehaviour {
	
	public GameObject hpTeks;
	public float spawnTime = 2f;
	
	public int hpToAdd = 10;
	/// <summary>
	/// An enabled Renderer marks the pickup as available. After use it stays hidden and inert for
	/// spawnTime seconds. Needs a Renderer and an AudioSource here.
	/// </summary>
	void OnTriggerEnter(Collider other){
		//jika renderer dalam keadaan Nyala
		if(GetComponent<Renderer>().enabled){
			
			// Searches the entering collider's object and its children.
			PlayerHealthBar playerHealth = other.GetComponentInChildren<PlayerHealthBar>();                               
			
			if(playerHealth){
				//Pas player dapet mati obj dlu
				GetComponent<Renderer>().enabled = false;
				//Jalankan sound
				GetComponent<AudioSource>().Play();
				//pas player dapet obj tmbh 10 hp
				playerHealth.AddHp(hpToAdd);
				
				StartCoroutine(ShowMessageHp());
				
				
				//Delay munculin objek
				StartCoroutine(Delay());
			}
		}
	}
	
	
	IEnumerator ShowMessageHp(){
		hpTeks.SetActive(true);
		yield return new WaitForSeconds(2);
		hpTeks.SetActive(false);
	}
	
	//Delay
	IEnumerator Delay(){		
		yield return new WaitForSeconds(spawnTime);
		GetComponent<Renderer>().enabled = true;
	}
}
