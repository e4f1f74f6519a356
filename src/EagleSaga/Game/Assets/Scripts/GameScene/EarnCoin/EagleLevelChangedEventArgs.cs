using System;

/// <summary>
/// The profile whose eagle level has risen (MyEaglesController.EagleLevelChanged): the same data as a profile update.
/// </summary>
public class EagleLevelChangedEventArgs : EagleProfileUpdatedEventArgs
{
}
