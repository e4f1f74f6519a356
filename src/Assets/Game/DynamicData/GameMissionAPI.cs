/*
 * Describes a mission objective as a type plus a list of constraint records, where each record's
 * ConstraintType selects which of its value fields is meaningful. MissionObjective answers lookups
 * by scanning that list front to back and stopping at the first hit, so list order decides which
 * constraint wins when several qualify. Lookups return false or null when nothing matches,
 * including on an empty list.
 */
using System.Collections.Generic;


public class MissionObjective
{
    /// <summary>
    /// A fresh objective is a CatchPrey objective with an empty list, so its lookups return false
    /// or null instead of throwing.
    /// </summary>
    public MissionObjective()
    {
        ObjectiveType = MissionObjectiveType.CatchPrey;
        ObjectiveConstraints = new List<MissionObjectiveConstraint>();
    }

    public MissionObjectiveType ObjectiveType { set; get; }

    public List<MissionObjectiveConstraint> ObjectiveConstraints { set; get; }

    /// <summary>
    /// Only entries of type CollectibleTypeConstraint are compared; other entries are skipped even
    /// if their CollectibleTypeConstraint field holds the same value.
    /// </summary>
    public bool MatchesCollectibleConstraint(CollectibleType collectibleType)
    {
        bool constraintMatched = false;
        foreach (MissionObjectiveConstraint constraint in ObjectiveConstraints)
        {
            if (constraint.ConstraintType == MissionObjectiveConstraintType.CollectibleTypeConstraint &&
                constraint.CollectibleTypeConstraint == collectibleType)
            {
                constraintMatched = true;
                break;
            }
        }
        return constraintMatched;
    }

    public bool MatchesCatchPreyConstraint(LevelObjectType preyType)
    {
        bool constraintMatched = false;

        foreach (MissionObjectiveConstraint constraint in ObjectiveConstraints)
        {
            // An AnyPreyTypeConstraint entry accepts every preyType, while a PreyTypeConstraint
            // entry accepts only its own type.
            if ((constraint.ConstraintType == MissionObjectiveConstraintType.PreyTypeConstraint &&
                constraint.PreyTypeConstraint == preyType) ||
                (constraint.ConstraintType == MissionObjectiveConstraintType.AnyPreyTypeConstraint))
            {
                constraintMatched = true;
                break;
            }
        }
        return constraintMatched;
    }

    /// <summary>
    /// Returns null when no entry has this type, so callers that read a field from the result rely
    /// on the mission carrying that constraint.
    /// </summary>
    public MissionObjectiveConstraint GetConstraintOfType(MissionObjectiveConstraintType constraintType)
    {
        MissionObjectiveConstraint matchingConstraint = null;

        foreach (MissionObjectiveConstraint constraint in ObjectiveConstraints)
        {
            if (constraint.ConstraintType == constraintType)
            {
                matchingConstraint = constraint;
                break;
            }
        }
        return matchingConstraint;
    }

    /// <summary>
    /// The order of ObjectiveConstraints decides the result, not the order of constraintTypes:
    /// constraints [Time, Distance] queried with [Distance, Time] return the Time entry.
    /// </summary>
    public MissionObjectiveConstraint GetConstraintOfType(List<MissionObjectiveConstraintType> constraintTypes)
    {
        MissionObjectiveConstraint matchingConstraint = null;

        foreach (MissionObjectiveConstraint constraint in ObjectiveConstraints)
        {
            if (constraintTypes.Contains(constraint.ConstraintType))
            {
                matchingConstraint = constraint;
                break;
            }
        }

        return matchingConstraint;
    }
}

/// <summary>
/// Callers read the value field that matches ConstraintType; the other fields keep their default
/// values.
/// </summary>
public class MissionObjectiveConstraint
{
    public MissionObjectiveConstraint()
    {
        // no code
    }

    public MissionObjectiveConstraintType ConstraintType { set; get; }
    public double TimeConstraint { set; get; }
    public double DistanceConstraint { set; get; }
    public int GameRoundsConstraint { set; get; }
    public int XPCountConstraint { set; get; }
    public LevelObjectType PreyTypeConstraint { set; get; }
    public int PreyCountConstraint { set; get; }
    public CollectibleType CollectibleTypeConstraint { set; get; }
    public int CollectibleCountConstraint { set; get; }
    public int FlyUnderBridgeCountConstraint { set; get; }
    public int SpentCoinCountConstraint { set; get; }
    public GameEnvironment EnvironmentConstraint { set; get; }
}
