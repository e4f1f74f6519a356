/// <summary>
/// Carries the multiplayer mode picked on the mode selection screen.
/// </summary>
public class MultiPlayerModeSelectedEventArgs : System.EventArgs {
	public MultiplayerMode SelectedMultiPlayerMode
	{
		get;
		set;
	}
}
