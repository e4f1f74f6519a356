/*
 * Plays a sprite flight after a prey pick: after a one-second pausable delay the sprite is shown,
 * and Update moves it along a four-waypoint iTween path over one second while _canPlay is set. The
 * waypoints are rebuilt every frame from the reference transforms, so the path follows them as
 * they move. ShowHealthGainAnimation restarts the sequence from the start position, and Reset
 * cancels and hides it.
 */
using UnityEngine;
using System.Collections;

public class EagleHealthGainAnimationHelper : MonoBehaviour
{
    #region Private static data members

    /// <summary>
    /// Used both as the delay before the sprite appears and as its travel time, for two seconds in
    /// total.
    /// </summary>
    private const float kAnimationDuration = 1.0f; // seconds

    #endregion

    #region Public members variables

    public GameObject PickPreyAnimationSprite;
    public Transform AnimationReferencePoint1;
    public Transform AnimationReferencePoint2;
    public Transform AnimationReferencePoint3;

    #endregion

    #region Private member variables

    private Vector3[] _waypointArray;
    private bool _canPlay;
    private float _animationTimeElapsed;
    /// <summary>
    /// Captured in Start and restored on every show, so a repeat starts from the same place.
    /// </summary>
    private Vector3 _animationObjectInitialPosition;
    private IEnumerator _playAnimationRoutine;

    #endregion

    #region Unity methods

    void Start()
    {
        PickPreyAnimationSprite.SetActive(false);
        _waypointArray = new Vector3[4];
        _animationObjectInitialPosition = PickPreyAnimationSprite.transform.position;
    }

    void Update()
    {
        if (_canPlay)
        {
            _animationTimeElapsed += Time.deltaTime;
            // Progress along the path; for example, 0.5 s elapsed gives 0.5, and anything past one
            // second clamps to 1 so the sprite rests at the last point.
            var coveredFactor = Mathf.Clamp01(_animationTimeElapsed/kAnimationDuration);

            _waypointArray[0] = AnimationReferencePoint1.position;

            // X is taken from the first point, with Y and Z halfway to the second; for example,
            // first y 0 and second y 10 give y 5.
            _waypointArray[1] = new Vector3(AnimationReferencePoint1.position.x, (AnimationReferencePoint1.position.y + AnimationReferencePoint2.position.y)/2.0f, (AnimationReferencePoint1.position.z + AnimationReferencePoint2.position.z)/2.0f);

            _waypointArray[2] = AnimationReferencePoint2.position;

            _waypointArray[3] = AnimationReferencePoint3.position;

            iTween.PutOnPath(PickPreyAnimationSprite, _waypointArray, coveredFactor);
        }
    }

    #endregion

    #region Public methods

    public void ShowHealthGainAnimation()
    {
        PickPreyAnimationSprite.transform.position = _animationObjectInitialPosition;
        // A previous run is stopped so only one PlayAnimation drives _canPlay at a time.
        if (_playAnimationRoutine != null)
        {
            StopCoroutine(_playAnimationRoutine);
        }
        _playAnimationRoutine = PlayAnimation();
        StartCoroutine(_playAnimationRoutine);
    }

    public void Reset()
    {
        if (_playAnimationRoutine != null)
        {
            StopCoroutine(_playAnimationRoutine);
        }
        PickPreyAnimationSprite.SetActive(false);
        _canPlay = false;
    }

    #endregion

    #region Private methods

    private IEnumerator PlayAnimation()
    {
        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(kAnimationDuration);

        PickPreyAnimationSprite.SetActive(true);
        _canPlay = true;
        _animationTimeElapsed = 0.0f;

        yield return PausableWaitManager.GetSharedPausableWaitManager().NewPausableWait().WaitForSeconds(kAnimationDuration);

        _canPlay = false;
        PickPreyAnimationSprite.SetActive(false);
    }

    #endregion
}
