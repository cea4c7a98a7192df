/*
 * Drives the example through Program.Line exactly as its standard input would, then checks scene
 * objects looked up by the names Build gives them. xUnit creates a new instance of the class for
 * each test, so the constructor's Program.Start rebuilds level 0 and runs its opening frame before
 * every test. Do asserts that each line was accepted, since a rejected line would otherwise change
 * nothing without notice. Each accepted line also runs one frame, so the timings and clone counts
 * below include those frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Each test loads the example's scene as the start does and acts through its input lines, as the player would.
public class JobTests {

	public JobTests(){ Program.Start(); }

	static void Do(params string[] lines){
		foreach(string line in lines) Assert.DoesNotContain("can't read", Program.Line(line));
	}

	/// <summary>
	/// Takes the first object with that name; a missing name throws NullReferenceException.
	/// </summary>
	static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();
	static int Count(string name) => Engine.Scene.Count(g => g.name == name);
	/// <summary>
	/// The order is front left, front right, back left, back right, as Build fills the array.
	/// </summary>
	static WheelCollider[] Wheels => Get<PlayerCar_Script>("Player").wheelColliders;
	static string[] AmmoTexts => new[] { "RifleText", "MissileText", "OrbText", "BombText" }.Select(n => Get<Text>(n).text).ToArray();
	static float Alpha(string name) => Get<Graphic>(name).canvasRenderer.GetAlpha();

	[Fact]
	public void J1_HeldKeysDriveAndSteerTheWheels(){
		Do("hold Vertical 1", "hold Horizontal 1");
		Assert.All(Wheels, w => Assert.Equal(500, w.motorTorque));
		Assert.Equal(new float[] { 28, 28, 0, 0 }, Wheels.Select(w => w.steerAngle));
		Do("hold Vertical -1", "hold Horizontal -1");
		Assert.All(Wheels, w => Assert.Equal(-500, w.motorTorque));
		Assert.Equal(new float[] { -28, -28, 0, 0 }, Wheels.Select(w => w.steerAngle));
		Transform tire = Get<PlayerCar_Script>("Player").tireMeshes[0];
		Assert.Equal(Wheels[0].transform.position, tire.position);
		// GetWorldPose here turns the wheel by steerAngle about y, so the tire's forward is (sin
		// θ, 0, cos θ); at -28° its x is about -0.469.
		Assert.Equal(MathF.Sin(-28 * Mathf.Deg2Rad), tire.forward.x, 4);
		// -0.3 is the offset of the COM child below the player in Build.
		Assert.Equal(-0.3f, Get<Rigidbody>("Player").centerOfMass.y, 4);
	}

	[Fact]
	public void J2_SuspensionSettingsReachTheWheels(){
		for(int i = 0; i < 4; i++){
			Assert.Equal(0.33f, Wheels[i].radius);
			Assert.Equal(0.1f, Wheels[i].suspensionDistance);
			Assert.Equal(i < 2 ? 8500 : 5000, Wheels[i].suspensionSpring.spring);
			Assert.Equal(50, Wheels[i].suspensionSpring.damper);
		}
	}

	[Fact]
	public void J3_FrictionFallsWithSidewaysSpeed(){
		Assert.All(Wheels, w => Assert.Equal((10f, 100f, 1f, 100f, 50f), (w.forwardFriction.extremumSlip, w.forwardFriction.asymptoteSlip, w.forwardFriction.stiffness, w.forwardFriction.extremumValue, w.forwardFriction.asymptoteValue)));
		Assert.All(Wheels, w => Assert.Equal((6f, 30f, 2f, 100f, 70f), (w.sidewaysFriction.extremumSlip, w.sidewaysFriction.asymptoteSlip, w.sidewaysFriction.stiffness, w.sidewaysFriction.extremumValue, w.sidewaysFriction.asymptoteValue)));
		// The player has no rotation, so a velocity along x is purely sideways. "wait 0" gives the
		// scripts a single frame to react.
		Get<Rigidbody>("Player").velocity = new Vector3(5, 0, 0);
		Do("wait 0");
		Assert.All(Wheels, w => Assert.Equal((75f, 37.5f, 75f, 57.5f), (w.forwardFriction.extremumValue, w.forwardFriction.asymptoteValue, w.sidewaysFriction.extremumValue, w.sidewaysFriction.asymptoteValue)));
		Get<Rigidbody>("Player").velocity = new Vector3(10, 0, 0);
		Do("wait 0");
		Assert.Equal(new[] { (10f, 10f, 0f, 20f), (10f, 10f, 0f, 20f), (10f, 10f, 10f, 20f), (10f, 10f, 10f, 20f) }, Wheels.Select(w => (w.forwardFriction.extremumValue, w.forwardFriction.asymptoteValue, w.sidewaysFriction.extremumValue, w.sidewaysFriction.asymptoteValue)));
	}

	[Fact]
	public void J4_PlayerDiesThenTheGameIsOverAndRestarts(){
		// A bullet hit and a car hit together cost 20 of the 100 health.
		Do("hit Player EnemyBullets", "hit Player EnemyCars");
		Assert.Equal(("80", 80), (Get<Text>("HpText").text, Get<PlayerHealthBar>("Player").Health));
		// AddHp -80 takes health to 0, and the holds afterwards check that driving input is cut.
		Do("press Player AddHp -80", "wait 0.1", "hold Vertical 1", "hold Horizontal 1");
		Assert.Equal(1, Count("Explosion(Clone)"));
		Assert.All(Wheels, w => Assert.Equal((0f, 0f), (w.motorTorque, w.steerAngle)));
		Assert.Equal(GameManager.GameManagerState.GameOver, Get<GameManager>("GameManager").state);
		// "wait 5" runs 251 frames, 5.02 s; the next test shows that 4 s is not enough for the
		// panel.
		Do("wait 5");
		Assert.True(Engine.Find("GameOverPanel").activeSelf);
		GameObject dead = Engine.Find("Player");
		Do("press Player Restar");
		// A different Player object shows that level 0 was built again.
		Assert.NotSame(dead, Engine.Find("Player"));
		Assert.Equal(100, Get<PlayerHealthBar>("Player").curHealth);
	}

	[Fact]
	public void J4_OtherTagsCostNothing_OverhealIsCutBack_PanelWaitsFiveSeconds(){
		PlayerHealthBar health = Get<PlayerHealthBar>("Player");
		Do("hit Player Untagged");
		Assert.Equal(100, health.curHealth);
		// The label shows the overheal of 120 while curHealth is held at 100.
		Do("press Player AddHp 20");
		Assert.Equal("120", Get<Text>("HpText").text);
		Assert.Equal(100, health.curHealth);
		Do("press Player AddHp -100", "wait 4");
		Assert.False(Engine.Find("GameOverPanel").activeSelf);
	}

	[Fact]
	public void J5_BaseLosesHealthAndIsDestroyedAtZero(){
		PlayerHealthBase playerBase = Get<PlayerHealthBase>("Base");
		Do("hit Base EnemyCars");
		// After one car hit 0.9 of the bar is left. After a bullet hit and Hit 70, curHp is 10, so
		// the car and the bullet cost 20 together.
		Assert.Equal(0.9f, Get<Image>("BaseBar").fillAmount, 4);
		Do("hit Base EnemyBullets", "press Base Hit 70");
		Assert.Equal(10, playerBase.curHp);
		// Assert.True uses Object's bool conversion, which turns false once the component or its
		// GameObject is destroyed.
		Assert.True(playerBase);
		Do("press Base Hit 10");
		Assert.False(playerBase);
	}

	[Fact]
	public void J6_HudHealthAndLives(){
		Text hud = Get<Text>("HudHealth");
		Assert.Equal("100", hud.text);
		Do("press HudHealth HurtPlayer 30");
		Assert.Equal("70", hud.text);
		Do("press HudHealth FullHealth");
		Assert.Equal("100", hud.text);
		// KillPlayer followed by a second of frames costs one of the three starting lives.
		Do("press HudHealth KillPlayer", "wait 1");
		Assert.Equal("0", hud.text);
		Assert.Equal(2, Get<LifeManager>("LifeManager").lifeCounter);
	}

	[Fact]
	public void J7_MoneyIsAddedAndSpentDownToZero(){
		Assert.Equal("100", Get<Text>("MoneyText").text);
		Do("press Money addMoney 50", "press Money subtracMoney 150");
		Assert.Equal("0", Get<Text>("MoneyText").text);
		// Debug.Log writes to the console here, so swapping Console.Out captures the message.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Do("press Money subtracMoney 1");
		Console.SetOut(console);
		Assert.Contains("Don't have Money", log.ToString());
		Assert.Equal(0, Get<PlayerMoney>("Money").money);
	}

	[Fact]
	public void J8_HealthPickupHealsHidesAndComesBack(){
		Do("hit Player EnemyBullets", "enter Player HpPlus");
		Assert.False(Get<Renderer>("HpPlus").enabled);
		Assert.True(Get<AudioSource>("HpPlus").isPlaying);
		Assert.Equal(100, Get<PlayerHealthBar>("Player").curHealth);
		Assert.True(Engine.Find("HpMessage").activeSelf);
		// "wait 2" runs 101 frames, long enough for the hidden pickup to return and its message to
		// close.
		Do("wait 2");
		Assert.False(Engine.Find("HpMessage").activeSelf);
		Assert.True(Get<Renderer>("HpPlus").enabled);
	}

	[Fact]
	public void J8_PickupIgnoresOtherCollidersAndEntriesWhileHidden(){
		// The enemy car's collider reaches the pickup and is ignored.
		Do("enter EnemyCar HpPlus");
		Assert.True(Get<Renderer>("HpPlus").enabled);
		Do("hit Player EnemyBullets", "hit Player EnemyBullets", "enter Player HpPlus", "enter Player HpPlus");
		// Health ends at 90, so the second entry, made while the pickup is hidden, heals nothing.
		Assert.Equal(90, Get<PlayerHealthBar>("Player").curHealth);
	}

	[Fact]
	public void J9_AmmoPickupsReloadMissilesAndOrbs(){
		Do("enter Player MissileAmmo", "enter Player OrbAmmo");
		Assert.Equal((6, 7), (Get<WeaponController>("Player").ammoMissile, Get<WeaponController>("Player").ammoOrb));
		Assert.True(Engine.Find("MissileMessage").activeSelf && Engine.Find("OrbMessage").activeSelf);
	}

	[Fact]
	public void J9_PickupAtExactlyFourIsUsedWithoutReloading(){
		// Two shots empty the missiles, the first pickup reloads them, and "wait 2" brings the
		// pickup back. The second pickup, met at exactly 4, is still used up but adds nothing.
		Do("press Player ShootMissile", "press Player ShootMissile", "enter Player MissileAmmo", "wait 2", "enter Player MissileAmmo");
		Assert.Equal(4, Get<WeaponController>("Player").ammoMissile);
		Assert.False(Get<Renderer>("MissileAmmo").enabled);
	}

	[Fact]
	public void J10_WeaponsSpawnAtTheirPointsAndCountDown(){
		// Ammo starts at 3, 2, 3 and 3, and each shot takes one. The bomb shot clones one bomb at
		// each of the four spawn points.
		Do("press Player ShootRifle", "press Player ShootMissile", "press Player ShootOrb", "press Player ShootBoom");
		Assert.Equal(Engine.Find("Point01").transform.position, Engine.Find("Bullet(Clone)").transform.position);
		Assert.Equal(1, Count("Muzzle(Clone)"));
		Assert.Equal(1, Count("Missile(Clone)"));
		Assert.Equal(Engine.Find("Point02").transform.position, Engine.Find("Orb(Clone)").transform.position);
		Assert.Equal(Enumerable.Range(0, 4).Select(i => Engine.Find("BombSpawn" + i).transform.position), Engine.Scene.Where(g => g.name == "Bomb(Clone)").Select(g => g.transform.position));
		Assert.Equal(new[] { "2", "1", "2", "2" }, AmmoTexts);
	}

	[Fact]
	public void J10_RifleWaitsBetweenShots_EmptyWeaponsFadeAndSpawnNothing(){
		// The two presses are one frame, 0.02 s, apart, so only the first one fires.
		Do("press Player ShootRifle", "press Player ShootRifle");
		Assert.Equal(1, Count("Bullet(Clone)"));
		Do("wait 0.1", "press Player ShootRifle", "wait 0.1", "press Player ShootRifle", "wait 0.1");
		Do("press Player ShootMissile", "press Player ShootMissile", "press Player ShootOrb", "press Player ShootOrb", "press Player ShootOrb");
		Do("press Player ShootBoom", "press Player ShootBoom", "press Player ShootBoom");
		Do("press Player ShootRifle", "press Player ShootMissile", "press Player ShootOrb", "press Player ShootBoom");
		// Three bomb shots at four bombs each make 12; the extra presses on empty weapons spawn
		// nothing.
		Assert.Equal(new[] { 3, 2, 3, 12 }, new[] { "Bullet(Clone)", "Missile(Clone)", "Orb(Clone)", "Bomb(Clone)" }.Select(Count));
		Assert.All(new[] { "RifleIcon", "RifleText", "MissileText", "OrbText", "BombText" }, n => Assert.Equal(0, Alpha(n)));
	}

	[Fact]
	public void J11_ReloadsAddAmmoAndFadeTheCountBackIn(){
		Do("press Player ReloadRifle", "press Player ReloadMissile", "press Player ReloadOrb", "press Player ReloadBoom");
		Assert.Equal(new[] { "7", "6", "7", "4" }, AmmoTexts);
		Assert.Equal(98, Get<WeaponController>("Player").reloadAmount);
		// Seven shots empty the orbs and the eighth finds them empty, which fades the label.
		Do("press Player ShootOrb", "press Player ShootOrb", "press Player ShootOrb", "press Player ShootOrb", "press Player ShootOrb", "press Player ShootOrb", "press Player ShootOrb", "press Player ShootOrb");
		Assert.Equal(0, Alpha("OrbText"));
		Do("press Player ReloadOrb");
		Assert.Equal(1, Alpha("OrbText"));
	}

	[Fact]
	public void J11_ReloadsAreRefusedAtTheirLimitsOrWithoutCharges(){
		WeaponController weapons = Get<WeaponController>("Player");
		Do("press Player ShootRifle", "press Player ReloadRifle", "press Player ReloadRifle", "press Player ReloadRifle");
		Do("press Player ShootMissile", "press Player ShootMissile", "press Player ReloadMissile", "press Player ReloadMissile");
		for(int i = 0; i < 8; i++) Do("press Player ReloadBoom");
		Assert.Equal((10, 4, 10), (weapons.Ammo, weapons.ammoMissile, weapons.AmooBoom));
		// With no charges left, a reload after one shot is refused, so the rifle stays at 9.
		weapons.reloadAmount = 0;
		Do("press Player ShootRifle", "press Player ReloadRifle");
		Assert.Equal(9, weapons.Ammo);
	}

	[Fact]
	public void J12_TurretFiresEveryTwoSecondsUntilDestroyed(){
		// The first turret bullet already exists after the opening frame, parented under
		// TurretBullets and moving.
		GameObject first = Engine.Find("TurretBullet(Clone)");
		Assert.Same(Engine.Find("TurretBullets").transform, first.transform.parent);
		Assert.Equal(BulletBalistic.bulletSpeed * Engine.Find("Turret").transform.forward, first.GetComponent<Rigidbody>().velocity);
		Assert.Equal(1, Count("TurretBullet(Clone)"));
		Do("wait 2");
		Assert.Equal(2, Count("TurretBullet(Clone)"));
		// Destroy removes the turret from the scene, so its script gets no further frames or
		// coroutine steps and no new bullets appear.
		Object.Destroy(Engine.Find("Turret"));
		Do("wait 4");
		Assert.Equal(2, Count("TurretBullet(Clone)"));
	}

	[Fact]
	public void J13_RightClickLaunchesABallisticMissile(){
		// The missile count is static, so Start does not reset it; the test compares against the
		// value it finds.
		int ammo = WeaponManager.ammoMissile;
		Do("click 1");
		GameObject shell = Engine.Find("Shell(Clone)");
		Assert.Equal(Engine.Find("MissileZone").transform.position, shell.transform.position);
		// LauncherTarget lies 20 units along x from gunTip at the same height. A 45° shot that
		// covers 20 units under gravity 9.81 needs a speed of √(9.81 · 20) ≈ 14.0.
		Assert.Equal(14.0, shell.GetComponent<Rigidbody>().velocity.magnitude, 1);
		Assert.Equal(ammo - 1, WeaponManager.ammoMissile);
	}

	[Fact]
	public void J14_MissileHomesInOnATargetOffItsLine(){
		Do("press Player ShootMissile");
		Transform missile = Engine.Find("Missile(Clone)").transform, enemy = Engine.Find("EnemyCar").transform;
		float closest = float.MaxValue;
		// 150 frames are 3 s. The enemy at (10, 0, 20) lies off the line x = 0 ahead of Point01,
		// so the missile must turn to come within 0.5 of it.
		for(int i = 0; i < 150; i++){
			Do("wait 0");
			closest = MathF.Min(closest, (enemy.position - missile.position).magnitude);
		}
		Assert.True(closest < 0.5f, "closest " + closest);
	}

	[Fact]
	public void J14_MissileWithoutTargetDoesNothing(){
		// Clones copy the prefab's target, so no missile clone has one; the missile is expected to
		// stay exactly at Point01.
		Get<WeaponRayCast>("Missile").target = null;
		Do("press Player ShootMissile", "wait 1");
		Assert.Equal(Engine.Find("Point01").transform.position, Engine.Find("Missile(Clone)").transform.position);
	}

	[Fact]
	public void J15_BombTrapGoesOffOnEnemyCarsOnly(){
		Do("press Player ShootBoom");
		GameObject bomb = Engine.Find("Bomb(Clone)");
		// A bullet tag leaves the bomb in place. Only EnemyCars sets it off, leaving an explosion
		// where the bomb was and the other three bombs untouched.
		Do("hit Bomb(Clone) EnemyBullets");
		Assert.True(bomb);
		Do("hit Bomb(Clone) EnemyCars");
		Assert.False(bomb);
		Assert.Equal(bomb.transform.position, Engine.Find("BombExplosion(Clone)").transform.position);
		Assert.Equal(3, Count("Bomb(Clone)"));
	}
}
