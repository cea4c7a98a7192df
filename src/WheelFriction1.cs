/*
 * Rewrites the forward and sideways friction curves of four wheel colliders every frame. Start
 * copies each wheel's current curves into fields. Update fills the slip, value and stiffness
 * settings from the serialized fields. UpdateFriction then overwrites the extremum and asymptote
 * values with amounts that shrink as the body's sideways speed grows. Last, Update writes all
 * eight curves back to the wheels. The rigidbody's velocity is the only runtime input. Everything
 * else comes from the serialized fields and from the constants inside UpdateFriction.
 */
using UnityEngine;

public class WheelFriction1 : MonoBehaviour {
	
	[SerializeField]
	private WheelCollider frontLeftWheel;
	
	[SerializeField]
	private WheelCollider frontRightWheel;
	
	[SerializeField]
	private WheelCollider backLeftWheel;
	
	[SerializeField]
	private WheelCollider backRightWheel;
	
	/// <summary>
	/// WheelFrictionCurve is a struct, so these fields hold copies. Changes reach a wheel only when
	/// Update assigns them back at its end.
	/// </summary>
	private WheelFrictionCurve frontLeftWheelForwardFrictionCurve;
	private WheelFrictionCurve frontRightWheelForwardFrictionCurve;
	private WheelFrictionCurve backLeftWheelForwardFrictionCurve;
	private WheelFrictionCurve backRightWheelForwardFrictionCurve;
	private WheelFrictionCurve frontLeftWheelSidewaysFrictionCurve;
	private WheelFrictionCurve frontRightWheelSidewaysFrictionCurve;
	private WheelFrictionCurve backLeftWheelSidewaysFrictionCurve;
	private WheelFrictionCurve backRightWheelSidewaysFrictionCurve;
	
	/// <summary>
	/// Read every frame for the body's velocity, so this object must carry a Rigidbody.
	/// </summary>
	private Rigidbody rigidbody;
	
	[SerializeField]
	private float forwardExtremumSlip = 10.0f;
	[SerializeField]
    private float forwardExtremumValue = 100.0f;
	[SerializeField]
    private float forwardAsymptoteSlip = 100.0f;
	[SerializeField]
    private float forwardAsymptoteValue = 1.0f;
	/// <summary>
	/// Scales the whole forward curve. At 1 the curve values are used as set.
	/// </summary>
	[SerializeField]
    private float forwardStiffness = 1.0f;
	/// <summary>
	/// The sideways curve peaks earlier, at slip 6, and reaches its tail at 30, compared with 10
	/// and 100 forward.
	/// </summary>
	[SerializeField]
    private float sidewaysExtremumSlip = 6.0f;
	[SerializeField]
    private float sidewaysExtremumValue = 100.0f;
	[SerializeField]
    private float sidewaysAsymptoteSlip = 30.0f;
	[SerializeField]
    private float sidewaysAsymptoteValue = 1.0f;
	/// <summary>
	/// The default of 2 doubles sideways curve forces relative to the forward default of 1.
	/// </summary>
	[SerializeField]
    private float sidewaysStiffness = 2.0f;
	
	
	
	void Start(){
			// Each copy starts from its wheel's forward or sideways curve.
			frontLeftWheelForwardFrictionCurve = frontLeftWheel.forwardFriction;
			frontRightWheelForwardFrictionCurve = frontRightWheel.forwardFriction;
			backLeftWheelForwardFrictionCurve = backLeftWheel.forwardFriction;
			backRightWheelForwardFrictionCurve = backRightWheel.forwardFriction;
			frontLeftWheelSidewaysFrictionCurve = frontLeftWheel.sidewaysFriction;
			frontRightWheelSidewaysFrictionCurve = frontRightWheel.sidewaysFriction;
			backLeftWheelSidewaysFrictionCurve = backLeftWheel.sidewaysFriction;
			backRightWheelSidewaysFrictionCurve = backRightWheel.sidewaysFriction;
			
			// Fetched after the curve copies. Update needs it for the velocity that drives
			// UpdateFriction.
			rigidbody = GetComponent<Rigidbody>();
	}
	
	/// <summary>
	/// Runs every frame. UpdateFriction then replaces extremumValue and asymptoteValue of both
	/// curves.
	/// </summary>
	void Update(){
		
			//forward friction
			
			frontLeftWheelForwardFrictionCurve.extremumSlip = forwardExtremumSlip;
			// The front-left value written here is replaced later in the same frame by
			// UpdateFriction, as are all the extremumValue and asymptoteValue lines.
			frontLeftWheelForwardFrictionCurve.extremumValue = forwardExtremumValue;
			frontLeftWheelForwardFrictionCurve.asymptoteSlip = forwardAsymptoteSlip;
			frontLeftWheelForwardFrictionCurve.asymptoteValue = forwardAsymptoteValue;
			frontLeftWheelForwardFrictionCurve.stiffness = forwardStiffness;
			
			// The other three forward curves get the same five settings as front-left, so all
			// wheels share one forward shape.
			frontRightWheelForwardFrictionCurve.extremumSlip = forwardExtremumSlip;
			frontRightWheelForwardFrictionCurve.extremumValue = forwardExtremumValue;
			frontRightWheelForwardFrictionCurve.asymptoteSlip = forwardAsymptoteSlip;
			frontRightWheelForwardFrictionCurve.asymptoteValue = forwardAsymptoteValue;
			frontRightWheelForwardFrictionCurve.stiffness = forwardStiffness;
			
			backLeftWheelForwardFrictionCurve.extremumSlip = forwardExtremumSlip;
			backLeftWheelForwardFrictionCurve.extremumValue = forwardExtremumValue;
			backLeftWheelForwardFrictionCurve.asymptoteSlip = forwardAsymptoteSlip;
			backLeftWheelForwardFrictionCurve.asymptoteValue = forwardAsymptoteValue;
			backLeftWheelForwardFrictionCurve.stiffness = forwardStiffness;
			
			backRightWheelForwardFrictionCurve.extremumSlip = forwardExtremumSlip;
			backRightWheelForwardFrictionCurve.extremumValue = forwardExtremumValue;
			backRightWheelForwardFrictionCurve.asymptoteSlip = forwardAsymptoteSlip;
			backRightWheelForwardFrictionCurve.asymptoteValue = forwardAsymptoteValue;
			backRightWheelForwardFrictionCurve.stiffness = forwardStiffness;
			
			
			//Side friction
			
			frontLeftWheelSidewaysFrictionCurve.extremumSlip = sidewaysExtremumSlip;
			// The sideways extremum and asymptote values here are also replaced by UpdateFriction
			// before the write-back.
			frontLeftWheelSidewaysFrictionCurve.extremumValue = sidewaysExtremumValue;
			frontLeftWheelSidewaysFrictionCurve.asymptoteSlip = sidewaysAsymptoteSlip;
			frontLeftWheelSidewaysFrictionCurve.asymptoteValue = sidewaysAsymptoteValue;
			frontLeftWheelSidewaysFrictionCurve.stiffness = sidewaysStiffness;
			
			// All four sideways curves share one shape here. UpdateFriction then gives the rear
			// pair a higher floor than the front.
			frontRightWheelSidewaysFrictionCurve.extremumSlip = sidewaysExtremumSlip;
			frontRightWheelSidewaysFrictionCurve.extremumValue = sidewaysExtremumValue;
			frontRightWheelSidewaysFrictionCurve.asymptoteSlip = sidewaysAsymptoteSlip;
			frontRightWheelSidewaysFrictionCurve.asymptoteValue = sidewaysAsymptoteValue;
			frontRightWheelSidewaysFrictionCurve.stiffness = sidewaysStiffness;
			
			backLeftWheelSidewaysFrictionCurve.extremumSlip = sidewaysExtremumSlip;
			backLeftWheelSidewaysFrictionCurve.extremumValue = sidewaysExtremumValue;
			backLeftWheelSidewaysFrictionCurve.asymptoteSlip = sidewaysAsymptoteSlip;
			backLeftWheelSidewaysFrictionCurve.asymptoteValue = sidewaysAsymptoteValue;
			backLeftWheelSidewaysFrictionCurve.stiffness = sidewaysStiffness;
			
			backRightWheelSidewaysFrictionCurve.extremumSlip = sidewaysExtremumSlip;
			backRightWheelSidewaysFrictionCurve.extremumValue = sidewaysExtremumValue;
			backRightWheelSidewaysFrictionCurve.asymptoteSlip = sidewaysAsymptoteSlip;
			backRightWheelSidewaysFrictionCurve.asymptoteValue = sidewaysAsymptoteValue;
			backRightWheelSidewaysFrictionCurve.stiffness = sidewaysStiffness;
			
			//relative
			
			Vector3 relativeVelocity = transform.InverseTransformDirection( rigidbody.velocity );
			
			// relativeVelocity is the body's velocity in its own axes, so x is sideways speed.
			// This call must stay between the settings above and the write-back below: any earlier
			// and its values would be overwritten, any later and they would never reach the
			// wheels.
			UpdateFriction( relativeVelocity );
			
			// These assignments apply the edited copies. Without them the wheels keep the curves
			// they had.
			frontLeftWheel.forwardFriction = frontLeftWheelForwardFrictionCurve;
			frontRightWheel.forwardFriction = frontRightWheelForwardFrictionCurve;
			backLeftWheel.forwardFriction = backLeftWheelForwardFrictionCurve;
			backRightWheel.forwardFriction = backRightWheelForwardFrictionCurve;
			frontLeftWheel.sidewaysFriction = frontLeftWheelSidewaysFrictionCurve;
			frontRightWheel.sidewaysFriction = frontRightWheelSidewaysFrictionCurve;
			backLeftWheel.sidewaysFriction = backLeftWheelSidewaysFrictionCurve;
			backRightWheel.sidewaysFriction = backRightWheelSidewaysFrictionCurve;
	}
	
	/// <summary>
	/// Uses only the x part of relativeVelocity, so forward and vertical speed do not change the
	/// result.
	/// </summary>
	void UpdateFriction( Vector3 relativeVelocity ){
		
		
		//sideways friction
		
		float sqrSideVelocity = relativeVelocity.x * relativeVelocity.x;
		
		// At zero sideways speed, sideways grip peaks at 100 with a tail of 70. Sideways speed
		// squared is taken off the peak, and half of it off the tail.
		int sidewaysFrictionExtremumValue = 100;
		int sidewaysFrictionAsymptoteValue = 70;
		
		// At 6 units/s sideways, extremum is 100 − 36 = 64 and asymptote is 70 − 18 = 52. The
		// front floor is 0, so extremum reaches 0 at 10 units/s and asymptote at about 11.8.
		frontLeftWheelSidewaysFrictionCurve.extremumValue =  Mathf.Clamp( sidewaysFrictionExtremumValue - sqrSideVelocity, 0, sidewaysFrictionExtremumValue );
		frontLeftWheelSidewaysFrictionCurve.asymptoteValue =  Mathf.Clamp( sidewaysFrictionAsymptoteValue - ( sqrSideVelocity / 2.0f) , 0, sidewaysFrictionAsymptoteValue );

		frontRightWheelSidewaysFrictionCurve.extremumValue =  Mathf.Clamp( sidewaysFrictionExtremumValue - sqrSideVelocity, 0, sidewaysFrictionExtremumValue );
		frontRightWheelSidewaysFrictionCurve.asymptoteValue =  Mathf.Clamp( sidewaysFrictionAsymptoteValue - ( sqrSideVelocity / 2.0f) , 0, sidewaysFrictionAsymptoteValue );

		// The rear wheels keep a floor of 10. At 12 units/s sideways, 100 − 144 and 70 − 72 both
		// clamp to 10.
		backLeftWheelSidewaysFrictionCurve.extremumValue =  Mathf.Clamp( sidewaysFrictionExtremumValue - sqrSideVelocity, 10, sidewaysFrictionExtremumValue );
		backLeftWheelSidewaysFrictionCurve.asymptoteValue =  Mathf.Clamp( sidewaysFrictionAsymptoteValue - ( sqrSideVelocity / 2.0f) , 10, sidewaysFrictionAsymptoteValue );

		backRightWheelSidewaysFrictionCurve.extremumValue =  Mathf.Clamp( sidewaysFrictionExtremumValue - sqrSideVelocity, 10, sidewaysFrictionExtremumValue );
		backRightWheelSidewaysFrictionCurve.asymptoteValue =  Mathf.Clamp( sidewaysFrictionAsymptoteValue - ( sqrSideVelocity / 2.0f) , 10, sidewaysFrictionAsymptoteValue );
		
		
		//forward friction
		
		float forwardFrictionExtremumValue = 100;
		// The forward curves also shrink with sideways speed, not forward speed. All four wheels
		// have a floor of 10.
		float forwardFrictionAsymptoteValue = 50;
		
		// At 5 units/s: extremum 100 - 25 = 75, asymptote 50 - 12.5 = 37.5. Extremum hits the
		// floor of 10 at about 9.5 units/s, asymptote at about 8.9.
		frontLeftWheelForwardFrictionCurve.extremumValue =  Mathf.Clamp( forwardFrictionExtremumValue - sqrSideVelocity, 10, forwardFrictionExtremumValue );
		frontLeftWheelForwardFrictionCurve.asymptoteValue =  Mathf.Clamp( forwardFrictionAsymptoteValue - ( sqrSideVelocity / 2.0f) , 10, forwardFrictionAsymptoteValue );

		frontRightWheelForwardFrictionCurve.extremumValue =  Mathf.Clamp( forwardFrictionExtremumValue - sqrSideVelocity, 10, forwardFrictionExtremumValue );
		frontRightWheelForwardFrictionCurve.asymptoteValue =  Mathf.Clamp( forwardFrictionAsymptoteValue - ( sqrSideVelocity / 2.0f) , 10, forwardFrictionAsymptoteValue );

		backLeftWheelForwardFrictionCurve.extremumValue =  Mathf.Clamp( forwardFrictionExtremumValue - sqrSideVelocity, 10, forwardFrictionExtremumValue );
		backLeftWheelForwardFrictionCurve.asymptoteValue =  Mathf.Clamp( forwardFrictionAsymptoteValue - ( sqrSideVelocity / 2.0f) , 10, forwardFrictionAsymptoteValue );

		backRightWheelForwardFrictionCurve.extremumValue =  Mathf.Clamp( forwardFrictionExtremumValue - sqrSideVelocity, 10, forwardFrictionExtremumValue );
		backRightWheelForwardFrictionCurve.asymptoteValue =  Mathf.Clamp( forwardFrictionAsymptoteValue - ( sqrSideVelocity / 2.0f) , 10, forwardFrictionAsymptoteValue );
	}
}
