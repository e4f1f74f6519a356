/*
 * Passes each trigger entry on the eagle's collider to EagleCollidedWithObject, reusing one
 * event-args object.
 */
using System;



using UnityEngine;



public class EagleCollisionHandler : MonoBehaviour
{
	private CollisionHandlerEventArgs _eventArgs;



	#region Events

	public event EventHandler<CollisionHandlerEventArgs> EagleCollidedWithObject;

	#endregion Events



	void Start()
	{
		_eventArgs = new CollisionHandlerEventArgs();
	}



	void Update()
	{

	}



    private void OnTriggerEnter(Collider other)
    {
		// The same args instance is overwritten on every trigger, so subscribers should read the
		// object during the call.
		_eventArgs.CollidedGameObject = other.gameObject;
		EagleCollidedWithObject(this, _eventArgs);
    }

}



public class CollisionHandlerEventArgs : EventArgs
{
	private GameObject _collidedGameObject;

	public GameObject CollidedGameObject
	{
		get { return _collidedGameObject; }
		set { _collidedGameObject = value; }
	}

}
