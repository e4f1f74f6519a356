using System;
using UnityEngine;

/**
 * Event args for when a Destructible game object is in range
 */
public class DestructibleInRangeEventArgs : EventArgs 
{
    // A reference to the destructible component nearby
    public DestructibleController Destructible;
}
