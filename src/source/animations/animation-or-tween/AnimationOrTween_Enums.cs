using UnityEngine;
using UnityEngine.UI;

namespace AnimationOrTween
{
    /// <summary>
    /// How the disable condition should be handled.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Values share Direction's signs: -1 pairs with Reverse and 1 with Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    /// <summary>
    /// What to do when OnEnable triggers.
    /// </summary>
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    /// <summary>
    /// Play direction.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        /// <summary>
        /// Toggle is 0, the default, so an unset direction means toggle.
        /// </summary>
        Toggle = 0,
        Forward = 1,
    }
}
