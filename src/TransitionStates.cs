/// <summary>
/// Serializable enums whose members name transition states; no explicit values are given, so each
/// member's number is its position in the declaration, counting from 0.
/// </summary>
[System.Serializable]
public enum CameraTransitionState
{
	Static,
	Intro,
	ToGameOverFromPlaying,
	ToMainMenuFromGameOver,
	ToMainMenuFromPlaying,
	ToOptionsFromPlaying,
	ToRestartFromPlaying,
	ToRestartFromGameOver
}

[System.Serializable]
public enum CreditsTransitionState
{
	TransitionIn,
	TransitionToOptions
}

[System.Serializable]
public enum InGameTransitionState
{
	TransitionIn,
	TransitionGameOver,
	TransitionToMenu,
	TransitionToGame,
	TransitionToOptions,
	TransitionToRestart
}

[System.Serializable]
public enum MenuTransitionState
{
	/// <summary>
	/// Static is 0, the default value of any uninitialised MenuTransitionState field.
	/// </summary>
	Static,
	TransitionIn,
	TransitionOut
}

[System.Serializable]
public enum OptionsTransitionState
{
	TransitionIn,
	TransitionToMenu,
	TransitionToGame,
	TransitionToCredits
}
