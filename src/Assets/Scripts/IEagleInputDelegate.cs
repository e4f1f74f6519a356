/// <summary>
/// Receives the player's steering input (from InputController).
/// </summary>
public interface IEagleInputDelegate
{
	void HandleInput(float side, float height, float turn, float jetpackSwipe, float speedUp);
}
