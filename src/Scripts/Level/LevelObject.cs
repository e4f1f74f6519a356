/*
 * Describes one placeable object in a level patch as plain data: its transform values, a set of
 * independent flags (obstacle, collectible, animatable, destructible, enemy, container) and the
 * settings that go with each flag, plus the animation-path and layout container classes it holds.
 * Clone builds a new object that shares no animation, path-point or layout instance with the
 * source, so a copied patch can be edited without changing the original.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelObject
{
	// Constructors
	public LevelObject (LevelObjectType levelObjectType)
	{
		// Position and rotation start at zero and scale at one on each axis, so a new object has
		// no offset, turn or resizing; damage, points, animation and layout keep their type
		// defaults until set.
		ObjectType = levelObjectType;
		LocalPosition = Vector3.zero;
		LocalRotation = Vector3.zero;
		LocalScale = new Vector3 (1.0f, 1.0f, 1.0f);

		IsObstacle = false;
		IsCollectible = false;
		IsAnimatable = false;
		IsDestructible = false;
		IsEnemy = false;
		IsContainer = false;
	}

	/// <summary>
	/// Copies value fields directly and rebuilds the animation and layout objects field by field,
	/// so the clone owns its own path-point list; a null path list stays null in the clone and an
	/// empty one comes back as a new empty list.
	/// </summary>
	public LevelObject Clone()
	{
		LevelObject clonedObject = new LevelObject (ObjectType);
		clonedObject.LocalPosition = LocalPosition;
		clonedObject.LocalRotation = LocalRotation;
		clonedObject.LocalScale = LocalScale;

		clonedObject.IsObstacle = IsObstacle;
		clonedObject.ObstacleDamage = ObstacleDamage;

		clonedObject.IsCollectible = IsCollectible;
		clonedObject.CollectibleType = CollectibleType;

		clonedObject.IsAnimatable = IsAnimatable;
		// Animation data is carried over only when IsAnimatable is set and an animation exists;
		// otherwise the clone's ObjectAnimation stays null even if the source held one.
		if (IsAnimatable && ObjectAnimation!=null)
		{
			clonedObject.ObjectAnimation = new LevelObjectAnimation ();
			clonedObject.ObjectAnimation.Loop = ObjectAnimation.Loop;
			clonedObject.ObjectAnimation.OrientToPath = ObjectAnimation.OrientToPath;
			if (ObjectAnimation.AnimationPathPoints!=null)
			{
				clonedObject.ObjectAnimation.AnimationPathPoints = new List<LevelObjectAnimationPathPoint> ();
				foreach (LevelObjectAnimationPathPoint objAnimPathPoint in ObjectAnimation.AnimationPathPoints)
				{
					LevelObjectAnimationPathPoint clonedObjAnimPathPoint = new LevelObjectAnimationPathPoint ();
					clonedObjAnimPathPoint.AnimationName = objAnimPathPoint.AnimationName;
					clonedObjAnimPathPoint.AnimationPoint = objAnimPathPoint.AnimationPoint;
					clonedObjAnimPathPoint.Delay = objAnimPathPoint.Delay;
					clonedObjAnimPathPoint.Velocity = objAnimPathPoint.Velocity;
					clonedObject.ObjectAnimation.AnimationPathPoints.Add (clonedObjAnimPathPoint);
				}
			}
		}

		clonedObject.IsDestructible = IsDestructible;
		clonedObject.DestructionPoints = DestructionPoints;

		clonedObject.IsEnemy = IsEnemy;

		clonedObject.IsContainer = IsContainer;
		// Likewise the layout is copied only for containers that have one, while the IsContainer
		// flag itself is copied either way.
		if (IsContainer && ObjectLayout!=null)
		{
			clonedObject.ObjectLayout = new LevelObjectLayout ();

			clonedObject.ObjectLayout.RandomizeCount = ObjectLayout.RandomizeCount;
			clonedObject.ObjectLayout.RandomCountStart = ObjectLayout.RandomCountStart;
			clonedObject.ObjectLayout.RandomCountEnd = ObjectLayout.RandomCountEnd;
			clonedObject.ObjectLayout.FixedCount = ObjectLayout.FixedCount;
			clonedObject.ObjectLayout.Distance = ObjectLayout.Distance;
			clonedObject.ObjectLayout.Span = ObjectLayout.Span;
			clonedObject.ObjectLayout.NumberOfPeriods = ObjectLayout.NumberOfPeriods;
			clonedObject.ObjectLayout.LayoutStyle = ObjectLayout.LayoutStyle;
		}

		return clonedObject;
	}

	// Public fields
	public LevelObjectType			ObjectType;
	public Vector3 					LocalPosition;
	public Vector3 					LocalRotation;
	public Vector3 					LocalScale;

	public bool 					IsObstacle;
	public float 					ObstacleDamage;

	public bool						IsCollectible;
	public CollectibleType 			CollectibleType;

	public bool						IsAnimatable;
	public LevelObjectAnimation		ObjectAnimation;

	public bool						IsDestructible;
	public int 						DestructionPoints;

	public bool						IsEnemy;

	public bool						IsContainer;
	public LevelObjectLayout 		ObjectLayout;
}

// Container classes

public class LevelObjectAnimation
{
	public List<LevelObjectAnimationPathPoint>	AnimationPathPoints;
	public bool 								Loop;
	public bool									OrientToPath;
	public float 								TotalDistance;
}

public class LevelObjectAnimationPathPoint
{
	public Vector3 		AnimationPoint;
	public float 		Delay;
	public float 		Velocity;
	public string 		AnimationName;
	public float 		Distance;
}


public class LevelObjectLayout
{
	public bool 							RandomizeCount;
	public int 								RandomCountStart;
	public int 								RandomCountEnd;
	public int 								FixedCount;
	public float 							Distance;
	public float 							Span;
	public float							NumberOfPeriods;
	public LevelObjectLayoutStyle			LayoutStyle;
}

public enum LevelObjectLayoutStyle
{
	Straight,
	SineWaveSideways,
	SineWaveUpDown
}
