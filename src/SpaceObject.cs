/*
 * Base behaviour for flying objects such as asteroids and barrels, whose size sets scale, mass,
 * speed and strength in collisions. Awake caches the transform and rigidbody that randomize,
 * setObjectSize and the serialise pair rely on. Each Update pushes the object along -x, keeps its
 * speed fixed and adds planet and black-hole pull. OnCollisionEnter dispatches on the other
 * object's tag to the collideWith methods, which update GameplayStatistics, spawn effects, play
 * sounds through SoundManager and start destroySpaceObject. Subclasses change behaviour by
 * overriding randomize or getSurvivabilityFactor.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SpaceObject : MonoBehaviour
{
	public int objectType;
	
	public float baseSpeed;
	
	public Mesh[] meshes ;
	
	protected int meshId;

	/// <summary>
	/// Object type codes; the shown code only declares them and never compares objectType against
	/// them.
	/// </summary>
	public static int BASIC_ASTEROID = 0;
	public static int FIRE_ASTEROID = 1;
	public static int ICE_ASTEROID = 2;
	public static int SHARD_ASTEROID = 3;
	public static int EXPLOSIVE_BARREL = 4;
	
	public Transform prefabPlanetDestructionEffect;
	
	public Transform prefabDestructionEffect;

	public Transform prefabShieldEffect;

	public float damagePerSize ;

	public float planetGravityStrength;

	public float blackHoleGravityStrength;
	
	protected float objectSize;

	protected float constantSpeed;

	/// <summary>
	/// Set by destroySpaceObject; once true, Update stops steering the object.
	/// </summary>
	private bool destroyed = false ;

	protected float age = 0 ;

	protected int customData = 0 ;

	public bool constrainToPlane;

	protected Transform cachedTransform;

	protected Rigidbody cachedRigidbody;

	/// <summary>
	/// Caches the transform and rigidbody before anything else uses them; randomize and
	/// setObjectSize called earlier would find the caches unset.
	/// </summary>
	public virtual void Awake ()
	{
		destroyed = false;
		age = 0;
		cachedTransform = transform;
		cachedRigidbody = rigidbody;
	}

	public virtual void Start ()
	{
	}
	
	public virtual void randomize (){

		// The integer overload excludes the upper bound, so sizes are 3, 4 or 5.
		setObjectSize(Random.Range(3,6));

		cachedRigidbody.rotation = Quaternion.Euler(Random.Range(0,360),Random.Range(0,360),Random.Range(0,360));

		// A random axis scaled to an integer rate from 10 to 39.
		cachedRigidbody.angularVelocity = new Vector3( Random.Range(-100,100), 
		                                            Random.Range(-100,100), 
		                                            Random.Range(-100,100) ).normalized * Random.Range( 10,40 );
		
		// Only the direction matters, since constrainVelocity rescales the speed to constantSpeed
		// on each Update.
		cachedRigidbody.velocity = new Vector3(-1,0,0);
		
		setMesh( Random.Range(0,meshes.Length));
	}
	
	
	/// <summary>
	/// Writes mesh|rotation|angularVelocity|position|size|velocity; deserialise reads the fields
	/// back in the same order.
	/// </summary>
	public virtual string serialise(){
		return meshId + "|" + 
			   Serialise.Vector3ToString(cachedRigidbody.rotation.eulerAngles) + "|" +
			   Serialise.Vector3ToString(cachedRigidbody.angularVelocity)  + "|" + 
			   Serialise.Vector3ToString(cachedTransform.position)  + "|" + 
			   objectSize + "|" + 
			   Serialise.Vector3ToString(cachedRigidbody.velocity) ;
	}
	
	public virtual void deserialise(string s){
		
		string[] parts = s.Split('|');
		
		// The mesh is set first, then setObjectSize reapplies scale, mass and speed from the
		// stored size.
		setMesh( int.Parse(parts[0]) );
		cachedRigidbody.rotation = Quaternion.Euler(Serialise.Vector3FromString( parts[1] ));
		cachedRigidbody.angularVelocity = Serialise.Vector3FromString( parts[2] );
		cachedTransform.position = Serialise.Vector3FromString(parts[3]);
		setObjectSize( float.Parse(parts[4]));
		cachedRigidbody.velocity = Serialise.Vector3FromString(parts[5]);
	}
	
	
	public virtual bool isDestroyed (){
		return destroyed;
	}

	/// <summary>
	/// Larger objects are heavier and slower: with baseSpeed 10, size 5 gives mass 5 and
	/// constantSpeed 2.
	/// </summary>
	public virtual void setObjectSize ( float s ){

		objectSize = s;
		cachedTransform.localScale = Vector3.one * objectSize;
		cachedRigidbody.mass = objectSize;
		constantSpeed = baseSpeed / objectSize;

	}

	public virtual void setMesh ( int id ){
		MeshFilter meshFilter = GetComponent("MeshFilter") as MeshFilter;
		meshId = id;
		meshFilter.mesh = meshes[meshId];
	}

	public virtual void Update ()
	{
		// Age, the -x push and the plane constraint run even after destruction; the rigidbody
		// check skips the push once destroySpaceObject has removed the body.
		age += Time.deltaTime;

		if (cachedRigidbody) cachedRigidbody.AddForce(Time.deltaTime * new Vector3(-25,0,0));

		if (constrainToPlane) cachedTransform.position = new Vector3(cachedTransform.position.x, 0, cachedTransform.position.z);

		if (destroyed) return;


		constrainVelocity();

		pullToPlanet();

		pullToBlackHoles();
	}

	/// <summary>
	/// Keeps the direction and fixes the magnitude; a zero velocity stays zero because its
	/// normalized vector is zero.
	/// </summary>
	public virtual void constrainVelocity (){
		rigidbody.velocity = rigidbody.velocity.normalized * constantSpeed;
	}

	public virtual void pullToPlanet (){
		Transform home = GameController.homePlanet.transform;

		// No pull once the object is a full planet scale past the planet on -x: with the planet at
		// x 0 and scale 4, x -5 is skipped while x -3 is pulled.
		if (cachedTransform.position.x <= home.position.x - home.localScale.x) return;

		cachedRigidbody.AddForce (
			planetGravityStrength * (home.position - cachedTransform.position).normalized * Time.deltaTime
			);
	}

	public virtual void pullToBlackHoles (){

		for (int i = 0; i < GameController.getInstance().blackHoles.length; i++ ){

			BlackHole blackHole = GameController.getInstance().blackHoles[i] as BlackHole;

			Transform blackHoleTransform = blackHole.transform;

			float dist = (blackHoleTransform.position - cachedTransform.position).magnitude;

			// Effect radius is half the black hole's x scale times the shared coefficient.
			float effectDistance = blackHole.transform.localScale.x * 0.5f * BlackHole.blackHoleEffectRadiusCoefficient;

			if (dist >= effectDistance)	continue;

			// Pull weakens with distance as 1/(2 + dist): at dist 3 the strength is divided by 5.
			Vector3 v = blackHoleGravityStrength * (blackHoleTransform.position - cachedTransform.position).normalized / (2 + dist) * Time.deltaTime;

			// Clamping x to zero or below means a black hole can never push the object toward +x.
			v.x = Mathf.Min(v.x,0);

			cachedRigidbody.AddForce( v );
		}
	}

	public virtual void instantiateParticleEffect ( Transform effectPrefab, Vector3 position, Quaternion rotation){
		Instantiate(effectPrefab, position, rotation);
	}

	/// <summary>
	/// Marks the object destroyed and removes its collider, rigidbody and renderer at once, then
	/// destroys the whole GameObject 5 seconds later. Until then, components added to it, such as
	/// the AudioSource from playSFXClip, stay in place.
	/// </summary>
	public virtual IEnumerator destroySpaceObject () {

		destroyed = true;

		ParticleEmitter emitter = GetComponent("EllipsoidParticleEmitter") as ParticleEmitter;

		if (emitter) emitter.emit = false;
		
		Destroy(collider);
		Destroy(cachedRigidbody);
		Destroy(GetComponent("MeshRenderer"));

		yield return new WaitForSeconds(5.0f);

		Destroy(gameObject);
	}
	
	public virtual void OnCollisionEnter (Collision collision) {

		// Only the first contact point is used for effect placement and orientation.
		ContactPoint contact = collision.contacts[0];

		string tag = collision.gameObject.tag;

		if (tag == "Earth"){
			collideWithPlanet(contact);

			// statistics
			GameplayStatistics.asteroidsDestroyed++;
			
		}else if (tag == "Shield"){
			// An object tagged Shield is expected to have a Shield component.
			Shield shield = collision.gameObject.GetComponent("Shield") as Shield;
			shield.asteroidsDestroyed++;
			collideWithShield(contact);
			
			// statistics
			GameplayStatistics.asteroidsDestroyed++;
		}else if (tag == "Boundary"){
			collideWithBoundary(contact);

			// statistics
			GameplayStatistics.asteroidsDeflected++;
			
		}else if (tag == "SpaceObject")
		{
			collideWithSpaceObject (
				collision.gameObject.GetComponent("SpaceObject") as SpaceObject, 
				contact);
		} else {
			Debug.Log( "COLLIDED WITH UNKNOWN OBJECT!!! : " + tag );
		}

	}
	
	
	public virtual void collideWithPlanet (ContactPoint contact){
		// Rotates the effect's up axis onto the contact normal.
		Quaternion contactRotation = Quaternion.FromToRotation( Vector3.up, contact.normal);

		
		// damage


		GameController.getInstance().damagePlanet(objectSize * damagePerSize);

		instantiateParticleEffect( prefabPlanetDestructionEffect, contact.point, contactRotation );	
		instantiateParticleEffect( prefabDestructionEffect, cachedTransform.position, contactRotation );	
		
		
		// Smaller objects sound higher: size 4 gives pitch 1.5.
		SoundManager.getInstance().playSFXClip( SoundManager.EXPLOSION, 2.0f - ( objectSize / 8), 1.0f, this.gameObject );
		StartCoroutine( destroySpaceObject() );
	}

	

	public virtual void collideWithShield (ContactPoint contact){
		
		Quaternion contactRotation = Quaternion.FromToRotation( Vector3.up, contact.normal);

		instantiateParticleEffect( prefabShieldEffect, contact.point, contactRotation );	
		instantiateParticleEffect( prefabDestructionEffect, cachedTransform.position, contactRotation );	
		
		
		SoundManager.getInstance().playSFXClip( SoundManager.SHIELD_HIT, 2.0f - ( objectSize / 8), 1.0f, this.gameObject );
		StartCoroutine(destroySpaceObject());
	}

	public virtual void collideWithBoundary (ContactPoint contact){

		StartCoroutine(destroySpaceObject());
		
	}
	
	/// <summary>
	/// Decides only this object's fate; the other object runs its own OnCollisionEnter and decides
	/// separately. With equal factors the &lt;= test destroys both.
	/// </summary>
	public virtual void collideWithSpaceObject(SpaceObject spaceObject, ContactPoint contact){
				
		if ( shouldBeDestroyedAgainst(spaceObject) ){

			// stats
			GameplayStatistics.asteroidsDestroyed++;

			
			Quaternion contactRotation = Quaternion.FromToRotation( Vector3.up, contact.normal);
			
			// Size 4 gives pitch 0.7; sizes above 5.6 fall below 0.5 and are clamped by
			// playSFXClip.
			SoundManager.getInstance().playSFXClip( SoundManager.EXPLOSION, 1.2f - ( objectSize / 8), 1.0f, this.gameObject );
			instantiateParticleEffect( prefabDestructionEffect, cachedTransform.position, contactRotation );	
			
			
			StartCoroutine(destroySpaceObject());
		}
		
	}
	
	
	public virtual bool shouldBeDestroyedAgainst ( SpaceObject spaceObject ) {
		return getSurvivabilityFactor () <= spaceObject.getSurvivabilityFactor ();
	}
	
	
	/// <summary>
	/// Defaults to size, so the larger of two objects survives their collision.
	/// </summary>
	public virtual float getSurvivabilityFactor () {
		return objectSize;
	}

}
