using UnityEngine;
using Assets.MelsalioAssets.Scripts.Data;

/// <summary>
/// Base class sharing static player, camera, pause and slow-motion state across every subclass.
/// Each derived Start hides this one, so setup here runs only on objects of this exact class.
/// </summary>
public class Util : MonoBehaviour
{
    protected static PlayerController player;
    protected static MainCameraBehavior mainCamera;

    protected internal static bool paused;
    protected static bool cinimaticPause;

    protected static bool slowmo;
    protected static bool slowermo;

    protected static XMLReader xmlReader;
    protected static SavePointManager savePointManager;

    // Use this for initialization
    void Start ()
    {
        player = FindObjectOfType<PlayerController>();
        mainCamera = FindObjectOfType<MainCameraBehavior>();
        // Requires SavePointManager on the same GameObject as this Util.
        savePointManager = gameObject.GetComponent<SavePointManager>();
        xmlReader = XMLReader.Instance;
        // The reader is initialised here; InitializeUtilTools relies on saveFileList being loaded.
        xmlReader.Init();
    }

    public void InitializeUtilTools(int SaveStateID)
    {
        player = FindObjectOfType<PlayerController>();
        mainCamera = FindObjectOfType<MainCameraBehavior>();

        string locationvalue = string.Empty;
        // If the save has no "location" entry, TryGetValue leaves null and SpawnHere falls back to
        // the default point.
        xmlReader.saveFileList[SaveStateID].TryGetValue("location", out locationvalue);
        savePointManager.SpawnHere(locationvalue);
    }

	// Update is called once per frame
	void Update () 
    {
        
	}

    /// <summary>
    /// Called by LevelSwitch Script. Grabs the Instance of the PlayerController and MainCameraBehavior. <para />
    /// Temporary implementation for the switching scenes
    /// </summary>
    /// <param name="levelNum"></param>
    public void LoadLevel(int levelNum)
    {
        player = FindObjectOfType<PlayerController>();
        mainCamera = FindObjectOfType<MainCameraBehavior>();
    }

    /// <summary>
    /// Will instantiate a ProjectileBehavior of Type <code>ProjectileBehavior/subclasses</code>.
    /// </summary>
    /// <typeparam name="T">Must be of type <code>ProjectileBehavior/subclasses</code></typeparam>
    /// <param name="t"> instance of the Projectile being instantiated </param>
    /// <param name="pos"> position the Projectile will be instantiated on</param>
    /// <param name="angle"> Euler angle that the instantiated projectile will be facing</param>
    /// <param name="speed"> X and Y velocities that the instantiated projectile will have/param>
    /// <returns></returns>
    public ProjectileBehavior FireProjectile<T>(T t, Vector3 pos, float angle, Vector2 speed) where T : ProjectileBehavior
    {
        // Rotates about z by 'angle' degrees, the only axis that matters in 2D.
        var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // Instantiate clones the given projectile prefab and returns the copy.
        var projectile = (ProjectileBehavior)Instantiate(t, pos, rotation);        
        projectile.speed = speed;
        return projectile;
    }

    /// <summary>
    /// Will instantiate a ProjectileBehavior of Type <code>ProjectileBehavior/subclasses</code>.
    /// </summary>
    /// <typeparam name="T">Must be of type <code>ProjectileBehavior/subclasses</code></typeparam>
    /// <param name="t"> instance of the Projectile being instantiated </param>
    /// <param name="pos"> position the Projectile will be instantiated on</param>
    /// <param name="angle"> Euler angle that the instantiated projectile will be facing</param>
    /// <returns></returns>
    public ProjectileBehavior FireProjectile<T>(T t, Vector3 pos, float angle) where T : ProjectileBehavior
    {
        var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        return (ProjectileBehavior)Instantiate(t, pos, rotation);
    }

    /// <summary>
    /// Will instantiate a ProjectileBehavior of Type <code>ProjectileBehavior/subclasses</code>.
    /// </summary>
    /// <typeparam name="T">Must be of type <code>ProjectileBehavior/subclasses</code></typeparam>
    /// <param name="t"> instance of the Projectile being instantiated </param>
    /// <param name="pos"> position the Projectile will be instantiated on</param>
    /// <param name="rot"> Euler angle that the instantiated projectile will be facing</param>
    /// <param name="speed"> X and Y velocities that the instantiated projectile will have/param>
    /// <returns></returns>
    public ProjectileBehavior FireProjectileFromEmitter<T>(T t, Vector3 pos, Quaternion rot, Vector2 speed) where T : ProjectileBehavior
    {
        // Casting to T keeps the caller's subclass until the return widens it to
        // ProjectileBehavior.
        var projectile = (T)Instantiate(t, pos, rot);
        projectile.speed = speed;
        return projectile;
    }

    /// <summary>
    /// Will instantiate a ProjectileBehavior of Type <code>ProjectileBehavior/subclasses</code>.
    /// </summary>
    /// <typeparam name="T">Must be of type <code>ProjectileBehavior/subclasses</code></typeparam>
    /// <param name="t"> instance of the Projectile being instantiated </param>
    /// <param name="pos"> position the Projectile will be instantiated on</param>
    /// <param name="rot"> Euler angle that the instantiated projectile will be facing</param>
    /// <returns></returns>
    public ProjectileBehavior FireProjectileFromEmitter<T>(T t, Vector3 pos, Quaternion rot) where T : ProjectileBehavior
    {
        return (T)Instantiate(t, pos, rot);
    }

    /// <summary>
    /// Pausing funcitonality. Turns off player controls and player/npc animations
    /// </summary>
    /// <param name="p"></param>
    public void PauseGameState(bool p)
    {
        // Sets the shared paused flag that AOE FixedUpdate checks, and pauses or resumes the
        // player's animation and controls with it.
        paused = p;
        player.animScript.Pause(p);

        player.PlayerPause(p);
    }

    /// <summary>
    /// funcitonality temporary for prototype. Will need refactoring for the final build.
    /// </summary>
    public void SlowMoDebug()
    {
        // Each call steps through 0.5, then 0.25, then back to 1 time scale. Both flags are reset
        // together on the third call.
        if (slowmo == false)
        {
            Time.timeScale = .50f;
            slowmo = true;
            Debug.Log("slow-mo: " + slowmo);
        }
        else if (slowermo == false)
        {
            Time.timeScale = .25f;
            slowermo = true;
            Debug.Log("slower-mo: " + slowermo);
        }
        else
        {
            Time.timeScale = 1f;
            slowermo = false;
            slowmo = false;
        }
    }

}
