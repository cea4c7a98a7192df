/*
 * Holds the player's money, which Start sets to 100, and writes every change into moneyTeks.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerMoney : MonoBehaviour {
    public int money;
	public Text moneyTeks;
	// Use this for initialization
	void Start () {
        money = 100;
        moneyTeks.text = money.ToString();

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //Player Hit Coin

    public void addMoney(int moneyToAdd)
    {
        money += moneyToAdd;
        moneyTeks.text = money.ToString();
    }

    public void subtracMoney(int moneyToSubtrac)
    {
        // A cost larger than the balance only logs and leaves money unchanged. An exact match
        // brings the balance to 0.
        if (money - moneyToSubtrac < 0)
        {
            Debug.Log("Don't have Money");
        }
        else
        {
            money -= moneyToSubtrac;
            moneyTeks.text = money.ToString();
        }
    }
}
