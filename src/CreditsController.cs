/*
 * Shows the credits screen, with a logo, role headings, names, a back button and a loading label.
 * Start places the camera at the menu pose and builds every GUI element at its resting position.
 * Update moves the shared creditsButtonsTransition value from 1 down to 0 on entry, and back up to
 * 1 after BACK is pressed, and then loads the Options scene. OnGUI reads that value each frame to
 * push elements off-screen and to fade the loading label.
 */
using UnityEngine;

[System.Serializable]
public class CreditsController : MonoBehaviour 
{
	public Texture2D[] logo;
	public Texture2D backIcon;
	
	public Font[] smallFonts;
	public Font[] largeFonts;
	
	private GUIImage logoImage;
	
	private GUILabel backLabel;
	private GUILabel codeLabel;
	private GUILabel designLabel;
	private GUILabel soundLabel;
	private GUILabel productionLabel;
	private GUILabel welvavelLabel;
	private GUILabel zenvivexLabel;
	private GUILabel ralsavanLabel;
	private GUILabel taltavelLabel;
	private GUILabel jalvizoLabel;
	private GUILabel ixvaZoLabel;
	private GUILabel telmelorLabel;
	private GUILabel loadingLabel;
	
	/// <summary>
	/// 0 means every element is at rest and 1 means fully shifted away. Starting at 1 makes the
	/// screen slide in.
	/// </summary>
	private float creditsButtonsTransition = 1.0f;
	/// <summary>
	/// Update reads this to choose which way the transition runs. The BACK button in OnGUI is the
	/// only code that changes it.
	/// </summary>
	private CreditsTransitionState creditsTransitionState = CreditsTransitionState.TransitionIn;
	
	public GUISkin defaultSkin;
	
	private string unacronym;
	
	public void  Start()
	{
		GameplayStatistics.credits();
		
		Camera.main.transform.position = GameController.camMenuPos;
		Camera.main.transform.rotation = GameController.camMenuRot;
		Camera.main.fieldOfView = GameController.camMenuFov;
		
		unacronym = "Wayward Asteroid Redirection Program";
		
		// The logo array needs at least two textures, or this indexing throws.
		logoImage = new GUIImage( 0.475f, 0.15f, logo[0], logo[1], GUIRect.ALIGN_CENTER );
		
		// The first two arguments are resting positions. OnGUI later offsets them by the
		// transition value.
		backLabel = new GUILabel( 0.5f, 0.85f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, true );
		
		// Headings sit in a left column at 0.25 and a right column at 0.75. Names follow below
		// them in steps of 0.05.
		codeLabel = new GUILabel( 0.25f, 0.35f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		designLabel = new GUILabel( 0.75f, 0.35f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		soundLabel = new GUILabel( 0.25f, 0.65f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		productionLabel = new GUILabel( 0.75f, 0.65f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		
		zenvivexLabel = new GUILabel( 0.25f, 0.40f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		welvavelLabel = new GUILabel( 0.25f, 0.45f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		
		ralsavanLabel = new GUILabel( 0.75f, 0.40f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		taltavelLabel = new GUILabel( 0.75f, 0.45f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		jalvizoLabel = new GUILabel( 0.75f, 0.50f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		
		ixvaZoLabel = new GUILabel( 0.25f, 0.70f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		telmelorLabel = new GUILabel( 0.75f, 0.70f, GlobalController.getInstance().getSmallFont(), GUIRect.ALIGN_CENTER, false );
		
		loadingLabel = new GUILabel( 0.5f, 0.5f, GlobalController.getInstance().getBigFont(), GUIRect.ALIGN_CENTER, false );
	}
	
	public void  Update()
	{
		switch( creditsTransitionState )
		{
			case CreditsTransitionState.TransitionIn:
				// Falls at 2 per second, so going from 1 to 0 takes about half a second. At 60 fps
				// each frame subtracts about 0.033.
				if( creditsButtonsTransition > 0.0f )
					creditsButtonsTransition -= 2.0f * Time.deltaTime;
				else
					creditsButtonsTransition = 0.0f;
			break;
			case CreditsTransitionState.TransitionToOptions:
				// Rises at the same rate. Once it reaches 1, LoadLevel is called on every frame
				// until the scene changes.
				if( creditsButtonsTransition < 1.0f )
					creditsButtonsTransition += 2.0f * Time.deltaTime;
				else
					Application.LoadLevel( "Options" );
			break;
		}
			
		
		// The last step can overshoot, for example 0.02 - 0.033 = -0.013, so the value is clamped
		// back into the range 0 to 1.
		if( creditsButtonsTransition > 1.0f )
			creditsButtonsTransition = 1.0f;
		else if( creditsButtonsTransition < 0.0f )
			creditsButtonsTransition = 0.0f;		
	}
	
	public void  OnGUI()
	{
		GUI.skin = this.defaultSkin;
		
		// The logo rises as the transition grows. At 1 its Y is -0.85.
		logoImage.updateY( 0.15f - creditsButtonsTransition );
		if( GUI.Button( logoImage.getRect(), logoImage.getTexture() ) )
		{
		}
		
		backLabel.setupSkin();
		backLabel.updateY( 0.85f + creditsButtonsTransition );
		Rect backBackgroundRect = backLabel.getRect();
		// The button is 400 px wider than the label rectangle. It moves left by half of that, so
		// it stays centred.
		backBackgroundRect.width += 400;
		backBackgroundRect.x -= 200;
		if( GUI.Button( backBackgroundRect, new GUIContent (" BACK", backIcon ) ) )
		{
			Debug.Log( "BACK" );
			// This only starts the outward slide. The scene is loaded later by Update, once the
			// transition reaches 1.
			creditsTransitionState = CreditsTransitionState.TransitionToOptions;
		}
		
		codeLabel.setupSkin();
		// Text colour is changed on the shared skin, so it stays in effect until it is set to
		// white for the names below.
		GUI.skin.label.normal.textColor = Color.magenta;
		// Left-column items move left and right-column items move right, by the same transition
		// amount.
		codeLabel.updateX( 0.25f - creditsButtonsTransition );
		GUI.Label( codeLabel.getRect(), "Code & Game Design" );
		designLabel.updateX( 0.75f + creditsButtonsTransition );
		GUI.Label( designLabel.getRect(), "Graphic Design" );
		soundLabel.updateX( 0.25f - creditsButtonsTransition );
		GUI.Label( soundLabel.getRect(), "Music & Sound FX" );
		productionLabel.updateX( 0.75f + creditsButtonsTransition );
		GUI.Label( productionLabel.getRect(), "Production" );
		
		GUI.skin.label.normal.textColor = Color.white;
		zenvivexLabel.updateX( 0.25f - creditsButtonsTransition );
		GUI.Label( zenvivexLabel.getRect(), "Alex Marlow" );
		welvavelLabel.updateX( 0.25f - creditsButtonsTransition );
		GUI.Label( welvavelLabel.getRect(), "Sam Carter" );
		
		ralsavanLabel.updateX( 0.75f + creditsButtonsTransition );
		GUI.Label( ralsavanLabel.getRect(), "Jordan Reyes" );
		taltavelLabel.updateX( 0.75f + creditsButtonsTransition );
		GUI.Label( taltavelLabel.getRect(), "Casey Linden" );
		jalvizoLabel.updateX( 0.75f + creditsButtonsTransition );
		GUI.Label( jalvizoLabel.getRect(), "Robin Hale" );
		
		ixvaZoLabel.updateX( 0.25f - creditsButtonsTransition );
		GUI.Label( ixvaZoLabel.getRect(), "Sam Carter" );
		telmelorLabel.updateX( 0.75f + creditsButtonsTransition );
		GUI.Label( telmelorLabel.getRect(), "Morgan Ashby" );
		
		// The label's alpha equals the transition value. It fades out as the screen arrives and
		// fades in while leaving.
		if(creditsButtonsTransition > 0 )
		{
			loadingLabel.setupSkin();
			
			
			Color cc = GUI.skin.label.normal.textColor;
			cc.a = this.creditsButtonsTransition;
			
			GUI.skin.label.normal.textColor = cc;
			GUI.Label ( loadingLabel.getRect(), "LOADING...");
			// Full opacity is restored on the skin's label colour, so later drawing with this skin
			// is not left translucent.
			cc.a = 1;
			GUI.skin.label.normal.textColor = cc;
		}
	}
	
	public void OnApplicationQuit()
	{
		// Statistics are written to preferences when the application exits from this screen.
		GameplayStatistics.saveToPrefs();	
	}
}
