/// <summary>
/// Event data naming the prey type an event concerns.
/// </summary>
public class PreyEventArgs : System.EventArgs {
	private LevelObjectType _preyType;

	public LevelObjectType PreyType
	{
		get { return _preyType; }
		set { _preyType = value; }
	}
}
