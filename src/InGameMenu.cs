using UnityEngine;

/// <summary>
/// The pause menu, and the game-over menu once the game is over. It slides in on creation and out
/// again before a choice takes effect. A transition value of 1 means fully off-screen and 0 means
/// in place. The game is paused while the pause menu shows, so the slide runs on real time, as
/// GameController.updateCamera does.
/// </summary>
[System.Serializable]
public class InGameMenu : MonoBehaviour
{
	public float gameOverSurvivalTime;
	public float highscore;
	
	private GUILabel titleLabel;
	private GUILabel yearsLabel;
	private GUILabel resumeLabel;
	private GUILabel restartLabel;
	private GUILabel menuLabel;
	private GUILabel optionsLabel;
	
	private float menuTransition = 1.0f;
	private InGameTransitionState menuTransitionState = InGameTransitionState.TransitionIn;
	private bool gameOver;
	private float lastFrameTime;
	
	public void Start ()
	{
		gameOver = GameController.getInstance().gameIsOver;
		if (gameOver) menuTransitionState = InGameTransitionState.TransitionGameOver;
		lastFrameTime = Time.realtimeSinceStartup;
		
		titleLabel = new GUILabel( 0.5f, 0.2f, GlobalController.getInstance().getBigFont(), GUIRect.ALIGN_CENTER, false );
		yearsLabel = new GUILabel( 0.5f, 0.35f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		resumeLabel = new GUILabel( 0.5f, 0.5f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, true );
		restartLabel = new GUILabel( 0.5f, 0.6f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, true );
		menuLabel = new GUILabel( 0.5f, 0.7f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, true );
		optionsLabel = new GUILabel( 0.5f, 0.8f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, true );
	}
	
	public void Update ()
	{
		float frameTime = Time.realtimeSinceStartup - lastFrameTime;
		lastFrameTime = Time.realtimeSinceStartup;
		
		switch( menuTransitionState )
		{
			case InGameTransitionState.TransitionIn:
			case InGameTransitionState.TransitionGameOver:
				// Two units per second, as the credits slide.
				menuTransition = Mathf.Max( 0.0f, menuTransition - 2.0f * frameTime );
			break;
			default:
				menuTransition = Mathf.Min( 1.0f, menuTransition + 2.0f * frameTime );
				if( menuTransition >= 1.0f ) leave();
			break;
		}
	}
	
	/// <summary>
	/// The menu is out of sight: the choice takes effect and the menu goes.
	/// </summary>
	private void leave ()
	{
		GameController controller = GameController.getInstance();
		switch( menuTransitionState )
		{
			case InGameTransitionState.TransitionToGame:
				controller.setPaused(false);
			break;
			case InGameTransitionState.TransitionToRestart:
				// Opening the pause menu saved this game; a restart must not resume it.
				PlayerPrefs.DeleteKey("pref1");
				controller.startCameraTransition( gameOver ? CameraTransitionState.ToRestartFromGameOver : CameraTransitionState.ToRestartFromPlaying );
			break;
			case InGameTransitionState.TransitionToMenu:
				controller.startCameraTransition( gameOver ? CameraTransitionState.ToMainMenuFromGameOver : CameraTransitionState.ToMainMenuFromPlaying );
			break;
			case InGameTransitionState.TransitionToOptions:
				controller.startCameraTransition( CameraTransitionState.ToOptionsFromPlaying );
			break;
		}
		Destroy(gameObject);
	}
	
	public void OnGUI ()
	{
		titleLabel.setupSkin();
		titleLabel.updateY( 0.2f - menuTransition );
		GUI.Label( titleLabel.getRect(), gameOver ? "GAME OVER" : "PAUSED" );
		
		yearsLabel.setupSkin();
		yearsLabel.updateX( 0.5f - menuTransition );
		if( gameOver )
			GUI.Label( yearsLabel.getRect(), "YOU SURVIVED " + Mathf.Floor(gameOverSurvivalTime) + " YEARS" );
		else
			GUI.Label( yearsLabel.getRect(), highscore + " YEARS" );
		
		// A choice is taken only once; after it the menu is leaving.
		bool choosing = menuTransitionState == InGameTransitionState.TransitionIn || menuTransitionState == InGameTransitionState.TransitionGameOver;
		if( !gameOver && button( resumeLabel, " RESUME" ) && choosing )
			menuTransitionState = InGameTransitionState.TransitionToGame;
		if( button( restartLabel, " RESTART" ) && choosing )
			menuTransitionState = InGameTransitionState.TransitionToRestart;
		if( button( menuLabel, " MENU" ) && choosing )
			menuTransitionState = InGameTransitionState.TransitionToMenu;
		if( !gameOver && button( optionsLabel, " OPTIONS" ) && choosing )
			menuTransitionState = InGameTransitionState.TransitionToOptions;
	}
	
	/// <summary>
	/// A button on a label, widened as CreditsController widens BACK, sliding in from the right.
	/// </summary>
	private bool button (GUILabel label, string text)
	{
		label.setupSkin();
		label.updateX( 0.5f + menuTransition );
		Rect rect = label.getRect();
		rect.width += 200;
		rect.x -= 100;
		return GUI.Button( rect, text );
	}
}
