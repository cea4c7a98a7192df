/*
 * Tracks a base's hit points. Collisions with EnemyCars or EnemyBullets each take 10 and refresh
 * healthBar. Update caps the value at maxHealth and destroys this object at zero or below.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.Vehicles.Car;

public class PlayerHealthBase : MonoBehaviour {
	


	public Image healthBar;

	public int Health{
		get {return curHp;}
		
	}
	
	public int health = 100,maxHealth = 100,curHp = 100;
	
	void Start () {
		curHp = health;
	}
	
	void Update(){
		
		//Health tidak boleh melebihi max Health
		if(curHp > maxHealth){
			curHp = maxHealth;		
		}
		if(curHp <= 0){
			Object.Destroy(gameObject);
		}
	}


	
	public void Hit(int damage){
		curHp -= damage;
	}
	

	void OnCollisionEnter(Collision c)
	{	
		if(c.gameObject.tag=="EnemyCars"){
			curHp-= 10 ;
			UpdateHealthBar(health);
			
		}
		
		if(c.gameObject.tag=="EnemyBullets"){
			curHp = curHp - 10 ;	
			UpdateHealthBar(health);
			
		}
	}
	
	public void UpdateHealthBar(float currentPlayerHealth){
		// The float cast keeps the division fractional, so 70 of 100 gives a fill of 0.7.
		healthBar.fillAmount = curHp / (float)maxHealth;

	}

}
