/*
 * Runs one level round. Start loads prefabs from Resources and builds fixed pools of five
 * instances per hazard and per warning, parents them under the Hazards object and scales them to
 * waypointScale. StartSpawning creates the player, places the orb and, depending on flags, starts
 * InvokeRepeating timers for hazards and ghosts. Each hazard coroutine picks a free pool slot,
 * shows that slot's warning for two seconds, then triggers the hazard. Slot i of every pool pairs
 * with entry i of the matching waypoint array. RestartLevel stops timers and coroutines, clears
 * ghosts, resets the pools, submits the score and opens the end panel 1.5 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour {

	private GameObject orbGO;
	private GameObject fireballGO;
	private GameObject lightningGO;
	private GameObject mushroomGO;
	private GameObject iceGO;
	private GameObject warningFireGO;
	private GameObject warningIceGO;
	private GameObject warningMushroomGO;
	private GameObject warningLightningGO;
	private GameObject characterGO;
	private GameObject ghostGO;
	private GameObject ghostPacManGO;

	private Orb orbInstance;
	/// <summary>
	/// Each pool holds exactly five instances. The loops index pools by the waypoint arrays' Length
	/// and by a fixed count of five, so the waypoint arrays must also hold five entries each.
	/// </summary>
	private FireballExplosion[] fireBallInstance = new FireballExplosion [5];
    private LightningExplosion[] lightningInstance = new LightningExplosion[5];
    private IceHazard[] iceInstance = new IceHazard[5];
    private Mushroom[] mushroomInstance = new Mushroom[5];

    private Warning[] warningFireInstance = new Warning[5];
    private Warning[] warningIceInstance = new Warning[5];
    private Warning[] warningMushroomInstance = new Warning[5];
    private Warning[] warningLightningInstance = new Warning[5];

    /// <summary>
    /// Each ghost list grows by one per timer tick and is emptied only in StopEverything, which
    /// also destroys the ghost objects.
    /// </summary>
    private List<GhostController> ghosts = new List<GhostController>();
    private List<GhostPacManStyle> ghostsPacMan = new List<GhostPacManStyle>();
    /// <summary>
    /// Filled through RegisterTeleporter. Every registered portal is reset when the level stops.
    /// </summary>
    private List<TeleportationPortal> teleporters = new List<TeleportationPortal>();

    public CharController Player;
    public Waypoint startingWaypoint;

    public Transform ghostSpawnPosition;
    public Waypoint ghostSpawnWaypoint;
    public Transform hazardsParent;
    private Transform ghostsParent;
    public Transform portalsParent;

    public Waypoint[] fireballWaypoints = new Waypoint[5];
    /// <summary>
    /// These are plain positions rather than waypoints. They set each mushroom's position once at
    /// Start and each mushroom warning's localPosition.
    /// </summary>
    public Vector3[] mushroomWaypoints = new Vector3[5];
    public Waypoint[] iceWaypoints = new Waypoint[5];
    public Waypoint[] lightningWaypoints = new Waypoint[5];

    /// <summary>
    /// SpawnHazard tests these flags in the order ice, lightning, mushroom, fireball, and the first
    /// one set wins. For example, onlyIce overrides the other three.
    /// </summary>
    public bool onlyIce;
	public bool onlyMushroom;
	public bool onlyLightning;
	public bool onlyFireball;
    /// <summary>
    /// Read when ghosts start spawning and again in StopEverything to choose which ghost list to
    /// destroy, so it must keep the same value between StartSpawning and RestartLevel.
    /// </summary>
    public bool pacManMode;

    public bool spawnGhosts = true;
	public bool spawnHazards = true;

	/// <summary>
	/// These are seconds: the first delay and the repeat interval passed to InvokeRepeating in
	/// StartSpawning. With the defaults, hazards fire at 2.5, 3.5, 4.5 s and so on, and ghosts at
	/// 10, 20, 30 s.
	/// </summary>
	public float firstGhostTime = 10.0f;
	public float restGhostsTime = 10.0f;
	public float firstHazardTime = 2.5f;
	public float restHazardsTime = 1.0f;

    public bool gameEnded = true;
    public Transform waypointScale;

    public FPSDisplay fpsDisplay;

    // Use this for initialization
    private void Start () {
        Game.Manager.LevelManager = this;
        // Requires scene objects named Hazards and Ghosts; otherwise GameObject.Find returns null
        // and .transform throws. The assignment also overwrites the public hazardsParent field.
        hazardsParent = GameObject.Find("Hazards").transform;
        ghostsParent = GameObject.Find("Ghosts").transform;

        // If a path doesn't resolve, Resources.Load returns null and the matching Instantiate
        // below throws.
        orbGO = Resources.Load<GameObject>("Prefabs/Orb");
        fireballGO = Resources.Load<GameObject>("Prefabs/FireBlast");
        lightningGO = Resources.Load<GameObject>("Prefabs/LightningBlast");
        iceGO = Resources.Load<GameObject>("Prefabs/Ice");
        mushroomGO = Resources.Load<GameObject>("Prefabs/Mushroom");
        warningFireGO = Resources.Load<GameObject>("Prefabs/WarningFire");
        warningIceGO = Resources.Load<GameObject>("Prefabs/WarningIce");
		warningMushroomGO = Resources.Load<GameObject>("Prefabs/WarningMushroom");
		warningLightningGO = Resources.Load<GameObject>("Prefabs/WarningLightning");


		characterGO = Resources.Load<GameObject>("Prefabs/Character");
		ghostGO = Resources.Load<GameObject>("Prefabs/Ghost");
		ghostPacManGO = Resources.Load<GameObject>("Prefabs/GhostPacMan");

        // A single orb is created and reused for the whole session. It stays hidden until
        // StartSpawning.
        orbInstance = Instantiate(orbGO).GetComponent<Orb>();
	    orbInstance.gameObject.SetActive(false);

        // Warnings start inactive and are activated one slot at a time by the spawn coroutines.
        for (int i = 0; i < 5; i++) {
            warningFireInstance[i] = Instantiate(warningFireGO).GetComponent<Warning>();
            warningIceInstance[i] = Instantiate(warningIceGO).GetComponent<Warning>();
            warningLightningInstance[i] = Instantiate(warningLightningGO).GetComponent<Warning>();
            warningMushroomInstance[i] = Instantiate(warningMushroomGO).GetComponent<Warning>();

		    warningFireInstance[i].transform.SetParent(hazardsParent);
		    warningIceInstance[i].transform.SetParent(hazardsParent);
		    warningLightningInstance[i].transform.SetParent(hazardsParent);
		    warningMushroomInstance[i].transform.SetParent(hazardsParent);

            warningFireInstance[i].gameObject.SetActive(false);
            warningIceInstance[i].gameObject.SetActive(false);
			warningLightningInstance[i].gameObject.SetActive(false);
			warningMushroomInstance[i].gameObject.SetActive(false);
        }

        // Only the ice instances are deactivated here. Fireball, lightning and mushroom instances
        // keep whatever active state the prefab has.
        for (int i = 0; i < 5; i++) {
            fireBallInstance[i] = Instantiate(fireballGO).GetComponent<FireballExplosion>();
            fireBallInstance[i].transform.SetParent(hazardsParent);
		    lightningInstance[i] = Instantiate(lightningGO).GetComponent<LightningExplosion>();
            lightningInstance[i].transform.SetParent(hazardsParent);
            iceInstance[i] = Instantiate(iceGO).GetComponent<IceHazard>();
            iceInstance[i].transform.SetParent(hazardsParent);
            iceInstance[i].gameObject.SetActive(false);
		    mushroomInstance[i] = Instantiate(mushroomGO).GetComponent<Mushroom>();
		    mushroomInstance[i].transform.SetParent(hazardsParent);
		    // This class places mushrooms here once and never moves them afterward.
		    mushroomInstance[i].transform.position = mushroomWaypoints[i];
		}

        // Scaling the parents after parenting rescales every pooled hazard, warning and portal
        // with them. The orb has no parent, so it gets its own scale of 1.5 times waypointScale.
        hazardsParent.transform.localScale = waypointScale.localScale;
        orbInstance.transform.localScale = waypointScale.localScale*1.5f;
        portalsParent.transform.localScale = waypointScale.localScale;
	}
    
    /// <summary>
    /// Duplicate registrations aren't filtered out, so a portal added twice is reset twice.
    /// </summary>
    public void RegisterTeleporter(TeleportationPortal teleporter) {
        teleporters.Add(teleporter);
    }

	private void SpawnGhosts () {
        ghosts.Add(Instantiate(ghostGO).GetComponent<GhostController>());
	    // The element at Count - 1 is the ghost just added.
	    ghosts[ghosts.Count - 1].transform.position = ghostSpawnPosition.position;
	    ghosts[ghosts.Count - 1].transform.SetParent(ghostsParent);
        ghosts[ghosts.Count - 1].transform.localScale = waypointScale.localScale;
    }

    private void SpawnPacmanGhosts() {
        ghostsPacMan.Add(Instantiate(ghostPacManGO).GetComponent<GhostPacManStyle>());
        // The waypoint and the position are set together so the ghost starts exactly on
        // ghostSpawnWaypoint.
        ghostsPacMan[ghostsPacMan.Count - 1].curWaypoint = ghostSpawnWaypoint;
        ghostsPacMan[ghostsPacMan.Count - 1].transform.position = ghostSpawnWaypoint.transform.position;
        ghostsPacMan[ghostsPacMan.Count - 1].transform.SetParent(ghostsParent);
    }

    private void SpawnCharacter() {
        // Each call replaces Player with a fresh instance placed on startingWaypoint.
        Player = Instantiate(characterGO).transform.GetComponent<CharController>();
		Player.curWaypoint = startingWaypoint;
        Player.transform.position = startingWaypoint.transform.position;
        Player.transform.localScale = waypointScale.localScale;
    }

    public void SpawnOrb() {
        // Cancelling and then restarting its own 10-second repeat means every call, whether from
        // the timer or from elsewhere, restarts the countdown before the orb moves again.
        CancelInvoke("SpawnOrb");
        Waypoint randomWaypoint;
        // Retries random picks until it gets a waypoint with no ice, no portal and not under the
        // player. At least one such waypoint must exist for the loop to end, and Player must
        // already be set.
        while (true) {
            randomWaypoint = Game.Manager.WaypointManager.GetRandomWaypoint();
            if (!randomWaypoint.HasIce() && !randomWaypoint.hasPortal && randomWaypoint != Player.curWaypoint)
                break;
        }
        InvokeRepeating("SpawnOrb", 10.0f, 10.0f);
        randomWaypoint.AddOrb();
		orbInstance.transform.position = randomWaypoint.transform.position + Vector3.forward*0.5f;
        // The orb's sorting order comes from its new position.
        LayerSetter.SetLayer(orbInstance.GetSprite());
    }

	private void SpawnHazard () {
        if (onlyIce)
            StartCoroutine(SpawnIce());
		else if (onlyLightning)
			StartCoroutine(SpawnLightning());
		else if (onlyMushroom)
			StartCoroutine(SpawnMushroom());
		else if (onlyFireball)
            StartCoroutine(SpawnFireball());
        else {
            // Integer Random.Range excludes the maximum, so rnd is 1 to 4 with equal odds and the
            // default case never runs.
            int rnd = UnityEngine.Random.Range(1, 5);
            switch (rnd) {
                case (1):
                    StartCoroutine(SpawnFireball());
                    break;
                case (2):
                    StartCoroutine(SpawnLightning());
                    break;
                case (3):
                    StartCoroutine(SpawnIce());
                    break;
                case (4):
                    StartCoroutine(SpawnMushroom());
                    break;
                default:
                    break;
            }
        }
	}

    private IEnumerator SpawnIce() {
        // A slot is free only when its waypoint has no ice and no reservation. SetWillHaveIce
        // reserves the slot before the two-second wait, so a second call during the warning can't
        // pick it.
        List<int> indices = new List<int>();
		for (int i = 0; i < iceWaypoints.Length; i++) {
            if (!iceWaypoints[i].HasIce() && !iceWaypoints[i].WillHaveIce())
                indices.Add(i);
	    }
        // The fireball fallback passes false, so a full fireball pool can't send control back
        // here. The longest chain is lightning or mushroom, then fireball, then ice, then
        // fireball(false), then stop.
        if (indices.Count == 0) {
            StartCoroutine(SpawnFireball(false));
            yield break;
        }

		// randomIndex indexes the list, not the pool. For example, with free slots {0, 3, 4} and
		// randomIndex 1, slot 3 is used.
		var randomIndex = UnityEngine.Random.Range(0, indices.Count);
	    iceInstance[indices[randomIndex]].curWaypoint = iceWaypoints[indices[randomIndex]];
		iceInstance[indices[randomIndex]].transform.position = iceWaypoints[indices[randomIndex]].transform.position + Vector3.forward;
	    iceWaypoints[indices[randomIndex]].SetWillHaveIce();
	    // The warning is layered from the ice waypoint's y because it is drawn at that waypoint.
	    LayerSetter.SetLayer(iceInstance[indices[randomIndex]].curWaypoint, warningIceInstance[indices[randomIndex]].GetSprite());
		warningIceInstance[indices[randomIndex]].transform.position = iceInstance[indices[randomIndex]].curWaypoint.transform.position;
        warningIceInstance[indices[randomIndex]].gameObject.SetActive(true);
        warningIceInstance[indices[randomIndex]].ShowAnim();

		yield return new WaitForSeconds(2.0f);
	    // AddIce runs only after the warning ends, so HasIce on the waypoint turns true when the
	    // ice appears. Apart from StopEverything, this class never clears a slot's ice.
	    iceWaypoints[indices[randomIndex]].AddIce();
		warningIceInstance[indices[randomIndex]].HideAnim();
	    LayerSetter.SetLayer(iceInstance[indices[randomIndex]].curWaypoint, iceInstance[indices[randomIndex]].GetSprite());
        iceInstance[indices[randomIndex]].gameObject.SetActive(true);
        iceInstance[indices[randomIndex]].Show();
	}

    /// <summary>
    /// toBeExploded marks a slot busy from the start of its warning. When all five are busy, ice is
    /// tried instead, unless this call is ice's own fallback.
    /// </summary>
    private IEnumerator SpawnFireball(bool fallBackToIce = true) {
        List<int> indices = new List<int>();
        for (int i = 0; i < fireballWaypoints.Length; i++) {
            if (!fireBallInstance[i].toBeExploded)
                indices.Add(i);
        }

        // Ice's own fallback calls with false, so when both pools are full the chain stops here.
        if (indices.Count == 0) {
            if (fallBackToIce)
                StartCoroutine(SpawnIce());
            yield break;
        }

        var randomIndex = UnityEngine.Random.Range(0, indices.Count);
        fireBallInstance[indices[randomIndex]].currentWaypoint = fireballWaypoints[indices[randomIndex]];
        // The flag is set before the wait so overlapping calls skip this slot. This class clears
        // it only in StopEverything.
        fireBallInstance[indices[randomIndex]].toBeExploded = true;
        LayerSetter.SetLayer(fireballWaypoints[indices[randomIndex]], warningFireInstance[indices[randomIndex]].GetSprite());
        warningFireInstance[indices[randomIndex]].transform.position = fireballWaypoints[indices[randomIndex]].transform.position;
        warningFireInstance[indices[randomIndex]].gameObject.SetActive(true);
        warningFireInstance[indices[randomIndex]].ShowAnim();

        yield return new WaitForSeconds(2.0f);
        warningFireInstance[indices[randomIndex]].HideAnim();
        // The fireball moves to its waypoint only after the warning, right before Explode.
        fireBallInstance[indices[randomIndex]].transform.position = fireBallInstance[indices[randomIndex]].currentWaypoint.transform.position;
        fireBallInstance[indices[randomIndex]].gameObject.SetActive(true);
        fireBallInstance[indices[randomIndex]].Explode();
    }

    private IEnumerator SpawnLightning() {
        List<int> indices = new List<int>();
        for (int i = 0; i < lightningWaypoints.Length; i++) {
            if (!lightningInstance[i].toBeExploded)
                indices.Add(i);
        }
        // When all five slots are busy, this falls back to a fireball, which may in turn try ice.
        if (indices.Count == 0) {
            StartCoroutine(SpawnFireball());
            yield break;
        }

        var randomIndex = UnityEngine.Random.Range(0, indices.Count);
        lightningInstance[indices[randomIndex]].currentWaypoint = lightningWaypoints[indices[randomIndex]];
        lightningInstance[indices[randomIndex]].toBeExploded = true;
        LayerSetter.SetLayer(lightningWaypoints[indices[randomIndex]], warningLightningInstance[indices[randomIndex]].GetSprite());
        warningLightningInstance[indices[randomIndex]].transform.position = lightningWaypoints[indices[randomIndex]].transform.position;
        warningLightningInstance[indices[randomIndex]].gameObject.SetActive(true);
        warningLightningInstance[indices[randomIndex]].ShowAnim();

        yield return new WaitForSeconds(2.0f);
        warningLightningInstance[indices[randomIndex]].HideAnim();
        lightningInstance[indices[randomIndex]].transform.position = lightningInstance[indices[randomIndex]].currentWaypoint.transform.position;
        lightningInstance[indices[randomIndex]].gameObject.SetActive(true);
        lightningInstance[indices[randomIndex]].Explode();
    }

    private IEnumerator SpawnMushroom() {
        List<int> indices = new List<int>();
        for (int i = 0; i < mushroomWaypoints.Length; i++) {
            if (!mushroomInstance[i].toBeExploded)
                indices.Add(i);
        }

        if (indices.Count == 0) {
            StartCoroutine(SpawnFireball());
            yield break;
        }

        var randomIndex = UnityEngine.Random.Range(0, indices.Count);
        // Uses fixed order 10, the highest value LayerSetter assigns, instead of layering by
        // position.
        warningMushroomInstance[indices[randomIndex]].GetSprite().sortingOrder = 10;
        // Set as localPosition under hazardsParent, whereas the other warnings get world
        // positions.
        warningMushroomInstance[indices[randomIndex]].transform.localPosition = mushroomWaypoints[indices[randomIndex]];
        warningMushroomInstance[indices[randomIndex]].gameObject.SetActive(true);
        warningMushroomInstance[indices[randomIndex]].ShowAnim();
        // The flag is set before the wait. This class never clears a mushroom's flag,
        // StopEverything included.
        mushroomInstance[indices[randomIndex]].toBeExploded = true;

        yield return new WaitForSeconds(2.0f);
        warningMushroomInstance[indices[randomIndex]].HideAnim();
        // The mushroom isn't repositioned; it appears where Start placed it.
        mushroomInstance[indices[randomIndex]].gameObject.SetActive(true);
        mushroomInstance[indices[randomIndex]].Explode();
    }

    public void RestartLevel() {
        // Timers and coroutines stop first, so no queued spawn fires and no coroutine resumes past
        // its two-second wait after the pools are reset.
        CancelInvoke();
        StopAllCoroutines();
        StopEverything();
    }

    private void StopEverything() {
        gameEnded = true;
        // Only the list matching the current mode is destroyed and cleared.
        if (pacManMode) {
            foreach (var ghost in ghostsPacMan)
                Destroy(ghost.gameObject);
            ghostsPacMan.Clear();

        }
        else {
            foreach (var ghost in ghosts)
                Destroy(ghost.gameObject);
            ghosts.Clear();
        }

        for (int i = 0; i < 5; i++) {
            iceInstance[i].gameObject.SetActive(false);
            fireBallInstance[i].gameObject.SetActive(false);
            fireBallInstance[i].toBeExploded = false;

		    mushroomInstance[i].Hide();

            lightningInstance[i].toBeExploded = false;
            lightningInstance[i].gameObject.SetActive(false);

            orbInstance.gameObject.SetActive(false);
            // Clears ice, the ice reservation and any orb mark on the five ice waypoints, so
            // iceWaypoints must hold five entries.
            iceWaypoints[i].RemoveIce();
            iceWaypoints[i].RemoveWillHaveIce();
            iceWaypoints[i].RemoveOrb();

            warningFireInstance[i].HideAnim();
            warningIceInstance[i].HideAnim();
			warningLightningInstance[i].HideAnim();
			warningMushroomInstance[i].HideAnim();
		}

        foreach (var teleporter in teleporters) {
            teleporter.CancelInvoke();
            // Each portal's pending invokes are cancelled and it is left active for the next
            // round.
            teleporter.isActive = true;
        }
        Game.Manager.MenuManager.scorePanel.SubmitScore(); //scorePanel
        // This is scheduled after RestartLevel's CancelInvoke, so that call doesn't cancel it. It
        // runs on scaled time, so a paused game delays it.
        Invoke("SmallDelay", 1.5f);
	}

    private void SmallDelay() {
		Game.Manager.MenuManager.endGamePanel.ShowEndGamePanel();
	}

	public void PauseGame() {
		// A timeScale of 0 freezes Invoke timers and WaitForSeconds, so pending spawns and
		// warnings continue from where they stopped on unpause. Update still runs.
		Time.timeScale = 0f;
    }

	public void UnpauseGame() {
		Time.timeScale = 1f;
	}

    public void StartSpawning() {
        Game.Manager.MenuManager.scorePanel.ClearScore(); //score panel
        gameEnded = false;
        // SpawnCharacter must run before SpawnOrb, because SpawnOrb reads Player.curWaypoint.
        SpawnCharacter();
	    orbInstance.gameObject.SetActive(true);
        SpawnOrb();
        if (spawnHazards)
            InvokeRepeating("SpawnHazard", firstHazardTime, restHazardsTime);
        if (spawnGhosts) {
            if (pacManMode)
                InvokeRepeating("SpawnPacmanGhosts", firstGhostTime, restGhostsTime);
            else
                InvokeRepeating("SpawnGhosts", firstGhostTime, restGhostsTime);

            
        }
    }
}
