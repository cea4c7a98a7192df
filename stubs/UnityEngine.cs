// Stand-in for the Unity engine: only the members the scripts in src/ call, plus Engine, the host side's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		internal virtual bool Alive => !destroyed;

		public static implicit operator bool(Object o) => o != null && o.Alive;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			Object copy = Instantiate(original);
			Transform t = ((copy as GameObject) ?? ((Component)copy).gameObject).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Only the object's own components are copied, field by field, and the copy is always
		/// active. Unity also copies child objects and keeps the original's active state.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			Component part = original as Component;
			GameObject source = part != null ? part.gameObject : (GameObject)(Object)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.components = source.components.Select(c => c.CloneFor(copy)).ToList();
			copy.transform = (Transform)copy.components[source.components.IndexOf(source.transform)];
			return part != null ? (T)(Object)copy.components[source.components.IndexOf(part)] : (T)(Object)copy;
		}

		/// <summary>
		/// The object is marked dead and leaves the scene at once, whereas Unity delays the actual
		/// destruction until the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj){
			obj.destroyed = true;
			if(obj is GameObject g) Engine.scene.Remove(g);
		}

		public static void Destroy(Object obj, float t){
			Engine.timed.Add((obj, Time.time + t));
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Engine.scene.Where(g => g.activeSelf).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject => this;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public void SetActive(bool value){ activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>(){
			T own = GetComponent<T>();
			if(own != null) return own;
			return Engine.scene.Where(g => g.transform.parent == transform).Select(g => g.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public void SendMessage(string methodName, object value){
			foreach(MonoBehaviour b in GetComponents<MonoBehaviour>()) Engine.Call(b, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal override bool Alive => base.Alive && gameObject.Alive;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		internal virtual Component CloneFor(GameObject owner){
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal override Component CloneFor(GameObject owner){
			MonoBehaviour b = (MonoBehaviour)base.CloneFor(owner);
			b.started = false;
			return b;
		}

		public void StartCoroutine(IEnumerator routine){ Engine.Resume(this, routine); }
	}

	/// <summary>
	/// Position is a world position with no local offset, so moving a parent leaves its children in
	/// place, unlike Unity.
	/// </summary>
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public Vector3 InverseTransformDirection(Vector3 direction) => rotation.Inverse() * direction;
		public Vector3 InverseTransformPoint(Vector3 point) => InverseTransformDirection(point - position);
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 centerOfMass;

		public void MoveRotation(Quaternion rot){ transform.rotation = rot; }
	}

	public class Collider : Component { }

	public class Collision {
		public GameObject gameObject { get; }
		public Collision(GameObject other){ gameObject = other; }
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true from the first Play on, and no clip is involved. In Unity it turns
		/// false when the clip ends.
		/// </summary>
		public void Play(){ isPlaying = true; }
	}

	public class Animator : Behaviour { }

	public struct WheelFrictionCurve {
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct JointSpring {
		public float spring, damper;
	}

	public class WheelCollider : Collider {
		public float steerAngle, motorTorque, radius, suspensionDistance;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		public JointSpring suspensionSpring;

		/// <summary>
		/// The pose here is the wheel's transform turned by steerAngle only. Unity's pose also
		/// includes suspension travel and wheel spin.
		/// </summary>
		public void GetWorldPose(out Vector3 pos, out Quaternion quat){
			pos = transform.position;
			quat = transform.rotation * Quaternion.AngleAxis(steerAngle, new Vector3(0, 1, 0));
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => this * (1 / magnitude);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w){ this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		internal static Quaternion AngleAxis(float degrees, Vector3 axis){
			float half = degrees * Mathf.Deg2Rad / 2;
			Vector3 v = axis.normalized * MathF.Sin(half);
			return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
		}

		internal Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

		public static Quaternion LookRotation(Vector3 forward){
			Vector3 f = forward.normalized;
			float yaw = MathF.Atan2(f.x, f.z) / Mathf.Deg2Rad;
			float pitch = -MathF.Asin(f.y) / Mathf.Deg2Rad;
			return AngleAxis(yaw, new Vector3(0, 1, 0)) * AngleAxis(pitch, new Vector3(1, 0, 0));
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta){
			float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
			float angle = 2 * MathF.Acos(MathF.Min(1, MathF.Abs(dot))) / Mathf.Deg2Rad;
			if(angle <= maxDegreesDelta) return to;
			float sign = dot < 0 ? -1 : 1, theta = MathF.Acos(MathF.Abs(dot)), t = maxDegreesDelta / angle;
			float a = MathF.Sin((1 - t) * theta) / MathF.Sin(theta), b = sign * MathF.Sin(t * theta) / MathF.Sin(theta);
			return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v){
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180;
		public static float Sin(float f) => MathF.Sin(f);
		public static float Tan(float f) => MathF.Tan(f);
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class Input {
		public static float GetAxisRaw(string axisName) => Engine.axes.TryGetValue(axisName, out float v) ? v : 0;
		public static bool GetMouseButton(int button) => Engine.held[button];
		public static bool GetMouseButtonDown(int button) => Engine.downAt[button] == Engine.frame;
	}

	public static class Time {
		public static float time => Engine.frame * Engine.Step;
		/// <summary>
		/// This is always 0.02, in Update too, where Unity gives the real frame time, which varies.
		/// </summary>
		public static float deltaTime => Engine.Step;
	}

	public static class Application {
		public static int loadedLevel { get; private set; }

		/// <summary>
		/// The old scene is dropped and the new level built before this call returns. Unity
		/// completes a level load only in the next frame.
		/// </summary>
		public static void LoadLevel(int index){
			foreach(GameObject g in Engine.scene) g.destroyed = true;
			Engine.scene.Clear();
			Engine.routines.Clear();
			Engine.timed.Clear();
			loadedLevel = index;
			Engine.levels[index]();
		}
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public class SerializeField : Attribute { }

	public class CanvasRenderer {
		internal float alpha = 1;
		public float GetAlpha() => alpha;
	}

	// The host side: builds levels, runs frames of 0.02 s and holds the player's axes and mouse buttons.
	public static class Engine {
		public const float Step = 0.02f;
		internal static int frame;
		internal static List<Action> levels = new List<Action>();
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static List<(Object obj, float at)> timed = new List<(Object, float)>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool[] held = new bool[3];
		internal static int[] downAt = { -1, -1, -1 };

		public static IReadOnlyList<GameObject> Scene => scene;

		public static void Boot(params Action[] buildLevels){
			levels = buildLevels.ToList();
			axes.Clear();
			Application.LoadLevel(0);
		}

		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name);

		public static void Axis(string axisName, float value){ axes[axisName] = value; }

		public static void Mouse(int button, bool down){
			if(down && !held[button]) downAt[button] = frame;
			held[button] = down;
		}

		public static void Run(float seconds){
			for(int i = 0; i < Math.Round(seconds / Step); i++) Frame();
		}

		public static void Frame(){
			foreach(MonoBehaviour b in Live()){
				if(!b.started){
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach(MonoBehaviour b in Live().Where(b => b.started)) Call(b, "FixedUpdate");
			// Bodies just move by velocity times the step, with no gravity or collisions; Unity
			// applies gravity by default.
			foreach(Rigidbody r in scene.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray()) r.transform.position += r.velocity * Step;
			foreach(MonoBehaviour b in Live().Where(b => b.started)) Call(b, "Update");
			foreach(var c in routines.Where(c => Due(c.at)).ToArray()){
				routines.Remove(c);
				Resume(c.owner, c.routine);
			}
			foreach(var t in timed.Where(t => Due(t.at)).ToArray()){
				timed.Remove(t);
				Object.Destroy(t.obj);
			}
			frame++;
		}

		static bool Due(float at) => at - Step / 2 <= Time.time;

		static MonoBehaviour[] Live() => scene.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToArray();

		internal static void Call(MonoBehaviour b, string method, params object[] args){
			if(!b) return;
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine){
			if(owner && owner.gameObject.activeSelf && routine.MoveNext())
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? Step)));
		}
	}
}

namespace UnityEngine.UI {

	public class Graphic : Behaviour {
		public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

		/// <summary>
		/// The alpha jumps straight to its target and duration is ignored, whereas Unity fades over
		/// duration seconds.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale){ canvasRenderer.alpha = alpha; }
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public float fillAmount = 1;
	}
}
