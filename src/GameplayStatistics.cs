/*
 * Keeps lifetime play counters and the high score in static fields, stores them as one encoded
 * string under the PlayerPrefs key pref2, and reports achievements and a leaderboard score through
 * Unity's Social API. Gameplay code feeds it events: SpaceObject bumps the collision counters,
 * survivedFor raises the high score, and population and shieldDied check thresholds as they
 * happen. checkForAchievements compares the lifetime totals with fixed amounts. Per-run flags must
 * be cleared by newGame before each run, and calling saveToPrefs before loadFromPrefs would store
 * the defaults over the saved totals.
 */
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class GameplayStatistics
{
	
	public static 		float highScore = 100;

	/// <summary>
	/// Lifetime counters, written by serialise and restored by deserialise; asteroidsDestroyed and
	/// asteroidsDeflected are incremented from SpaceObject collisions.
	/// </summary>
	public static       int blackHolesUsed = 0 ;
	public static       int shieldsUsed = 0 ;
	public static       int asteroidsDestroyed = 0 ;
	public static 		int asteroidsDeflected = 0 ;
	public static       float totalTimePlayed = 0.0f ;


	/// <summary>
	/// Written before the '@' separator so deserialise can choose how to parse the fields after it.
	/// </summary>
	private static 		int statsSaveVersion = 0;

	/// <summary>
	/// Each survival amount is paired with the key reported once highScore is strictly above it;
	/// for example a high score of 600 reports the first three.
	/// </summary>
	private static		int Survival1Amount = 100;
	private static 		string Survival1Key = "184644";
	private static 		int Survival2Amount = 200;
	private static 		string Survival2Key = "177794";
	private static 		int Survival3Amount = 500;
	private static 		string Survival3Key = "184654";
	private static 		int Survival4Amount = 750;
	private static 		string Survival4Key = "184664";
	private static		int Survival5Amount = 1000;
	private static 		string Survival5Key = "184674";
	
	private static 		string CreditsKey = "177804";

	/// <summary>
	/// Compared with the pop value passed to population; a pop of 11 or more reports
	/// HighPopulationKey.
	/// </summary>
	private static 		float HighPopulationAmount = 11;
	private static 		string HighPopulationKey = "184684";
	/// <summary>
	/// A pop below 0.5 arms Regenesis; for example 0.4 sets NearlyDeadReached, and a later pop of
	/// 1.0 in the same run reports RegenesisKey.
	/// </summary>
	private static 		float NearlyDeadAmount = 0.5f;
	private static 		float RecoveredAmount = 1;
	private static 		string RegenesisKey = "184694";

	/// <summary>
	/// Thresholds for the asteroid count passed to shieldDied, compared with &gt;=.
	/// </summary>
	private static 		int ShieldNoviceAmount = 5;
	private static 		string ShieldNoviceKey = "184704";
	private static 		int ShieldAdeptAmount = 10;
	private static 		string ShieldAdeptKey = "184714";
	private static 		int ShieldMasterAmount = 15;
	private static 		string ShieldMasterKey = "184724";
	
	private static 		int FireNoviceAmount = 2;
	private static 		string FireNoviceKey = "184734";
	private static 		int FireAdeptAmount = 4;
	private static 		string FireAdeptKey = "184744";
	private static 		int FireMasterAmount = 6;
	private static 		string FireMasterKey = "184754";
	
	private static 		int IceNoviceAmount = 1;
	private static 		string IceNoviceKey = "263544";
	private static 		int IceAdeptAmount = 2;
	private static 		string IceAdeptKey = "263554";
	private static 		int IceMasterAmount = 3;
	private static 		string IceMasterKey = "263564";
	
	/// <summary>
	/// Thresholds on lifetime totals, compared with &gt;= in checkForAchievements.
	/// </summary>
	private static 		int AvoidNoviceAmount = 100;
	private static 		string AvoidNoviceKey = "184774";
	private static 		int AvoidAdeptAmount = 1000;
	private static 		string AvoidAdeptKey = "184784";
	private static 		int AvoidMasterAmount = 10000;
	private static 		string AvoidMasterKey = "184794";

	private static 		int DestroyNoviceAmount = 50;
	private static 		string DestroyNoviceKey = "184804";
	private static 		int DestroyAdeptAmount = 500;
	private static 		string DestroyAdeptKey = "184814";
	private static 		int DestroyMasterAmount = 5000;
	private static 		string DestroyMasterKey = "184824";
	
	private static 		int TotalShieldNoviceAmount = 500;
	private static 		string TotalShieldNoviceKey = "184834";
	
	private static 		int TotalBlackHoleNoviceAmount = 5000;
	private static 		string TotalBlackHoleNoviceKey = "184844";
	
	private static 		int TotalPlayTimeNoviceAmount = 36000;
	private static 		string TotalPlayTimeNoviceKey = "184764";
	
	private static 		string NeutraliserKey = "263514";
	
	/// <summary>
	/// Per-run flags read and set by population and reset by newGame; without them the same
	/// achievement would be reported on every frame.
	/// </summary>
	private static 		bool HighPopulationReached = false;
	private static 		bool NearlyDeadReached = false;
	private static 		bool RecoveredReached = false;
	private static 		string SurvivalHighScoreKey = "258583";
	
	
	
	/// <summary>
	/// Builds "version@blackHoles,shields,destroyed,deflected,time,highScore" and passes it to
	/// Serialise.hash; for example 0, 3, 1, 20, 7, 12.5, 150 gives "0@3,1,20,7,12.5,150". The
	/// floats use the invariant culture so a decimal comma cannot collide with the field separator.
	/// </summary>
	public static string serialise ()
	{
		return Serialise.hash( statsSaveVersion + "@" + 
	                blackHolesUsed+","+
	                 shieldsUsed+","+
	                 asteroidsDestroyed+","+
	                 asteroidsDeflected+","+
	                 totalTimePlayed.ToString(CultureInfo.InvariantCulture)+","+
	                 highScore.ToString(CultureInfo.InvariantCulture) );
	}

	/// <summary>
	/// Inverse of serialise: the field order here must match the order serialise writes them in.
	/// </summary>
	public static void deserialise (string s)
	{
		s = Serialise.dehash( s );
		// A string with no '@' makes vals[1] below throw, and a non-numeric field makes the Parse
		// calls throw.
		string[] vals = s.Split('@');
		int version = int.Parse( vals[0] );

		vals = vals[1].Split(',');

		// Only version 0 is parsed; any other version leaves every statistic at its current value.
		switch (version){
			case 0:	blackHolesUsed = 		int.Parse( vals[0] );
					shieldsUsed = 			int.Parse( vals[1] );
					asteroidsDestroyed = 	int.Parse( vals[2] );
					asteroidsDeflected = 	int.Parse( vals[3] );
					totalTimePlayed = 		float.Parse( vals[4], CultureInfo.InvariantCulture );
					highScore = 			float.Parse( vals[5], CultureInfo.InvariantCulture );
					break;
		}
	}
	
	
	
	
	/// <summary>
	/// Clears the per-run flags so population can report HighPopulation and Regenesis again in the
	/// new run.
	/// </summary>
	public static void newGame ()
	{
		NearlyDeadReached = false;
		RecoveredReached = false;
		HighPopulationReached = false;
	}


	/// <summary>
	/// At game over: the lifetime achievements reached so far, and the high score. highScore starts
	/// at 100 and only a longer run raises it, so like survivedFor the survival checks compare above
	/// the amount, and the leaderboard gets the high score once a run has set one.
	/// </summary>
	public static void checkForAchievements () 
	{
		report( highScore > Survival1Amount, Survival1Key );
		report( highScore > Survival2Amount, Survival2Key );
		report( highScore > Survival3Amount, Survival3Key );
		report( highScore > Survival4Amount, Survival4Key );
		report( highScore > Survival5Amount, Survival5Key );
		if ( highScore > Survival1Amount ) Social.ReportScore( (long)highScore, SurvivalHighScoreKey, null );
		
		report( asteroidsDeflected >= AvoidNoviceAmount, AvoidNoviceKey );
		report( asteroidsDeflected >= AvoidAdeptAmount, AvoidAdeptKey );
		report( asteroidsDeflected >= AvoidMasterAmount, AvoidMasterKey );
		report( asteroidsDestroyed >= DestroyNoviceAmount, DestroyNoviceKey );
		report( asteroidsDestroyed >= DestroyAdeptAmount, DestroyAdeptKey );
		report( asteroidsDestroyed >= DestroyMasterAmount, DestroyMasterKey );
		report( shieldsUsed >= TotalShieldNoviceAmount, TotalShieldNoviceKey );
		report( blackHolesUsed >= TotalBlackHoleNoviceAmount, TotalBlackHoleNoviceKey );
		report( totalTimePlayed >= TotalPlayTimeNoviceAmount, TotalPlayTimeNoviceKey );
	}
	
	/// <summary>
	/// Reports full progress (100.0) only when reached is true; nothing remembers earlier reports,
	/// so repeated calls report again.
	/// </summary>
	private static void report ( bool reached, string key )
	{
		if ( reached ) Social.ReportProgress( key, 100.0, null );
	}
	
	
	public static void loadFromPrefs (){

		// With no saved key, the statics keep their initial values.
		if ( PlayerPrefs.HasKey("pref2") ) deserialise( PlayerPrefs.GetString("pref2") );
	}
	
	public static void saveToPrefs (){

		PlayerPrefs.SetString("pref2", serialise() );

	}
	
	/// <summary>
	/// Only raises the record: with highScore 100, years 100 leaves it unchanged and years 150 sets
	/// it to 150.
	/// </summary>
	public static void survivedFor ( int years ) 
	{
		if (years <= highScore) return;
		highScore = years;
	}

	/// <summary>
	/// Reported unconditionally on every call.
	/// </summary>
	public static void credits (){
		report( true, CreditsKey );
	}

	/// <summary>
	/// Every frame of play. Each achievement here is reported once a run: HighPopulation on
	/// reaching its amount, Regenesis on coming back to RecoveredAmount after falling below
	/// NearlyDeadAmount.
	/// </summary>
	public static void population (float pop){
		if ( !HighPopulationReached && pop >= HighPopulationAmount ) {
			HighPopulationReached = true;
			report( true, HighPopulationKey );
		}
		// NearlyDeadReached is only ever set here and cleared in newGame, so one dip below the
		// amount stays armed for the rest of the run.
		if ( pop < NearlyDeadAmount ) NearlyDeadReached = true;
		if ( NearlyDeadReached && !RecoveredReached && pop >= RecoveredAmount ) {
			RecoveredReached = true;
			report( true, RegenesisKey );
		}
	}

	/// <summary>
	/// A shield that destroyed 12 asteroids reports the Novice and Adept keys but not Master.
	/// </summary>
	public static void shieldDied (int roidsKilled ){
		report( roidsKilled >= ShieldNoviceAmount, ShieldNoviceKey );
		report( roidsKilled >= ShieldAdeptAmount, ShieldAdeptKey );
		report( roidsKilled >= ShieldMasterAmount, ShieldMasterKey );
	}

	public static void flamingAsteroidDied (int roidsKilled ){
	}

	public static void neutralizer (){
    }



	public static void iceRoidCreated (int propagationId ){
	}
}
