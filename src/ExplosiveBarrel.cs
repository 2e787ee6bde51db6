/// <summary>
/// Size-2 space object whose survivability 0 makes it lose space-object collisions.
/// </summary>
[System.Serializable]
public class ExplosiveBarrel : SpaceObject
{
	public override void randomize ()
	{
		base.randomize ();
		setObjectSize (2.0f);
	}
	
	public override float getSurvivabilityFactor ()
	{
		return 0.0f;
	}
}
