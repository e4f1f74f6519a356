/*
 * Carries the GameMission whose progress reached completion to MissionComplete subscribers.
 */
using System;

public class MissionCompleteEventArgs : EventArgs
{
    public GameMission Mission { set; get; }
}
