using UnityEngine;

/// <summary>
/// Records when a collision on this side last began.
/// </summary>
public class EagleLateralCollisionDetector : MonoBehaviour
{
    //public attributes
    public LimitingSide DetectionSide;
    public EagleController Delegate;

    //private members
    private float _collisionEnterTime;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        _collisionEnterTime = Time.time;
    }
}
