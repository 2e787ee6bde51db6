/*
 * Builds a scene's objects in code. Every scene gets a tagged main camera, posed at the game's
 * menu view, and the global object with its two font sizes. Credits then adds only its controller.
 * Impact adds the planet, the clouds, three boundary walls and a GameController wired to
 * space-object prefabs, effects and GUI art made by the helpers below. Meshes, materials, textures
 * and fonts are all blank.
 */
using UnityEngine;

/// <summary>
/// Builds the scenes as their scene files would: the main camera, the global object, and each
/// scene's own objects with their prefabs. All art is blank placeholders.
/// </summary>
public static class Scenes
{
	public static void Build(string name)
	{
		// Camera.main finds the camera by this tag, and Session.Report reads it from there to log
		// the field of view.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>().fieldOfView = GameController.camMenuFov;
		camera.transform.position = GameController.camMenuPos;
		camera.transform.rotation = GameController.camMenuRot;

		GlobalController global = new GameObject("Global").AddComponent<GlobalController>();
		// Index 0 serves normal screens and index 1 serves screens 960 pixels wide and more, as
		// GlobalController picks them.
		global.smallFonts = new[] { new Font(), new Font() };
		global.largeFonts = new[] { new Font(), new Font() };

		GUISkin skin = new GUISkin();
		// Credits returns here, so that scene has no planet, walls or GameController.
		if (name == "Credits")
		{
			CreditsController credits = new GameObject("Credits").AddComponent<CreditsController>();
			credits.logo = Art("logo", 256, 64);
			// Art gives the normal and double-size pair, and only the normal-size back icon is
			// kept.
			credits.backIcon = Art("back", 16, 16)[0];
			credits.defaultSkin = skin;
			return;
		}

		// The play plane is y = 0; the camera sees x from about -5 to 15 and z from -7 to 7.
		GameObject planet = Body("Earth", 4, false);
		planet.tag = "Earth";
		planet.AddComponent<HomePlanet>();
		planet.AddComponent<SphereCollider>();
		Body("Clouds", 4.2f, false).AddComponent<Clouds>();
		// Invisible boxes at z = 10, z = -10 and x = -10. Each is 2 units thick, so the first
		// spans z 9 to 11. No wall is placed on the positive x side.
		Wall(new Vector3(5, 0, 10), new Vector3(40, 40, 2));
		Wall(new Vector3(5, 0, -10), new Vector3(40, 40, 2));
		Wall(new Vector3(-10, 0, 0), new Vector3(2, 40, 40));

		GameController game = new GameObject("GameController").AddComponent<GameController>();
		game.asteroid = SpaceObjectPrefab<SpaceObject>("Asteroid", SpaceObject.BASIC_ASTEROID);
		game.flamingAsteroid = SpaceObjectPrefab<SpaceObject>("FireAsteroid", SpaceObject.FIRE_ASTEROID);
		// Only the fire asteroid gets a particle emitter.
		game.flamingAsteroid.gameObject.AddComponent<EllipsoidParticleEmitter>();
		game.iceAsteroid = SpaceObjectPrefab<SpaceObject>("IceAsteroid", SpaceObject.ICE_ASTEROID);
		game.shardAsteroid = SpaceObjectPrefab<SpaceObject>("ShardAsteroid", SpaceObject.SHARD_ASTEROID);
		game.explosiveBarrel = SpaceObjectPrefab<ExplosiveBarrel>("Barrel", SpaceObject.EXPLOSIVE_BARREL);

		GameObject blackHole = Body("BlackHole", 1.5f, true);
		game.blackHole = blackHole.AddComponent<BlackHole>();
		GameObject shield = Body("Shield", 6, true);
		shield.tag = "Shield";
		shield.AddComponent<SphereCollider>();
		// Shield counts life down by the scaled frame time, so at timeScale 1 a shield lasts 8 s.
		shield.AddComponent<Shield>().life = 8;
		game.shieldPrefab = shield.transform;
		game.shieldIconPrefab = Body("ShieldIcon", 1, true).transform;
		game.crossPrefab = Effect("Cross");
		game.earthExplosion = Effect("EarthExplosion");
		game.earthExplosionRing = Effect("EarthExplosionRing");
		game.shockwave = Effect("Shockwave");
		game.destroyOnGameOver = new Transform[0];
		game.inGameMenu = new GameObject("InGameMenu", true).AddComponent<InGameMenu>();
		game.defaultSkin = skin;
		game.pauseButtonTextures = Art("pause", 32, 32);
		game.timelineTexture = Art("timeline", 400, 16);
	}

	/// <summary>
	/// A space object prefab: speed 12 / size, pulled by the planet and the black holes.
	/// </summary>
	private static T SpaceObjectPrefab<T>(string name, int type) where T : SpaceObject
	{
		GameObject body = Body(name, 1, true);
		body.tag = "SpaceObject";
		body.AddComponent<Rigidbody>();
		// The radius is in local units. At scale 1 it is also the world radius, 0.2.
		body.AddComponent<SphereCollider>().radius = 0.2f;
		body.AddComponent<MeshFilter>();
		T spaceObject = body.AddComponent<T>();
		spaceObject.objectType = type;
		spaceObject.baseSpeed = 12;
		spaceObject.meshes = new[] { new Mesh(), new Mesh() };
		spaceObject.damagePerSize = 0.11f;
		// The black-hole setting is 150 times the planet's, 3000 against 20.
		spaceObject.planetGravityStrength = 20;
		spaceObject.blackHoleGravityStrength = 3000;
		spaceObject.constrainToPlane = true;
		// Each prefab gets its own three effect objects, because every Effect call makes a new
		// one, so no two prefabs share an effect transform.
		spaceObject.prefabPlanetDestructionEffect = Effect("PlanetHit");
		spaceObject.prefabDestructionEffect = Effect("Debris");
		spaceObject.prefabShieldEffect = Effect("ShieldHit");
		return spaceObject;
	}

	/// <summary>
	/// Scale is uniform, and each body gets a material of its own.
	/// </summary>
	private static GameObject Body(string name, float scale, bool prefab)
	{
		GameObject body = new GameObject(name, prefab);
		body.transform.localScale = Vector3.one * scale;
		body.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		return body;
	}

	/// <summary>
	/// An empty object: only its name and transform matter.
	/// </summary>
	private static Transform Effect(string name)
	{
		return new GameObject(name, true).transform;
	}

	private static void Wall(Vector3 position, Vector3 size)
	{
		// Unlike Body, a wall gets no renderer; it is only a tagged box collider.
		GameObject wall = new GameObject("Boundary") { tag = "Boundary" };
		wall.transform.position = position;
		wall.AddComponent<BoxCollider>().size = size;
	}

	/// <summary>
	/// The normal texture and the double-size one for high-resolution screens.
	/// </summary>
	private static Texture2D[] Art(string name, int width, int height)
	{
		// Both textures share the name, and the second is twice as large each way. For example,
		// Art("pause", 32, 32) gives 32×32 and 64×64.
		return new[] { new Texture2D(width, height) { name = name }, new Texture2D(2 * width, 2 * height) { name = name } };
	}
}
