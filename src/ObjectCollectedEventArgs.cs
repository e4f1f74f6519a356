using System;
using UnityEngine;

/**
 * Event args type for when a gameobject is collected.
 */
public class ObjectCollectedEventArgs : EventArgs 
{
    /** CollectibleType of the gameobject collected */
    private CollectibleType _collectibleType;

    /** World position of the collected Gameobject */
    private Vector3 _position;

    /** Accessors and mutators */
    public CollectibleType CollectibleType
    {
        get { return _collectibleType; }
        set { _collectibleType = value; }
    }

    /// <summary>
    /// Vector3 is a struct, so the getter returns a copy. Changing a component of the returned
    /// value does not change the stored position; assign a whole new vector instead.
    /// </summary>
    public Vector3 Position
    {
        get {return _position;}
        set {_position = value;}
    }
}
