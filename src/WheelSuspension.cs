/*
 * Every frame, sets the radius and suspension travel of four wheel colliders. The front pair gets
 * a stiffer spring than the rear, with one shared damper. Start copies each wheel's suspension
 * spring, and Update edits the copies and assigns them back.
 */
using UnityEngine;

public class WheelSuspension : MonoBehaviour {
	
	[SerializeField]
	private WheelCollider frontLeftWheel;
	
	[SerializeField]
	private WheelCollider frontRightWheel;
	
	[SerializeField]
	private WheelCollider backLeftWheel;
	
	[SerializeField]
	private WheelCollider backRightWheel;
	
	/// <summary>
	/// JointSpring is a struct. These copies keep the target position read in Start and take effect
	/// only when assigned back.
	/// </summary>
	private JointSpring frontLeftWheelJointSpring;
	private JointSpring frontRightWheelJointSpring;
	private JointSpring backLeftWheelJointSpring;
	private JointSpring backRightWheelJointSpring;
	
	[SerializeField]
	private float wheelRadius =  0.33f;
	
	[SerializeField]
	private float springLength = 0.1f;
	[SerializeField]
	private float damperForce = 50f;
	[SerializeField]
	private float springForceFront = 8500f;
	[SerializeField]
	private float springForceRear  = 5000f;
	
	void Start(){
		
		frontLeftWheelJointSpring = frontLeftWheel.suspensionSpring;
		frontRightWheelJointSpring = frontRightWheel.suspensionSpring;
		backLeftWheelJointSpring  =backLeftWheel.suspensionSpring;
		backRightWheelJointSpring  =backRightWheel.suspensionSpring;
	}
	
	void Update(){
		
		//forward wheels
		
		frontLeftWheel.radius = wheelRadius;
		frontLeftWheel.suspensionDistance = springLength;
		frontLeftWheelJointSpring.spring = springForceFront;
		frontLeftWheelJointSpring.damper = damperForce;
		
		frontRightWheel.radius = wheelRadius;
		frontRightWheel.suspensionDistance = springLength;
		frontRightWheelJointSpring.spring = springForceFront;
		frontRightWheelJointSpring.damper = damperForce;
		
		//rear wheels
		
		backLeftWheel.radius = wheelRadius;
		backLeftWheel.suspensionDistance = springLength;
		backLeftWheelJointSpring.spring = springForceRear;
		backLeftWheelJointSpring.damper = damperForce;
		
		backRightWheel.radius = wheelRadius;
		backRightWheel.suspensionDistance = springLength;
		backRightWheelJointSpring.spring = springForceRear;
		backRightWheelJointSpring.damper = damperForce;
		
		// Without these assignments the spring and damper edits above would stay in the copies and
		// never reach the wheels.
		frontLeftWheel.suspensionSpring = frontLeftWheelJointSpring;
		frontRightWheel.suspensionSpring = frontRightWheelJointSpring;
		backLeftWheel.suspensionSpring = backLeftWheelJointSpring;
		backRightWheel.suspensionSpring = backRightWheelJointSpring;
	}
}
