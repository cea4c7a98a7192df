/*
 * Homes a projectile toward target each physics step. It sets velocity along its current forward
 * and turns at most torque degrees toward the target.
 */
using UnityEngine;

public class WeaponRayCast : MonoBehaviour
{

    public Transform target;
    public Rigidbody rgb;
    public float velocity = 10F;
    public float torque = 5F;


    void Start()
    {
        rgb = transform.GetComponent<Rigidbody>();
        Fire();
    }

    public void Fire()
    {
    }

    void FixedUpdate()
    {
        if (target == null || rgb == null)
            return;
        // With torque 5 at the default 0.02 s step, turning is capped at 250 degrees per second.
        rgb.velocity = transform.forward * velocity;
        // Calculate lookAt rotation.
        var lookRotation = Quaternion.LookRotation(target.position - transform.position);

        // Rotate a step closer towards the target.
        rgb.MoveRotation(Quaternion.RotateTowards(transform.rotation, lookRotation, torque));
    }
}
