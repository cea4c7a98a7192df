using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthTeksUi : MonoBehaviour {

	public int maxHp;
	/// <summary>
	/// This is static, so every instance and HurtPlayer share one value.
	/// </summary>
	public static int playerHp;
	Text text;

	private GameManager gameManager;
	public bool isDead;

    private LifeManager lifeSystem;
	// Use this for initialization
	void Start () {
		text = GetComponent <Text>();

		// Shows the previous static value, since the reset to maxHp comes after; Update refreshes
		// the text.
		text.text = "" + playerHp;

		playerHp = maxHp;

		gameManager = FindObjectOfType<GameManager>(); 


        lifeSystem = FindObjectOfType<LifeManager>();
		isDead = false;
	}
	
	// Update is called once per frame
	void Update () {

		//Jika Health Kurang dari 0 atau kurang dari (untuk isDead flase) game over
		if(playerHp <= 0 && !isDead){
			playerHp = 0;

            lifeSystem.TakeLife();
			isDead = true;
		}

		//player Hp can't be more than max Hp
		if(playerHp > maxHp)
		{
			playerHp = maxHp;
		}
		text.text = "" + playerHp;
	}
	//Player Hurt
	public static void HurtPlayer(int damageToGive){
		playerHp -= damageToGive;
	}
	//Player Heal
	public void FullHealth(){
		playerHp = maxHp;
	}
	//Kill Player
	public void KillPlayer(){
		playerHp = 0;
	}
}
