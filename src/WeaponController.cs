/*
 * Keeps ammo counts for four weapons: rifle, missile, orb and a four-point drop. Outside callers
 * fire them through the Shoot methods, which spawn the matching prefab. Each shot lowers its count
 * and writes it to a Text. Firing at zero instead hides that Text, and for the rifle its icon, at
 * once. The Reload methods, called by pickups such as MissileAmmo, add ammo, spend one unit of a
 * separate reload budget and fade the Text back in over one second. Only the rifle has a fire-rate
 * limit and a muzzle effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponController : MonoBehaviour {

    public GameObject fireBullet;
    public GameObject sphereStrom;
    public GameObject missileGO;
    public GameObject boom;
	public GameObject muzzlePrefab;
	
    public Transform point01;
    public GameObject point02;
    public GameObject spawnBoom, spawnBoom1, spawnBoom2, spawnBoom3;

    public Text uitext;
    public Text missileText;
    public Text orbText;
    public Text boomText;

    /// <summary>
    /// The earliest Time.time at which the rifle may fire again.
    /// </summary>
    private float nextShotTime;
    public float muzzleVelocity = 35;
    /// <summary>
    /// This value is in milliseconds, and ShootRifle divides it by 1000, so 100 allows at most one
    /// shot per 0.1 s.
    /// </summary>
    public float msBetweenShots = 100;

    public Image Shoot1;

    //Rifle Ammo
    public int Ammo = 3;
    public float reloadTime = 3;
    /// <summary>
    /// Reload budget. Each successful ReloadRifle spends one, and reloads stop once it reaches 0.
    /// The other weapons' reload amounts work the same way.
    /// </summary>
    public float reloadAmount = 99;

    //Missile
    public int ammoMissile = 2;
    public float missreloadTime = 3;
    public float reloMissMount = 99;

    //Orb Special
    public int ammoOrb = 3;
    public float orbReloadTime = 3;
    public float reloOrbMount = 99;

    //Boom
    public int AmooBoom = 3;
    public float reloadboomTime = 3;
    public float reloMontboom = 99;
	
	void Start () {
   
	}
	

	void Update () {
	    if(Input.GetMouseButtonDown(1))
	    {
	    }

	}

    public void ShootRifle()
    {
      
		if(Ammo >0)
        {
           
                if (Time.time > nextShotTime) {
			
                    // With msBetweenShots at 100, a shot at Time.time 3.0 blocks further shots
                    // until after 3.1.
                    nextShotTime = Time.time + msBetweenShots / 1000;
                    Efect();	


                    GameObject bullet1 = Instantiate<GameObject>(fireBullet);
                    // The bullet takes point01's position and rotation.
                    bullet1.transform.position = point01.transform.position;
                    bullet1.transform.rotation = point01.transform.rotation;

                    Ammo--;
                    uitext.text = Ammo.ToString();                                                          
                }
               
        }
        else if(Ammo <= 0)
        {
             // Empty ammo hides the icon and count instantly. ReloadRifle fades both back in over
             // 1 second.
             Shoot1.CrossFadeAlpha(0f,0,false);
             uitext.CrossFadeAlpha(0f,0,false);   
        }


    }

    
    public void ShootMissile()
    {
        if(ammoMissile>0)
        {
            GameObject Missile = Instantiate<GameObject>(missileGO);
            Missile.transform.position = point01.transform.position;
            Missile.transform.rotation = point01.transform.rotation;
            ammoMissile--;
            missileText.text = ammoMissile.ToString();
        }
        else if(ammoMissile <= 0)
        {
            missileText.CrossFadeAlpha(0f,0,false);
        }
       
    }

    public void ShootOrb()
    {
        if(ammoOrb>0)
        {
            GameObject orb1 = Instantiate<GameObject>(sphereStrom);
            // Orbs spawn from point02, while rifle shots and missiles use point01.
            orb1.transform.position = point02.transform.position;
            orb1.transform.rotation = point02.transform.rotation;
            ammoOrb--;
            orbText.text = ammoOrb.ToString();
        }
        else if(ammoOrb <= 0)
        {
            orbText.CrossFadeAlpha(0f,0,false);
        }
        
    }

    public void ShootBoom()
    {
        if(AmooBoom>0)
        {
            // One charge drops four copies of boom, one at each spawnBoom point, and counts as a
            // single unit of AmooBoom.
            GameObject boom1 = Instantiate<GameObject>(boom);
            boom1.transform.position = spawnBoom.transform.position;
            boom1.transform.rotation = spawnBoom.transform.rotation;

            GameObject boom2 = Instantiate<GameObject>(boom);
            boom2.transform.position = spawnBoom1.transform.position;
            boom2.transform.rotation = spawnBoom1.transform.rotation;


            GameObject boom3 = Instantiate<GameObject>(boom);
            boom3.transform.position = spawnBoom2.transform.position;
            boom3.transform.rotation = spawnBoom2.transform.rotation;

            GameObject boom4 = Instantiate<GameObject>(boom);
            boom4.transform.position = spawnBoom3.transform.position;
            boom4.transform.rotation = spawnBoom3.transform.rotation;

            AmooBoom--;
            boomText.text = AmooBoom.ToString();
        }
        else if(AmooBoom <= 0)
        {
            boomText.CrossFadeAlpha(0f,0,false);
        }
    }   


    public void ReloadBoom()
    {
        // Adds one charge per call. Only a count of exactly 10 is refused, so 9 becomes 10 and 11
        // becomes 12.
        if(reloMontboom > 0 && AmooBoom != 10)
        {
            AmooBoom++; 
            reloMontboom--;                         
            boomText.text = AmooBoom.ToString();
            boomText.CrossFadeAlpha(1f,1f,true);
        }
    }

    public void ReloadRifle()
    {
        if(reloadAmount > 0 && Ammo != 10)
        {
            // Adds 4 per call unless Ammo is exactly 10. From the starting 3 it goes 7, 11, 15.
            Ammo += 4;
            reloadAmount--;
            uitext.text = Ammo.ToString();
            uitext.CrossFadeAlpha(1f,1f,true);
            // The fade-in over 1 second undoes the instant fade-out from firing empty. The true
            // flag makes it ignore timeScale.
            Shoot1.CrossFadeAlpha(1f,1f,true);
        }
    }

    public void ReloadMissile()
    {
        // Refused only when ammoMissile is exactly 4. From the starting 2, one pickup gives 6.
        if(reloMissMount > 0 && ammoMissile != 4)
        {
            ammoMissile += 4;
            reloMissMount--;
            missileText.text = ammoMissile.ToString();
            missileText.CrossFadeAlpha(1f,1f,true);
        }
    }

    public void ReloadOrb()
    {
        // Refused only when ammoOrb is exactly 4. From the starting 3, one pickup gives 7.
        if(reloOrbMount > 0 && ammoOrb!= 4 )
        {
            ammoOrb += 4;
            reloOrbMount--;
            orbText.text = ammoOrb.ToString();
            orbText.CrossFadeAlpha(1f,1f,true);
        }
    }
	
	
	//Efect When Shoot
	void Efect(){
		Instantiate(muzzlePrefab, point01.transform.position, point01.transform.rotation);
	}
}
