using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.Vehicles.Car;


/// <summary>
/// Tracks health from collisions and pickups, and runs the death and game-over sequence.
/// </summary>
public class PlayerHealthBar : MonoBehaviour {
	
	GameManager gameManager;

	public CarController player;
	public Text hp;

	float timer;	
	bool playerDead;

	public GameObject explosionPrefab;

	Animator anim;

	public GameObject panelGameOver;

	float restartTimer;
	
	public int Health{
		get {return curHealth;}
		
	}


	public int maxHealth = 100;
	public int curHealth = 100;
	
	public float resetAfterDeathTime = 5f;
	public float restartDelay = 5f;
	

	void Start () {
		curHealth = maxHealth;
		player = GetComponent<CarController>();
		
		gameManager = FindObjectOfType<GameManager>();
		anim = GetComponent<Animator>();
	}
	
	void Update(){
		
		//Health tidak boleh melebihi max Health
		if(curHealth > maxHealth){
			curHealth = maxHealth;		
		}
		// The first frame at zero or below only sets playerDead. The next frame PlayerDead turns
		// the controls off, and from then on LevelReset runs every frame while health stays there.
		if(curHealth <= 0){
			if(playerDead == false){
				PlayerDying();
			}
			else{
				if(player.enabled){
					PlayerDead();
				}
			
				LevelReset();
			}
			
		}
	}
	
	//Update Text Nyawa Player	
    public void UpdateHealthText(float curHp){
		
		//string.Empty to make a text as a string
		hp.text = string.Empty + curHealth; //convert Int to string
    }

	//Player is Dying
	void PlayerDying(){
		playerDead = true;
	}
	
	//Player is Dead
	
	void PlayerDead(){			
		//Play effectDead
		GameObject explosionClone;
		explosionClone = (GameObject)Instantiate(explosionPrefab, transform.position, transform.rotation);
		//Destroy effec After 5 second
		Destroy(explosionClone,5.0f);
		//deactivate player controllers
		player.enabled = false;
	}

	//Player PickUp HpItem
	public void AddHp(int HpToAdd){
		// Health can exceed maxHealth for one frame until Update clamps it.
		curHealth+= HpToAdd;
		//update
		UpdateHealthText(maxHealth);
	}
	
	//Level Reset after player Dying
	void LevelReset (){
		// timer advances only while LevelReset runs. With the default 5 the panel appears 5
		// seconds after that.
		timer +=Time.deltaTime;
		if(timer >= resetAfterDeathTime){
			panelGameOver.SetActive(true);
		}
				
		gameManager.SetGameManagerState(GameManager.GameManagerState.GameOver);
		
		if(Input.GetMouseButton(0)){
		}
	}
	
	/// <summary>
	/// Each tagged hit costs 10, so 100 health lasts 10 hits. Health may go below zero; Update
	/// handles that.
	/// </summary>
	void OnCollisionEnter(Collision c)
	{	
		if(c.gameObject.tag=="EnemyBullets"){
			curHealth-= 10 ;	
			UpdateHealthText(maxHealth);	

		}
		
		if(c.gameObject.tag=="EnemyCars"){
			curHealth-= 10 ;	
			UpdateHealthText(maxHealth);
			
		}
	}

	public void Restar(){
		Application.LoadLevel(Application.loadedLevel);
	}

}
