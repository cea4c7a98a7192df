/*
 * Spawns a bullet at this object every 2 seconds, parents it under bulletParent and launches it
 * along this object's forward at BulletBalistic.bulletSpeed.
 */
using UnityEngine;
using System.Collections;

public class TurretFireBullet : MonoBehaviour {
    public GameObject bulletObj;
    public Transform bulletParent;
	
	void Start () {
		StartCoroutine(FireBullet());
	}
	
    public IEnumerator FireBullet() 
    {
        // The loop has no exit, so it stops only when this GameObject is deactivated or destroyed.
        while (true) 
        {
            

			GameObject newBullet = Instantiate(bulletObj, transform.position, transform.rotation) as GameObject;
            
            newBullet.transform.parent = bulletParent;
			newBullet.GetComponent<Rigidbody>().velocity = BulletBalistic.bulletSpeed * transform.forward;
			
			yield return new WaitForSeconds(2.0f);
          
        }
    }
	
	
}
