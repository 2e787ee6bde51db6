/*
 * Runs one round of a planet-defence game: it spawns space objects on a timer, lets touches place
 * black holes or raise a shield, drains and recharges population, and ends the round when
 * population drops below zero. updateCamera drives every scripted camera move from real time, so a
 * move keeps going while setPaused has stopped game time. When a move finishes, updateCamera
 * unpauses the game, loads another scene or starts destroyEarth. Update freezes all game logic
 * while paused or during the intro. serialise flattens the round into the PlayerPrefs key "pref1",
 * loadLastGame restores it once, and OnGUI draws the HUD slid by guiTransition.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class GameController : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cast back by getInstance, so it holds the most recently awakened
	/// controller.
	/// </summary>
	public static System.Object singletonInstance;
	
	/// <summary>
	/// cameraBaseTransition is raw progress from 0 to 1 in real time; cameraTransition is its
	/// smoothstep-eased value, used for every lerp.
	/// </summary>
	private CameraTransitionState cameraState;
	private float cameraBaseTransition;
	private float cameraTransition;
	/// <summary>
	/// At 0 the HUD is in place and at 1 it is off screen; OnGUI multiplies it into each element's
	/// Y offset.
	/// </summary>
	private float guiTransition;
	private float gameOverGuiTransition;
	
	private bool paused;
	
	public bool gameIsOver;
	
	public static HomePlanet homePlanet;
	public static Clouds cloudsInstance;
	
	private Transform shieldIconInstance;
	
	/// <summary>
	/// Population in billions, as the HUD shows it; it starts at startPopulation and ends the round
	/// when it falls below zero.
	/// </summary>
	private float population;
	private float survivalTime;
	/// <summary>
	/// Visual damage from 0 to 1, fed to the planet and cloud materials; no code here lowers it.
	/// </summary>
	private float planetDestruction;
	
	public Transform[] destroyOnGameOver;
	
	private const float startPopulation = 10;
	public static float populationRechargePerMinute = 0.5f;
	public static float shieldRechargeTime = 60;
	
	/// <summary>
	/// Entry i of difficultyChangeTimes and entry i of difficultyCoefficients describe the same
	/// phase. Both arrays hold 17 entries, and Update wraps the index using the length of the times
	/// array.
	/// </summary>
	private int[] difficultyChangeTimes = new int[] { 20, 25, 15, 20, 25, 15, 20, 25, 10, 5, 20, 25, 15, 20, 25, 10, 5}; // How long (survivalTime) to wait before changing difficulty again
	private float[] difficultyCoefficients = new float[] { 1.0f, 1.0f, 0.0f, 0.75f, 1.0f, 1.25f, 0.75f, 1.0f, 0.25f, 5.0f, 0.75f, 1.0f, 1.25f, 0.75f, 1.0f, 0.0f, 10.0f }; // Difficulty fraction function * every change
	
	/// <summary>
	/// UnityScript Arrays of live BlackHole and SpaceObject instances; serialise, clearWorld and
	/// pruneArrays walk them by index.
	/// </summary>
	public Array blackHoles;
	public Array spaceObjects;
	
	/// <summary>
	/// Seconds left until the next spawn; it is reset to emitRate each time it reaches zero.
	/// </summary>
	private float nextEmit;
	private float emitRate;
	
	private int currentDifficultyLevel;
	private float difficultyChangeTimer;
	private float baseDifficulty;
	
	/// <summary>
	/// Seconds since the shield was last used; the shield can be raised again once this reaches
	/// shieldRechargeTime.
	/// </summary>
	private float shieldTimer;
	
	
	/// <summary>
	/// Camera pose during play: at height 15 with pitch 90 it looks straight down, which is why
	/// checkClickOrTouch projects touches 15 units deep.
	/// </summary>
	public static Vector3 camGamePos = new Vector3(5.0f, 15.0f, 0);
	public static Quaternion camGameRot = Quaternion.Euler(90.0f, 270.0f, 270);
	public static int camGameFov = 50;
	
	public static Vector3 camGameoverPos = new Vector3(5.0f, 5.0f, 0);
	public static Quaternion camGameoverRot = Quaternion.Euler(45.0f, 270.0f, 270.0f);
	public static int camGameoverFov = 70;
	
	public static Vector3 camMenuPos = new Vector3(5.0f, 15.0f, 0);
	public static Quaternion camMenuRot = Quaternion.Euler(0, 270.0f, 270);
	public static int camMenuFov = 60;
	public static float camSpeed = 1.0f;
	
	public static float camPosThreshold = 0.01f;
	public static float camRotThreshold = 0.2f;
	
	/// <summary>
	/// Makes the high-score sound play only once per round.
	/// </summary>
	bool hadHighScore = false;
	
	public InGameMenu inGameMenu;
	
	public SpaceObject asteroid;
	public SpaceObject flamingAsteroid;
	public SpaceObject iceAsteroid;
	public SpaceObject shardAsteroid;
	
	public SpaceObject explosiveBarrel;
	
	public BlackHole blackHole;
	public Transform crossPrefab;
	public Transform shieldPrefab;
	public Transform shieldIconPrefab;
	
	public Transform earthExplosion;
	public Transform earthExplosionRing;
	public Transform shockwave;
	
	public GUIText gameOver;
	
	public float highScoreFlashTimer;

	public void Awake() {
		// Awake runs before any Start, so other components can call getInstance from their own
		// Start.
		singletonInstance = this;
	}
	
	public static GameController getInstance() {
		return (GameController)singletonInstance;
	}
	
	/// <summary>
	/// Order matters: the arrays must exist before clearWorld and loadLastGame use them, and the
	/// HUD objects must be built before the first OnGUI.
	/// </summary>
	public void Start () {
		// Takes the first HomePlanet and the first Clouds found, so the scene needs at least one
		// of each.
		Object[] planets = FindObjectsOfType(typeof(HomePlanet));
		homePlanet = (HomePlanet)planets[0];

		Object[] clouds = FindObjectsOfType(typeof(Clouds));
		cloudsInstance = (Clouds)clouds[0];
		
		blackHoles = new Array();
		spaceObjects =  new Array();
		
		currentDifficultyLevel = 0;
		difficultyChangeTimer = 0;
		
		// Created once and reused; updateShieldIcon only changes its material colour and its
		// scale.
		shieldIconInstance = (Transform)Instantiate(shieldIconPrefab, new Vector3(0.6f, 2, 0), Quaternion.identity);

		startCameraTransition(CameraTransitionState.Intro);
		
		population = startPopulation;
		shieldTimer = 0;
		emitRate = 1.0f;
		nextEmit = 0.5f;
		survivalTime = 0;
		planetDestruction = 0;
		
		gameIsOver = false;
		
		updatePlanetMaterials();
		// highscore is read once here; OnGUI uses it to place the years label and to decide when
		// HIGH SCORE shows.
		highscore = GameplayStatistics.highScore;
		
		
		
		// Runs before loading so that a restored game starts from empty lists.
		clearWorld();
		
		GameplayStatistics.newGame();
		
		// LOAD GAME HERE
		loadLastGame();
		
		// Keeps game time stopped until the intro camera move ends; updateCamera still runs
		// because it uses real time.
		setPaused(true);
		
		updateShieldIcon();
		
		// Seeds the real-time clock so that the first updateCamera frame does not see the whole
		// time since launch.
		lastFrameTime = Time.realtimeSinceStartup;
		
		// The HUD starts off screen, and the intro slides it in.
		guiTransition = 1;
		
		timelineImage = new GUIImage(0.5f, 1.0f, timelineTexture[0], timelineTexture[1], GUIRect.ALIGN_CENTER);
		
		pauseImage = new GUIImage(0.995f, 0.0f, pauseButtonTextures[0], pauseButtonTextures[1], GUIRect.ALIGN_TOP_RIGHT);
		
		populationLabel = new GUILabel(0.005f, 0.0f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_TOP_LEFT, false);
		yearsLabel = new GUILabel(0.1f, 1.0f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_BOTTOM_RIGHT, false);
		loadingLabel = new GUILabel(0.5f, 0.5f, GlobalController.getInstance().getBigFont(), GUIRect.ALIGN_CENTER, false);
		highScoreLabel = new GUILabel(0.99f, 0.95f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_BOTTOM_RIGHT, false);
	}
	
	
	/// <summary>
	/// Every transition except the one to game over pauses game time. Resetting progress to 0 means
	/// any call restarts the move from its first pose.
	/// </summary>
	public void startCameraTransition(CameraTransitionState transitionState) {
		if(transitionState != CameraTransitionState.ToGameOverFromPlaying) {
			setPaused(true);
		}
		Debug.Log("startCameraTransition("+transitionState+")");
		cameraState = transitionState;
		cameraBaseTransition = 0;
	}
	
	/// <summary>
	/// Eases x between min and max: x 0.5 returns 0.5 and x 0.25 returns 0.15625. It does not
	/// clamp, so callers must keep x in range.
	/// </summary>
	public float smoothstep(float min, float max, float x) {
    	float f = (x-min)/(max-min);
    	return f * f * (3.0f - 2.0f * f);
	}
	
	private float lastFrameTime;
	public void updateCamera() {
		// Time.deltaTime is 0 while Time.timeScale is 0, so real time is used to let camera moves
		// progress during a pause.
		float frameTime = Time.realtimeSinceStartup - lastFrameTime;
		lastFrameTime = Time.realtimeSinceStartup;
		
		// lastFrameTime has already been updated above, so the next move starts without a jump.
		if(cameraState == CameraTransitionState.Static) return;
		
		// At 0.75 per second, a move lasts about 1.33 seconds of real time.
		cameraBaseTransition += 0.75f*frameTime;
		cameraTransition = smoothstep(0, 1, cameraBaseTransition);
		
		if(cameraBaseTransition >= 1) {
			// Unpauses first; the branches below may pause again.
			setPaused(false);
			cameraBaseTransition = 1;
			switch(cameraState) {
			case CameraTransitionState.Static:
				break;
			case CameraTransitionState.Intro:
				// Switching to Static pauses again. Then "pref6" decides: a value of 1 opens the
				// in-game menu and stays paused, and anything else resumes play.
				startCameraTransition(CameraTransitionState.Static);
				// INGAMEMENU SET
				if(PlayerPrefs.HasKey("pref6") && (PlayerPrefs.GetInt("pref6") == 1)) {
					setupInGameMenu();
				}
				// \ INGAMEMENU SET
				if(PlayerPrefs.HasKey("pref6") && (PlayerPrefs.GetInt("pref6") == 1)) {
					setPaused(true);
				} else {
					setPaused(false);
				}
				break;
			case CameraTransitionState.ToGameOverFromPlaying:
				startCameraTransition(CameraTransitionState.Static);
				// Switching to Static on the line above paused game time, and destroyEarth waits
				// with WaitForSeconds, which runs on scaled time, so time must be resumed.
				setPaused(false);
				StartCoroutine(destroyEarth());
				break;
			// The remaining states end by loading another scene.
			case CameraTransitionState.ToMainMenuFromGameOver:
				Application.LoadLevel("MainMenu");
				break;
			case CameraTransitionState.ToMainMenuFromPlaying:
				Application.LoadLevel("MainMenu");
				break;
			case CameraTransitionState.ToRestartFromPlaying:
				Application.LoadLevel("Impact");
				break;
			case CameraTransitionState.ToRestartFromGameOver:
				Application.LoadLevel("Impact");
				break;
			case CameraTransitionState.ToOptionsFromPlaying:
				Application.LoadLevel("Options");
				break;
			}
		}
		
		// Each state lerps camera position, rotation and field of view between two of the three
		// stored poses and sets how far the GUI has slid.
		switch(cameraState) {
			case CameraTransitionState.Static:
				return;
			case CameraTransitionState.Intro:
				Camera.main.transform.position = Vector3.Lerp(camMenuPos, camGamePos, cameraTransition);
				Camera.main.transform.rotation = Quaternion.Lerp(camMenuRot, camGameRot, cameraTransition);
				Camera.main.fieldOfView = Mathf.Lerp(camMenuFov, camGameFov, cameraTransition);
				// The intro slides the HUD in as the camera settles; the states that leave the
				// round slide it out.
				guiTransition = 1-cameraTransition;
				break;
			case CameraTransitionState.ToGameOverFromPlaying:
				Camera.main.transform.position = Vector3.Lerp(camGamePos, camGameoverPos, cameraTransition);
				Camera.main.transform.rotation = Quaternion.Lerp(camGameRot, camGameoverRot, cameraTransition);
				Camera.main.fieldOfView = Mathf.Lerp(camGameFov, camGameoverFov, cameraTransition);
				guiTransition = cameraTransition;
				gameOverGuiTransition = 1-cameraTransition;
				break;
			case CameraTransitionState.ToMainMenuFromGameOver:
				Camera.main.transform.position = Vector3.Lerp(camGameoverPos, camMenuPos, cameraTransition);
				Camera.main.transform.rotation = Quaternion.Lerp(camGameoverRot, camMenuRot, cameraTransition);
				Camera.main.fieldOfView = Mathf.Lerp(camGameoverFov, camMenuFov, cameraTransition);
				guiTransition = cameraTransition;
				gameOverGuiTransition = cameraTransition;
				break;
			case CameraTransitionState.ToMainMenuFromPlaying:
				Camera.main.transform.position = Vector3.Lerp(camGamePos, camMenuPos, cameraTransition);
				Camera.main.transform.rotation = Quaternion.Lerp(camGameRot, camMenuRot, cameraTransition);
				Camera.main.fieldOfView = Mathf.Lerp(camGameFov, camMenuFov, cameraTransition);
				guiTransition = cameraTransition;
				break;
			case CameraTransitionState.ToRestartFromPlaying:
				Camera.main.transform.position = Vector3.Lerp(camGamePos, camMenuPos, cameraTransition);
				Camera.main.transform.rotation = Quaternion.Lerp(camGameRot, camMenuRot, cameraTransition);
				Camera.main.fieldOfView = Mathf.Lerp(camGameFov, camMenuFov, cameraTransition);
				guiTransition = cameraTransition;
				break;
			case CameraTransitionState.ToRestartFromGameOver:
				Camera.main.transform.position = Vector3.Lerp(camGameoverPos, camMenuPos, cameraTransition);
				Camera.main.transform.rotation = Quaternion.Lerp(camGameoverRot, camMenuRot, cameraTransition);
				Camera.main.fieldOfView = Mathf.Lerp(camGameoverFov, camMenuFov, cameraTransition);
				guiTransition = 1;
				gameOverGuiTransition = cameraTransition;
				break;
			case CameraTransitionState.ToOptionsFromPlaying:
				Camera.main.transform.position = Vector3.Lerp(camGamePos, camMenuPos, cameraTransition);
				Camera.main.transform.rotation = Quaternion.Lerp(camGameRot, camMenuRot, cameraTransition);
				Camera.main.fieldOfView = Mathf.Lerp(camGameFov, camMenuFov, cameraTransition);
				guiTransition = cameraTransition;
				break;
		}
	}
	
	private string saveString;
	
	public void saveGame() {
		// The string is kept in a field as well as written to "pref1".
		saveString = serialise();
		PlayerPrefs.SetString("pref1", saveString);
	}
	
	/// <summary>
	/// A save is restored at most once: the key is deleted after loading, and setGameOver deletes
	/// it too, so a finished round is never resumed.
	/// </summary>
	public void loadLastGame() {
		if (PlayerPrefs.HasKey("pref1")) {
			deserialise(PlayerPrefs.GetString("pref1"));
			startCameraTransition(CameraTransitionState.Intro);
			PlayerPrefs.DeleteKey("pref1");
		}
	}
	
	/// <summary>
	/// Reads the fields in exactly the order serialise writes them. Each read advances it, and the
	/// list counts tell how many entries follow.
	/// </summary>
	public void deserialise(string s) {
		
		// dehash undoes the Serialise.hash that serialise applies when saving.
		string decoded = Serialise.dehash(s);
		
		
		// Removes anything already in the world so that loaded objects are not added on top of it.
		clearWorld();
		
		string[] broken = decoded.Split(':');
		
		int it = 0;
		
		population = UnityBuiltins.parseFloat(broken[it++]);
		survivalTime = UnityBuiltins.parseFloat(broken[it++]);
		
		nextEmit = UnityBuiltins.parseFloat(broken[it++]);
		
		currentDifficultyLevel = UnityBuiltins.parseInt(broken[it++]);
		
		difficultyChangeTimer = UnityBuiltins.parseFloat(broken[it++]);
		shieldTimer = UnityBuiltins.parseFloat(broken[it++]);
		
		int arrayLength = UnityBuiltins.parseInt(broken[it++]);
		for (int i = 0; i <  arrayLength; i++) {
			// Each black hole is created from the prefab at the origin and then restores its own
			// state from one entry.
			BlackHole recon = (BlackHole)Instantiate(blackHole, Vector3.zero, Quaternion.identity);
			blackHoles.Add(recon);
			recon.deserialise(broken[it++]);
		}
		
		int spaceObjLength = UnityBuiltins.parseInt(broken[it++]);
		for(int i = 0; i < spaceObjLength; i++) {
			// A space-object entry is "type@data"; the type picks the prefab through
			// instantiateSpaceObject.
			string[] thisObj = broken[it++].Split('@');
			SpaceObject recon = instantiateSpaceObject(UnityBuiltins.parseInt(thisObj[0]));
			recon.deserialise(thisObj[1]);
			spaceObjects.Add(recon);
		}
		
	}
	
	public string serialise() {
		//The stuff is saved in an array, with items seperated by ':', except for arrays
		// For arrays, 'length:' always proceeds them
		
		pruneArrays();
		
		// Pruning just above keeps dead entries out of the save. A fresh round with no objects
		// gives "10:0:0.5:0:0:0:0:0:" before hashing.
		string ret = population + ":" + survivalTime + ":" + nextEmit + ":" + currentDifficultyLevel + ":" + difficultyChangeTimer + ":" + shieldTimer + ":";
		
		// Black Holes
		ret += blackHoles.length +":";
		for(int i = 0; i < blackHoles.length; i++) {
			ret += ((BlackHole)blackHoles[i]).serialise()+":";
		}
		
		ret += spaceObjects.length + ":";
		for(int i = 0; i < spaceObjects.length; i++) {
			SpaceObject obj = (SpaceObject)spaceObjects[i];
			ret += obj.objectType + "@" + obj.serialise()+":";
		}
		
		return Serialise.hash(ret);
	}
	
	public void OnApplicationQuit() {
		// A finished round is not saved, so the next launch starts fresh; the statistics are
		// written either way.
		if(!gameIsOver) saveGame();
		GameplayStatistics.saveToPrefs();
	}
	
	#region ObjectCreation
	
	/// <summary>
	/// randomize runs after the object is placed, and the object is added to spaceObjects so that
	/// it is saved and pruned.
	/// </summary>
	public SpaceObject spawnSpaceObject(int objectType, Vector3 position) {
		SpaceObject newObj = instantiateSpaceObject(objectType);
		
		newObj.transform.position = position;
		newObj.randomize();
		
		spaceObjects.Add(newObj);
		
		return newObj;
	}
	
	/// <summary>
	/// Maps a SpaceObject type constant to its prefab, placed at the origin; any other value
	/// returns null.
	/// </summary>
	public SpaceObject instantiateSpaceObject(int objectType) {
		if(objectType == SpaceObject.BASIC_ASTEROID)
			return (SpaceObject)Instantiate(asteroid, Vector3.zero, Quaternion.identity);
		if(objectType == SpaceObject.FIRE_ASTEROID)
			return (SpaceObject)Instantiate(flamingAsteroid, Vector3.zero, Quaternion.identity);
		if(objectType == SpaceObject.ICE_ASTEROID)
			return (SpaceObject)Instantiate(iceAsteroid, Vector3.zero, Quaternion.identity);
		if(objectType == SpaceObject.EXPLOSIVE_BARREL)
			return (SpaceObject)Instantiate(explosiveBarrel, Vector3.zero, Quaternion.identity);
		if(objectType == SpaceObject.SHARD_ASTEROID)
			return (SpaceObject)Instantiate(shardAsteroid, Vector3.zero, Quaternion.identity);
		return null;
	}
	
	/// <summary>
	/// Unlike pruneArrays, this destroys the GameObjects as well as dropping them from the lists.
	/// </summary>
	public void clearWorld() {
		for(int i = 0; i < blackHoles.length; i++) {
			Destroy(((BlackHole)blackHoles[i]).gameObject);
		}
		blackHoles.Clear();
		for(int i = 0; i < spaceObjects.length; i++) {
			Destroy(((SpaceObject)spaceObjects[i]).gameObject);
		}
		spaceObjects.Clear();
		
	}
	#endregion
	
	#region MainLoop
	/// <summary>
	/// Only removes entries from the lists and leaves the objects alone. A black hole counts as
	/// gone once its x scale shrinks below 0.1. After each RemoveAt, i steps back so the entry that
	/// shifted into slot i is still checked.
	/// </summary>
	public void pruneArrays() {
		for(int i = 0; i < blackHoles.length; i++) {
			BlackHole current = (BlackHole)blackHoles[i];
			if(current.transform.localScale.x < 0.1f) {
				blackHoles.RemoveAt(i);
				i--;
			}
		}
		
		for(int i = 0; i < spaceObjects.length; i++) {
			SpaceObject current = (SpaceObject)spaceObjects[i];
			if(current.isDestroyed()) {
				spaceObjects.RemoveAt(i);
				i--;
			}
		}
	}
	
	public void Update () {
		
		// Runs before the pause check so that camera moves continue while game logic is frozen.
		updateCamera();
		if(paused || cameraState == CameraTransitionState.Intro)return;
		
		GameplayStatistics.totalTimePlayed += Time.deltaTime;
		
		pruneArrays();
		
		// Subtracting the phase length rather than zeroing the timer keeps the leftover time;
		// after the last of the 17 phases, the index wraps to 0.
		difficultyChangeTimer += Time.deltaTime;
		if(difficultyChangeTimer >= difficultyChangeTimes[currentDifficultyLevel]) {
			difficultyChangeTimer -= difficultyChangeTimes[currentDifficultyLevel];
			currentDifficultyLevel = (currentDifficultyLevel+1) % difficultyChangeTimes.Length;
		}
		
		// Difficulty grows with the square root of survival time, and emitRate is the spawn
		// interval. At 80 s the base is 2: coefficient 1 gives 6/3 = 2 s, coefficient 0 is capped
		// at 4 s, and coefficient 10 gives 6/21 ≈ 0.29 s.
		baseDifficulty = Mathf.Sqrt(survivalTime/20);
		float currentDifficulty = baseDifficulty * difficultyCoefficients[currentDifficultyLevel];
		emitRate = Mathf.Min(4.0f, 6.0f / (1 + currentDifficulty));
		
		// After game over, the camera and the difficulty still update, but nothing spawns,
		// recharges or ages.
		if(!gameIsOver) {
			// Adds populationRechargePerMinute once per 90 s of game time, which is 0.5 per 90 s.
			population += populationRechargePerMinute * (Time.deltaTime / 90);
			survivalTime += Time.deltaTime;
			
			// Only touches that begin this frame count; mouse input is not read here.
			for (int t = 0; t < Input.touches.Length; t++) {
				Touch touch = Input.touches[t];
				if(touch.phase == TouchPhase.Began) {
					checkClickOrTouch(touch.position, touch.fingerId);
				}
			}

			nextEmit -= Time.deltaTime;
			if(nextEmit <= 0) {
				nextEmit = emitRate;
				// Integer Random.Range excludes 100, so rnd runs from 0 to 99. After 240 s the
				// odds are 19% ice, 20% fire and the rest basic; between 120 s and 240 s they are
				// 39% fire. Spawns appear at x 18 with z from -6 to 5.
				int rnd = Random.Range(0, 100);
				// Ice Asteroid inception
				if(survivalTime > 4 * 60 && rnd > 80) {
					spawnSpaceObject(SpaceObject.ICE_ASTEROID, new Vector3(18, 0, Random.Range(-6, 6)));
				}
				else if(survivalTime > 2 * 60 && rnd > 60) {
					spawnSpaceObject(SpaceObject.FIRE_ASTEROID, new Vector3(18, 0, Random.Range(-6, 6)));
				} else {
					spawnSpaceObject(SpaceObject.BASIC_ASTEROID, new Vector3(18, 0, Random.Range(-6, 6)));
				}
				
			}	
			
			shieldTimer += Time.deltaTime;
			// Called every frame so that the icon's colour and size follow the charge.
			updateShieldIcon();
			
			// Destruction rises toward one minus the population fraction at 0.1 per second and
			// never falls back. At a population of 7.5 out of 10, it climbs until it reaches 0.25.
			float threshold = Mathf.Max(0, 1.0f - (population / startPopulation));
			if(planetDestruction < threshold) {
				planetDestruction += Time.deltaTime*0.1f;
			}
			updatePlanetMaterials();
		}
		
		// Reported every frame, including after the round is over.
		GameplayStatistics.population(population);
	}
	
	public void checkClickOrTouch(Vector2 screenPos, int touchId) {
		// Screen coordinates start at the bottom left and GUI rectangles at the top left, so y is
		// flipped before testing against the pause button.
		Vector2 guiScreenPos = new Vector2(screenPos.x, Screen.height - screenPos.y);
		// Touches on the pause button do nothing here; OnGUI's button handles them.
		if(pauseImage.getRect().Contains(guiScreenPos)) {
			// pause
			return;
		}
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 15));
		// A touch within half the planet's x scale of its centre counts as a hit on the planet.
		if((pos-homePlanet.transform.position).magnitude < homePlanet.transform.localScale.x*0.5f) {
			//shield up!
			if(shieldTimer >= shieldRechargeTime) {
				shieldTimer = 0;
				Instantiate(shieldPrefab, homePlanet.transform.position, Quaternion.Euler(90, 0, 0));
				GameplayStatistics.shieldsUsed++;
			}
		} else {
			// Black holes are placed at height -0.5, below the height of 0 at which asteroids
			// spawn.
			pos.y = -0.5f;
			// black hole down!
			if(blackHoles.length < 3) {
				for(int i = 0; i < blackHoles.length; i++) {
					
					if((((BlackHole)blackHoles[i]).transform.position - pos).magnitude < 0.4f) {
						// Too close to other black holes!
						return;
					}
				}
				BlackHole newBlackHole = (BlackHole)Instantiate(blackHole, pos, Quaternion.identity);
				newBlackHole.finger = touchId;
				blackHoles.Add(newBlackHole);
				GameplayStatistics.blackHolesUsed++;
			} else {
				Transform cross = (Transform)Instantiate(crossPrefab, pos, Quaternion.identity);
				SoundManager.getInstance().playSFXClip(SoundManager.NEGATIVE, 1, 0.2f, cross.gameObject);
			}
		}
	}
	
	
	public void updatePlanetMaterials() {
		// At destruction 0 the cloud tint is (1,1,1,0.07) and at 1 it is (1,0.3,0,0.27), while the
		// planet's _Blend goes from 0 to 1. Because sharedMaterial is used, every object with that
		// material changes.
		Vector4 color = new Vector4(1.0f, 1.0f-0.7f*planetDestruction, 1.0f-planetDestruction, 0.07f + 0.2f * planetDestruction);
		cloudsInstance.renderer.sharedMaterial.SetVector("_TintColor", color);
		homePlanet.gameObject.renderer.sharedMaterial.SetFloat("_Blend", planetDestruction);
	}
	
	public void damagePlanet(float amount) {
		population -= amount;
		// Hits above 0.5 also vibrate the device.
		if(amount > 0.5f) SoundManager.getInstance().vibrate();
		// Population clamps at 0 and the round ends; a population of exactly 0 does not end it.
		if(population < 0) {
			population = 0;
			setGameOver();
		}
	}
	
	public void setGameOver() {
		// This guard makes repeat calls do nothing once the round is over.
		if(gameIsOver) return;
		startCameraTransition(CameraTransitionState.ToGameOverFromPlaying);
		GameplayStatistics.survivedFor((int)Mathf.Floor(survivalTime));
		GameplayStatistics.checkForAchievements();
		GameplayStatistics.saveToPrefs();
		// Deletes the saved round so it cannot be resumed.
		PlayerPrefs.DeleteKey("pref1");
		gameIsOver = true;
		
		// Passes the menu the unrounded survival time.
		InGameMenu newMenu = (InGameMenu)Instantiate(inGameMenu, Vector3.zero, Quaternion.identity);
		newMenu.gameOverSurvivalTime = survivalTime;
		
		// Resetting the timer hides the shield icon, because its alpha and scale both become 0.
		shieldTimer = 0;
		updateShieldIcon();
		foreach(Transform part in destroyOnGameOver) {
			Destroy(part.gameObject);
		}
		
	}
	
	/// <summary>
	/// updateCamera starts this once the game-over move ends; the 0.5 s wait uses game time, which
	/// is running by then.
	/// </summary>
	public IEnumerator destroyEarth() {
		
		yield return new WaitForSeconds(0.5f);
		
		SoundManager sm = SoundManager.getInstance();
		sm.playSFXClip(SoundManager.EXPLOSION, 0.4f, 1, gameObject);
		sm.playSFXClip(SoundManager.EXPLOSION, 0.3f, 1, gameObject);
		sm.playSFXClip(SoundManager.EXPLOSION, 0.6f, 1, gameObject);
		sm.vibrate();
		
		Instantiate(earthExplosion, homePlanet.transform.position, Quaternion.identity);
		Instantiate(earthExplosionRing, homePlanet.transform.position, Quaternion.Euler(45, 45, 0));
		Instantiate(shockwave, homePlanet.transform.position, Quaternion.Euler(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)));
		
		// Places seven flaming asteroids at random points 2 units from the world origin, flying
		// outward at 4 units per second, free of planet gravity and of the play plane.
		// spawnSpaceObject also randomizes and tracks them before these overrides.
		for(int i = 0; i < 7; i++) {
			Vector3 velocity = Random.onUnitSphere*2.0f;
			SpaceObject s = spawnSpaceObject(SpaceObject.FIRE_ASTEROID, velocity);
			s.rigidbody.velocity = velocity*2.0f;
			s.planetGravityStrength = 0;
			s.constrainToPlane = false;
			s.setObjectSize(6);
		}
		
		// Only the renderer, the Halo and the collider are removed, so the planet GameObject and
		// its scripts stay in the scene.
		Destroy(homePlanet.renderer);
		Destroy(homePlanet.GetComponent("Halo"));
		Destroy(homePlanet.collider);
		
		Destroy(cloudsInstance.renderer);
		
	}
	
	/// <summary>
	/// While charging, the icon fades in on a squared curve and grows: at 30 of 60 s its alpha is
	/// about 0.19 and its scale 0.065. Once charged, it pulses in size by up to 0.015 and, over the
	/// first extra second, shifts from white to (0.7,0,0.7).
	/// </summary>
	public void updateShieldIcon() {
		float addLine;
		Vector4 color;
		if(shieldTimer < shieldRechargeTime) {
			addLine = 0;
			color = new Vector4(1f, 1f, 1f, 0.75f * Mathf.Pow(Mathf.Min(1, (shieldTimer / shieldRechargeTime)), 2.0f));
		} else {
			addLine = Mathf.PingPong(shieldTimer, 0.5f);
			float excessTime = Mathf.Max(0, Mathf.Min(1, shieldTimer -  shieldRechargeTime));
			color = new Vector4(1 - 0.3f*excessTime, 1-excessTime, 1 - 0.3f*excessTime, 0.75f);
		}
		shieldIconInstance.renderer.sharedMaterial.SetVector("_Color", color);
		float z = (0.13f + 0.03f*addLine) * Mathf.Min(1, shieldTimer / shieldRechargeTime);
		Vector3 scale = shieldIconInstance.transform.localScale;
		// Sets x and z only; y keeps the prefab's value.
		scale.z = scale.x = z;
		shieldIconInstance.transform.localScale = scale;
	}
	#endregion
	#region GUI
	
	public GUISkin defaultSkin;
	public Texture2D[] pauseButtonTextures;
	
	public Texture2D[] timelineTexture;
	
	private GUIImage timelineImage;
	private GUIImage pauseImage;
	
	private GUILabel populationLabel;
	private GUILabel yearsLabel;
	private GUILabel loadingLabel;
	private GUILabel highScoreLabel;

	
	private float highscore;
	
	/// <summary>
	/// Called for layout, input and repaint events alike, so every element is positioned and drawn
	/// on each call.
	/// </summary>
	public void OnGUI() {
		if(GUI.skin != defaultSkin) {
			GUI.skin = defaultSkin;
		}
		
		// The pause button shows while the HUD is sliding or during live play, and it only acts
		// when the camera is static.
		if((guiTransition < 1 && cameraState != CameraTransitionState.Static) || (!paused && !gameIsOver)) {
			//Pause button
			pauseImage.updateY(0.005f-guiTransition*0.2f);
			if(GUI.Button(pauseImage.getRect(), pauseImage.getTexture()) && cameraState == CameraTransitionState.Static) {
				setupInGameMenu();
			}
		}
		
		populationLabel.setupSkin();
		populationLabel.updateY(-guiTransition*0.1f);
		// Rounds to one decimal, so 7.46 shows as 7.5.
		GUI.Label(populationLabel.getRect(), "POPULATION: "+(Mathf.Round(population*10)/10)+" BILLION");
		
		timelineImage.updateY(1 + guiTransition*0.1f);
		GUI.DrawTexture(timelineImage.getRect(), timelineImage.getTexture(), ScaleMode.ScaleToFit, true);
		
		yearsLabel.setupSkin();
		yearsLabel.updateY(1 + guiTransition*0.1f);
		// Moves the years label along the timeline by progress toward the high score: halfway puts
		// it at x 0.54, and it stops at 0.98.
		yearsLabel.updateX(0.1f + 0.88f*Mathf.Min(1, survivalTime / highscore));
		GUI.Label(yearsLabel.getRect(), Mathf.Floor(survivalTime)+" YEARS");
		
		if(survivalTime >= highscore) {
			if(!hadHighScore) {
				SoundManager.getInstance().playSFXClip(SoundManager.HIGHSCORE, 1.2f, 0.25f, gameObject);
				hadHighScore = true;
			}
			// OnGUI runs for layout and input as well, so the timer moves only on the repaint.
			if(Event.current.type == EventType.Repaint) highScoreFlashTimer += Time.deltaTime;
			// The label flashes for the first 3 seconds and then stays on. PingPong(t*4,1) is
			// below 0.5 for half of each 0.5 s cycle.
			if(highScoreFlashTimer > 3 || Mathf.PingPong(highScoreFlashTimer*4, 1) < 0.5f) {
				highScoreLabel.setupSkin();
				highScoreLabel.updateY(0.95f + guiTransition*0.2f);
				
				// The colour is set on the shared skin, so it is put back to white straight after.
				GUI.skin.label.normal.textColor = Color.magenta;
				GUI.Label(highScoreLabel.getRect(), "HIGH SCORE!");
				GUI.skin.label.normal.textColor = Color.white;
			}
		}
		
		// The loading label shows during the intro and during moves to another scene, but not
		// during game over, restart from game over or static.
		if(guiTransition > 0 && cameraState != CameraTransitionState.ToGameOverFromPlaying && cameraState != CameraTransitionState.ToRestartFromGameOver && cameraState != CameraTransitionState.Static) {
			loadingLabel.setupSkin();
			
			Color c = GUI.skin.label.normal.textColor;
			// Alpha is 2g-1, which stays at or below 0 until g passes 0.5. So during the intro the
			// label fades out in the first half, and when leaving it fades in over the second
			// half.
			c.a = 2*guiTransition-1;
			
			GUI.skin.label.normal.textColor = c;
			GUI.Label(loadingLabel.getRect(), "LOADING...");
			
			Color d = GUI.skin.label.normal.textColor;
			// Puts alpha back to 1 on the shared skin.
			d.a = 1;
			GUI.skin.label.normal.textColor = d;
		}
	}
	#endregion
	/// <summary>
	/// Saving here stores the round under "pref1", which Start's loadLastGame restores on the next
	/// load; the menu's highscore field gets the whole seconds survived.
	/// </summary>
	public void setupInGameMenu() {
		Debug.Log("setupInGameMenu()");
		setPaused(true);
		saveGame();
		InGameMenu newMenu = (InGameMenu)Instantiate(inGameMenu, Vector3.zero, Quaternion.identity);
		newMenu.highscore = Mathf.Floor(survivalTime);
	}
	/// <summary>
	/// A Time.timeScale of 0 stops Time.deltaTime, physics and WaitForSeconds; only real-time code
	/// such as updateCamera keeps moving.
	/// </summary>
	public void setPaused(bool isPaused) {
		paused = isPaused;
		if(paused) Time.timeScale = 0;
		else Time.timeScale = 1.0f;
	}
}
