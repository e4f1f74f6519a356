using UnityEngine;

public class EagleLocomotionController : MonoBehaviour
{
    //Public Attr
    public float HorizontalSpeed = 200.0f;
    public float VerticalSpeed = 400.0f;

    //Private Members
    private float _verticalTolerance = 2.0f;
    private float _horizontalTolerance = 2.0f;

    #region Unity methods

    void Start ()
    {
        var currentEagleProfile = AppController.GetSharedInstance().GameState.CurrentEagleProfile;

        // The margin grows with the eagle level. Example: level value 2 gives 3 units.
        _verticalTolerance = (int) currentEagleProfile.EagleLevel + 1;
        _horizontalTolerance = (int) currentEagleProfile.EagleLevel + 1;
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    #endregion

    public void Move(float side, float height, Vector2 horizontalBounds, Vector2 verticalBounds)
    {
        var newPosition = transform.position;

        // NOTE: Apply tolerance on the bounds because of the width/height of the eagle
        var adjustedHorizontalBounds = new Vector2(horizontalBounds.x + _horizontalTolerance, horizontalBounds.y - _horizontalTolerance);
        // The horizontal bounds shrink on both sides, but the vertical bounds only at the top.
        // Example: (-20, 20) with a margin of 3 becomes (-17, 17).
        var adjustedVerticalBounds = new Vector2(verticalBounds.x, verticalBounds.y - _verticalTolerance);

        // We need to reset the eagle horizontal position in case it had contact with the limiter walls
        if (transform.position.x < adjustedHorizontalBounds.x)
        {
            // The position is pulled back inside the bounds before the step is applied.
            newPosition.x = adjustedHorizontalBounds.x;
        }
        else if (transform.position.x > adjustedHorizontalBounds.y)
        {
            newPosition.x = adjustedHorizontalBounds.y;
        }

        if (transform.position.y < adjustedVerticalBounds.x)
        {
            newPosition.y = adjustedVerticalBounds.x;
        }
        else if (transform.position.y > adjustedVerticalBounds.y)
        {
            newPosition.y = adjustedVerticalBounds.y;
        }

        // A step is only taken when the eagle is not yet at the bound in that direction. The step
        // itself is not clamped, so it can overshoot by one frame. Example: speed 200, side 1,
        // 0.02 s gives 4 units. The next call pulls it back.
        if (side < 0.0f)
        {
            // When left arrow key is pressed
            if (transform.position.x > adjustedHorizontalBounds.x)
            {
                newPosition.x += (side * HorizontalSpeed * Time.deltaTime);          // Move to left
            }
        }

        if (side > 0.0f)
        {
            // When right arrow key is pressed
            if (transform.position.x < adjustedHorizontalBounds.y)
            {
                newPosition.x += (side * HorizontalSpeed * Time.deltaTime);          // Move right
            }
        }

        if (height < 0.0f)
        {
            // Down arrow key is pressed
            if (transform.position.y > adjustedVerticalBounds.x)
            {
                newPosition.y += (height * VerticalSpeed * Time.deltaTime);          // Move down
            }
        }

        if (height > 0.0f)
        {
            // Up arrow key is pressed
            if (transform.position.y < adjustedVerticalBounds.y)
            {
                newPosition.y += (height * VerticalSpeed * Time.deltaTime);          // Move up
            }
        }

        transform.position = newPosition;
    }
}
