using UnityEngine;

public class boomTrap : MonoBehaviour
{
    public GameObject boomExplo;
	public int damageBoom;
	public float speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only objects tagged EnemyCars set it off. The explosion spawns before the trap removes
	/// itself.
	/// </summary>
	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag == "EnemyCars"){
			
			Instantiate(boomExplo,transform.position,transform.rotation);
			Destroy(gameObject);
		}
	}
}
