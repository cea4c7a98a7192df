// The start: does the engine's part for the scripts in src/. It builds the scene in code, runs the frame
// loop of the engine stand-in and hands on what the player does, one line of standard input each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds level 0 in code, runs it frame by frame through Engine, and reports a status line. Build
/// lays out the scene on each Start, Line turns one input line into an engine call plus a frame,
/// and Status reads the results back from objects found by the names Build gave them.
/// </summary>
public static class Program {

	/// <summary>
	/// Holds the clones that Status has already listed. HashSet.Add returns false for a known
	/// clone, so each clone appears under "new:" only in the first status after it spawns.
	/// </summary>
	static readonly HashSet<GameObject> seen = new HashSet<GameObject>();

	public static void Main(){
		Console.WriteLine(Start());
		string line;
		while((line = Console.ReadLine()) != null) Console.WriteLine(Line(line));
	}

	public static string Start(){
		// Boot clears the axes and loads level 0, which calls Build. The frame that follows runs
		// Start once on every active script, so the first status already shows the values Start
		// set.
		Engine.Boot(Build);
		Engine.Frame();
		return Status();
	}

	// Level 0, with the scripts' own inspector defaults.
	static void Build(){
		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("LifeManager").AddComponent<LifeManager>();
		GameObject enemy = new GameObject("EnemyCar") { tag = "EnemyCars" };
		enemy.transform.position = new Vector3(10, 0, 20);
		enemy.AddComponent<Collider>();

		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(0, 0.5f, 0);
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		PlayerCar_Script car = player.AddComponent<PlayerCar_Script>();
		car.COM = Child("COM", player, 0, -0.3f, 0);
		string[] wheelFields = { "frontLeftWheel", "frontRightWheel", "backLeftWheel", "backRightWheel" };
		for(int i = 0; i < 4; i++){
			// Even indices sit at x -0.8 and odd ones at 0.8, and the first two sit at z 1.3 and
			// the last two at -1.3. The order is therefore front left, front right, back left,
			// back right, which matches wheelFields, and Status reads Wheel0 as a front wheel and
			// Wheel2 as a rear one.
			car.wheelColliders[i] = Child("Wheel" + i, player, i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.3f : -1.3f).AddComponent<WheelCollider>();
			car.tireMeshes[i] = Child("Tire" + i, player, 0, 0, 0).transform;
		}
		// Both scripts keep their wheels in non-public instance fields, so reflection fills them
		// by name. A name that is not a field makes GetField return null, and SetValue then
		// throws.
		foreach(MonoBehaviour wheels in new MonoBehaviour[] { player.AddComponent<WheelSuspension>(), player.AddComponent<WheelFriction1>() })
			for(int i = 0; i < 4; i++) wheels.GetType().GetField(wheelFields[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wheels, car.wheelColliders[i]);

		PlayerHealthBar health = player.AddComponent<PlayerHealthBar>();
		health.hp = Label("HpText", "100");
		// Prefab objects are built inactive, so they take part in no script calls, physics or
		// FindObjectOfType. The copies that Instantiate makes start active.
		health.explosionPrefab = Inactive("Explosion");
		health.panelGameOver = Inactive("GameOverPanel");

		WeaponController weapons = player.AddComponent<WeaponController>();
		weapons.fireBullet = Inactive("Bullet");
		weapons.muzzlePrefab = Inactive("Muzzle");
		weapons.missileGO = Inactive("Missile");
		weapons.missileGO.AddComponent<Rigidbody>();
		weapons.missileGO.AddComponent<WeaponRayCast>().target = enemy.transform;
		weapons.sphereStrom = Inactive("Orb");
		weapons.boom = Inactive("Bomb");
		weapons.boom.AddComponent<boomTrap>().boomExplo = Inactive("BombExplosion");
		// Child positions are the player's (0, 0.5, 0) plus the offset, so Point01 sits at (0,
		// 1.5, 2) and BombSpawn0 at (-1, 0.5, -2).
		weapons.point01 = Child("Point01", player, 0, 1, 2).transform;
		weapons.point02 = Child("Point02", player, 0, 1.5f, 2);
		weapons.spawnBoom = Child("BombSpawn0", player, -1, 0, -2);
		weapons.spawnBoom1 = Child("BombSpawn1", player, 1, 0, -2);
		weapons.spawnBoom2 = Child("BombSpawn2", player, -1, 0, -3);
		weapons.spawnBoom3 = Child("BombSpawn3", player, 1, 0, -3);
		weapons.uitext = Label("RifleText", "3");
		weapons.missileText = Label("MissileText", "2");
		weapons.orbText = Label("OrbText", "3");
		weapons.boomText = Label("BombText", "3");
		weapons.Shoot1 = new GameObject("RifleIcon").AddComponent<Image>();

		Label("HudHealth", "").gameObject.AddComponent<PlayerHealthTeksUi>().maxHp = 100;
		new GameObject("Money").AddComponent<PlayerMoney>().moneyTeks = Label("MoneyText", "");

		Pickup("HpPlus").AddComponent<HpPlus>().hpTeks = Inactive("HpMessage");
		Pickup("MissileAmmo").AddComponent<MissileAmmo>().MissileText = Inactive("MissileMessage");
		Pickup("OrbAmmo").AddComponent<OrbAmmo>().OrbText = Inactive("OrbMessage");

		TurretFireBullet turret = new GameObject("Turret").AddComponent<TurretFireBullet>();
		turret.transform.position = new Vector3(-20, 0, 0);
		// LookRotation((1, 0, 0)) gives a yaw of atan2(1, 0) = 90° and a pitch of 0, so the turret
		// at x = -20 faces +x.
		turret.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		turret.bulletObj = Inactive("TurretBullet");
		turret.bulletObj.tag = "EnemyBullets";
		turret.bulletObj.AddComponent<Rigidbody>();
		turret.bulletObj.AddComponent<BulletBalistic>();
		turret.bulletParent = new GameObject("TurretBullets").transform;

		new GameObject("Base").AddComponent<PlayerHealthBase>().healthBar = new GameObject("BaseBar").AddComponent<Image>();

		WeaponManager launcher = new GameObject("Launcher").AddComponent<WeaponManager>();
		launcher.transform.position = new Vector3(0, 0, -40);
		launcher.missileBullet = Inactive("Shell").AddComponent<Rigidbody>();
		launcher.missileZone = Child("MissileZone", launcher.gameObject, 0, 1, 0).transform;
		launcher.gunTip = launcher.transform;
		launcher.target = Child("LauncherTarget", launcher.gameObject, 20, 0, 0).transform;
		launcher.shootAngle = 45;
	}

	/// <summary>
	/// The offset is added once. Transform here has no local position, so moving the parent later
	/// leaves the child where it is.
	/// </summary>
	static GameObject Child(string name, GameObject parent, float x, float y, float z){
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.position = parent.transform.position + new Vector3(x, y, z);
		return g;
	}

	static GameObject Inactive(string name){
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	static Text Label(string name, string text){
		Text label = new GameObject(name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject Pickup(string name){
		GameObject g = new GameObject(name);
		g.AddComponent<Renderer>();
		g.AddComponent<AudioSource>();
		g.AddComponent<Collider>();
		return g;
	}

	// One line of what the player does, then one frame; a line it can't read changes nothing.
	public static string Line(string line){
		// Splitting drops empty words, so extra spaces are harmless. A line that can't be read
		// runs no frame.
		if(!Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) return "can't read: " + line + "\n" + Status();
		// Every accepted line, wait included, ends with this one extra frame: "wait 0" advances
		// one frame and "wait 2" advances 101.
		Engine.Frame();
		// A click is held for exactly the frame that follows it. GetMouseButtonDown matches only
		// the frame number that Mouse stored, and all three buttons are released here.
		for(int b = 0; b < 3; b++) Engine.Mouse(b, false);
		return Status();
	}

	static bool Do(string[] w){
		// g is null when there is no second word or no object has that name; the when clauses test
		// it through Object's bool conversion.
		GameObject g = w.Length > 1 ? Engine.Find(w[1]) : null;
		switch(w.Length > 0 ? w[0] : ""){
			case "hold" when w.Length == 3 && (w[1] == "Horizontal" || w[1] == "Vertical") && int.TryParse(w[2], out int axis) && Math.Abs(axis) <= 1:
				Engine.Axis(w[1], axis);
				return true;
			case "click" when w.Length == 2 && int.TryParse(w[1], out int button) && button >= 0 && button < 3:
				Engine.Mouse(button, true);
				return true;
			// Seconds are read in the invariant culture, so the decimal mark is a dot. Run rounds
			// them to whole 0.02 s frames, so 0.1 becomes 5 frames.
			case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0:
				Engine.Run(seconds);
				return true;
			case "press" when g && (w.Length == 3 || w.Length == 4 && int.TryParse(w[3], out _)):
				object[] args = w.Length == 4 ? new object[] { int.Parse(w[3]) } : new object[0];
				foreach(MonoBehaviour script in g.GetComponents<MonoBehaviour>()){
					// DeclaredOnly and Public limit the search to public methods declared in the
					// script's own class, so inherited members such as StartCoroutine can't be
					// pressed.
					MethodInfo m = script.GetType().GetMethod(w[2], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
					// Parameter types must match exactly: a line without a number needs a
					// parameterless method, and a line with a number needs a single int parameter.
					// The first script on g that fits is the one called.
					if(m != null && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType()))){
						m.Invoke(script, args);
						return true;
					}
				}
				return false;
			// A throwaway object, named and tagged with the third word, plays the other body in
			// the collision. Any word is accepted as a tag, and the object is destroyed right
			// after the message.
			case "hit" when g && w.Length == 3:
				GameObject other = new GameObject(w[2]) { tag = w[2] };
				g.SendMessage("OnCollisionEnter", new Collision(other));
				Object.Destroy(other);
				return true;
			// The pickup receives g's own Collider, so g must have one; Player and EnemyCar both
			// do.
			case "enter" when g && w.Length == 3 && g.GetComponent<Collider>() is Collider collider && Engine.Find(w[2]) is GameObject pickup:
				pickup.SendMessage("OnTriggerEnter", collider);
				return true;
		}
		return false;
	}

	static string Status(){
		// Status expects all of Build's named objects to exist; Find returns null for a missing
		// one, and the member access that follows then throws.
		WheelCollider front = Engine.Find("Wheel0").GetComponent<WheelCollider>(), rear = Engine.Find("Wheel2").GetComponent<WheelCollider>();
		GameObject missile = Engine.Scene.LastOrDefault(g => g.name == "Missile(Clone)");
		List<string> spawned = Engine.Scene.Where(g => g.name.EndsWith("(Clone)") && seen.Add(g)).GroupBy(g => g.name).Select(k =>
			k.Key + " x" + k.Count() + (k.First().GetComponent<Rigidbody>()?.velocity.magnitude is float v && v > 0 ? $" at {v:0.0}/s" : "")).ToList();
		return $"hp={Show("HpText")} hud={Show("HudHealth")} lives={Object.FindObjectOfType<LifeManager>().lifeCounter} money={Show("MoneyText")}"
			+ $" ammo={Show("RifleText")}/{Show("MissileText")}/{Show("OrbText")}/{Show("BombText")} base={Engine.Find("BaseBar").GetComponent<Image>().fillAmount:0.##}"
			+ $" state={Object.FindObjectOfType<GameManager>().state} gameover={(Engine.Find("GameOverPanel").activeSelf ? "shown" : "hidden")}"
			+ $" steer={front.steerAngle} torque={front.motorTorque} spring={front.suspensionSpring.spring}/{rear.suspensionSpring.spring}"
			+ $" grip={front.forwardFriction.extremumValue}/{front.forwardFriction.asymptoteValue}"
			+ (missile ? $" missile-to-enemy={(Engine.Find("EnemyCar").transform.position - missile.transform.position).magnitude:0.0}" : "")
			+ (spawned.Count > 0 ? " new: " + string.Join(", ", spawned) : "");
	}

	// A Text's value, marked when it has faded out.
	static string Show(string name){
		Text text = Engine.Find(name).GetComponent<Text>();
		// CrossFadeAlpha sets the alpha at once in this engine, so 0 here means the last fade
		// asked for 0.
		return text.text + (text.canvasRenderer.GetAlpha() == 0 ? "(faded)" : "");
	}
}
