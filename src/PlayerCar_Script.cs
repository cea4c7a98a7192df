/*
 * Drives a four-wheel car from raw keyboard axes. FixedUpdate writes steering to the first two
 * wheel colliders and motor torque to all four. Update copies each collider's world pose onto the
 * matching tire mesh.
 */
using UnityEngine;

public class PlayerCar_Script : UnitySampleAssets.Vehicles.Car.CarController
{
    //Steering code
    private float steer;
    private float accelarate;

    public GameObject COM;

    private Rigidbody rb;

    public float maxTorque = 500f;
    public WheelCollider[] wheelColliders = new WheelCollider[4];
    public Transform[] tireMeshes = new Transform[4];

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Moves the rigidbody's center of mass to the COM object, converted into this car's local
        // space as centerOfMass expects.
        rb.centerOfMass = transform.InverseTransformPoint(COM.transform.position);
    }

    void Update()
    {
        UpdateMeshesPosition();
    }

    void FixedUpdate() //fixedUpdate is better for physics
    {
        //handling input
        float moveHorizontal = Input.GetAxisRaw("Horizontal"); //A,D Key
        float moveVertical = Input.GetAxisRaw("Vertical");   //W,S Key

        // From keys the raw axis is -1, 0 or 1, so the steer angle is -28, 0 or 28 degrees.
        float steer = moveHorizontal * 28;


        wheelColliders[0].steerAngle = steer; //front-Left tire
        wheelColliders[1].steerAngle = steer; //front-Right tire


        // Full forward input gives each wheel maxTorque (500 by default), and reverse input gives
        // -500.
        for (int i = 0; i < 4; i++)
        {
            wheelColliders[i].motorTorque = moveVertical * maxTorque;
        }


    }

    void UpdateMeshesPosition()
    {
        for (int i = 0; i < 4; i++)
        {
            Quaternion quat;
            Vector3 pos;
            // Index i pairs a collider with its tire mesh, so both arrays need four entries in the
            // same wheel order.
            wheelColliders[i].GetWorldPose(out pos, out quat);

            tireMeshes[i].position = pos;
            tireMeshes[i].rotation = quat;
        }
    }
}
