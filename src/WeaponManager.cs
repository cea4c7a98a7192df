/*
 * On a right-click, launches a missile rigidbody from missileZone with a velocity that arcs under
 * gravity toward target at shootAngle degrees above horizontal. Each shot lowers the shared static
 * ammoMissile.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public Rigidbody projectile;
	public GameObject spawnbullet;
	public GameObject muzzleBullet;
	
    public Rigidbody missileBullet;
    public Transform missileZone;

    public Transform gunTip;
    public Transform target; //Target
    public float shootAngle;
	public float speed = 20.0f;
	
	public static int ammoMissile = 0;
   


    public int missileSpeed = 20;

    void Start()
    {
        
    }

    void Update()
    {
           if(Input.GetMouseButtonDown(1))
           {
               MissileGun();
           }
    }

    public void MissileGun()
    {
        ammoMissile--;
        Rigidbody missileObj = Instantiate(missileBullet, missileZone.transform.position, missileZone.transform.rotation) as Rigidbody;
        missileObj.velocity = BallisticVelocity(target, shootAngle);
    }

    Vector3 BallisticVelocity(Transform target, float angle)
    {
        // Measures the flat distance to the target, then builds an aim direction that rises at
        // angle a.
        Vector3 direction = target.position - gunTip.position;
        float h = direction.y;
        direction.y = 0;
        float distance = direction.magnitude;

        float a = angle * Mathf.Deg2Rad;
        direction.y = distance * Mathf.Tan(a);
        // Adding h / tan(a) turns the height difference into extra flat range, so the level-ground
        // range formula below applies.
        distance += h / Mathf.Tan(a);

        // v = sqrt(d·g / sin 2a). For a level target 20 units away at 45°, v = sqrt(20·9.81/1) ≈
        // 14.
        float velocity = Mathf.Sqrt(distance * Physics.gravity.magnitude / Mathf.Sin(2 * a));
        return velocity * direction.normalized;
    }
}
