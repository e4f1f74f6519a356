/*
 * Turns the mission table between its JSON text form and GameMission objects: LoadMissions reads a
 * text asset through Unity's Resources lookup and parses it with LitJson, and SaveMissions writes
 * the same shape back to a file under the project's data path. The private JSON* classes are the
 * file format, with enums held as member names, so each direction maps field by field, using
 * Enum.Parse on load and ToString on save. Nothing is cached: each LoadMissions call, including
 * each lookup GameMissionList makes, reads and parses the asset again and returns new objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using LitJson;

/// <summary>
/// Game mission loader.
/// </summary>
public class GameMissionLoader
{
    #region Private Members

    // Missions folder path
    private const string kMissionsFolderPath = "/InsaneEagles/Common/Resources/Missions/";
    /// <summary>
    /// Used both as the resource name LoadMissions asks for and as the base of the file name
    /// SaveMissions writes, so the Missions.txt saved under the Resources/Missions folder is the
    /// asset later found at resource path Missions/Missions.
    /// </summary>
    private const string kMissionsFolderName = "Missions";
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="GameMissionLoader"/> class.
    /// </summary>
    public GameMissionLoader()
    {
    }

    /// <summary>
    /// Loads the missions.
    /// </summary>
    /// <returns>The missions.</returns>
    public static List<GameMission> LoadMissions()
    {
        // For Unity
        List<JSONGameMission> jsonGameMissionList = new List<JSONGameMission>();

        // Get the exact path from data path...
        string dataFileName = kMissionsFolderName;               
        // Resources paths are relative to a Resources folder and leave out the extension, so this
        // finds the .txt file SaveMissions writes.
        TextAsset bindata = Resources.Load<TextAsset>("Missions/" + dataFileName);
        // A missing asset gives null; the list then stays empty and the method returns an empty
        // list instead of failing.
        if (bindata != null)
        {
            string data = bindata.text;
            // The text is taken into a string before the asset is released, and parsing works only
            // on that string.
            Resources.UnloadAsset(bindata);
            // LitJson maps JSON keys onto the public fields of the JSON* classes by name;
            // malformed text throws here.
            jsonGameMissionList = JsonMapper.ToObject<List<JSONGameMission>>(data);
        }

        List<GameMission> gameMissionList = new List<GameMission>();
        foreach (JSONGameMission jsonMission in jsonGameMissionList)
        {
            // Each call builds new GameMission objects, so callers can change them without
            // affecting other loads.
            GameMission mission = new GameMission();
            mission.MissionId = jsonMission.MissionId;
            mission.DifficultyLevel = jsonMission.DifficultyLevel;
            mission.CoinRewards = jsonMission.CoinRewards;
            mission.XPRewards = jsonMission.XPRewards;
            mission.GiveUpCoins = jsonMission.GiveUpCoins;
            mission.Description = jsonMission.Description;
            mission.Objective = new MissionObjective();
            // Enum.Parse is case-sensitive and throws when the name matches no member or is null,
            // so one bad ObjectiveType stops the whole load.
            mission.Objective.ObjectiveType = (MissionObjectiveType)Enum.Parse(typeof(MissionObjectiveType), jsonMission.Objective.ObjectiveType);
            mission.Objective.ObjectiveConstraints = new List<MissionObjectiveConstraint>();
            // foreach throws on a null list, so every objective in the file needs an
            // ObjectiveConstraints array, even an empty one.
            foreach (JSONMissionObjectiveConstraint jsonConstraint in jsonMission.Objective.ObjectiveConstraints)
            {
                MissionObjectiveConstraint constraint = new MissionObjectiveConstraint();
                constraint.ConstraintType = (MissionObjectiveConstraintType)Enum.Parse(typeof(MissionObjectiveConstraintType), jsonConstraint.ConstraintType);
                constraint.TimeConstraint = jsonConstraint.TimeConstraint;
                constraint.DistanceConstraint = jsonConstraint.DistanceConstraint;
                constraint.GameRoundsConstraint = jsonConstraint.GameRoundsConstraint;
                constraint.XPCountConstraint = jsonConstraint.XPCountConstraint;
                // The prey, collectible and environment names are parsed for every constraint,
                // whatever its ConstraintType, so each entry must hold a valid member name in all
                // three fields.
                constraint.PreyTypeConstraint = (LevelObjectType)Enum.Parse (typeof(LevelObjectType), jsonConstraint.PreyTypeConstraint);
                constraint.PreyCountConstraint = jsonConstraint.PreyCountConstraint;
                constraint.CollectibleTypeConstraint = (CollectibleType)Enum.Parse (typeof(CollectibleType), jsonConstraint.CollectibleTypeConstraint);
                constraint.CollectibleCountConstraint = jsonConstraint.CollectibleCountConstraint;
                constraint.FlyUnderBridgeCountConstraint = jsonConstraint.FlyUnderBridgeCountConstraint;
                constraint.SpentCoinCountConstraint = jsonConstraint.SpentCoinCountConstraint;
                constraint.EnvironmentConstraint = (GameEnvironment)Enum.Parse (typeof(GameEnvironment), jsonConstraint.EnvironmentConstraint);
                mission.Objective.ObjectiveConstraints.Add(constraint);
            }

            gameMissionList.Add(mission);
        }

        // Missions keep their file order; GameMissionList takes the first matching ids in this
        // order.
        return gameMissionList;
    }

    /// <summary>
    /// Saves the missions.
    /// </summary>
    /// <param name="missions">Missions.</param>
    public static void SaveMissions(List<GameMission> missions)
    {
        // For Unity
        List<JSONGameMission> jsonGameMissionList = new List<JSONGameMission>();
        // Writes every mission passed in, replacing the whole file; a null list, or a mission with
        // a null Objective or constraint list, throws before anything is written.
        foreach (GameMission mission in missions)
        {
            JSONGameMission jsonMission = new JSONGameMission();
            jsonMission.MissionId = mission.MissionId;
            jsonMission.DifficultyLevel = mission.DifficultyLevel;
            jsonMission.CoinRewards = mission.CoinRewards;
            jsonMission.XPRewards = mission.XPRewards;
            jsonMission.GiveUpCoins = mission.GiveUpCoins;
            jsonMission.Description = mission.Description;
            jsonMission.Objective = new JSONMissionObjective();
            // ToString gives the enum member name, the form LoadMissions parses back.
            jsonMission.Objective.ObjectiveType = mission.Objective.ObjectiveType.ToString();
            jsonMission.Objective.ObjectiveConstraints = new List<JSONMissionObjectiveConstraint>();
            foreach (MissionObjectiveConstraint constraint in mission.Objective.ObjectiveConstraints)
            {
                JSONMissionObjectiveConstraint jsonConstraint = new JSONMissionObjectiveConstraint();
                jsonConstraint.ConstraintType = constraint.ConstraintType.ToString();
                jsonConstraint.TimeConstraint = constraint.TimeConstraint;
                jsonConstraint.DistanceConstraint = constraint.DistanceConstraint;
                jsonConstraint.GameRoundsConstraint = constraint.GameRoundsConstraint;
                jsonConstraint.XPCountConstraint = constraint.XPCountConstraint;
                jsonConstraint.PreyTypeConstraint = constraint.PreyTypeConstraint.ToString();
                jsonConstraint.PreyCountConstraint = constraint.PreyCountConstraint;
                jsonConstraint.CollectibleTypeConstraint = constraint.CollectibleTypeConstraint.ToString();
                jsonConstraint.CollectibleCountConstraint = constraint.CollectibleCountConstraint;
                jsonConstraint.FlyUnderBridgeCountConstraint = constraint.FlyUnderBridgeCountConstraint;
                jsonConstraint.SpentCoinCountConstraint = constraint.SpentCoinCountConstraint;
                jsonConstraint.EnvironmentConstraint = constraint.EnvironmentConstraint.ToString();
                jsonMission.Objective.ObjectiveConstraints.Add(jsonConstraint);
            }

            jsonGameMissionList.Add(jsonMission);
        }

        string jsonText = JsonMapper.ToJson(jsonGameMissionList);
        string fileName = kMissionsFolderName + ".txt";
        // Get the exact path from data path...
        string dataPath = Application.dataPath + kMissionsFolderPath;
        
        if (Directory.Exists(dataPath) == false)
        {
            Directory.CreateDirectory(dataPath);
        }
        
        string dataFile = dataPath + fileName;
        FileStream dataStream = null;
        StreamWriter dataWriter = null;
        try
        {
            // FileMode.Create truncates an existing file or makes a new one, so the old content is
            // replaced.
            dataStream = new FileStream(dataFile, FileMode.Create, FileAccess.Write);
            dataWriter = new StreamWriter(dataStream);
            
            dataWriter.Write(jsonText);
        }
        catch (IOException ex)
        {
            // Only IOException is rewrapped, keeping just its message; errors of other types, such
            // as denied access, pass through unchanged.
            throw new Exception("Error Saving: " + ex.Message);
        }
        finally
        {
            // Closing the writer flushes its buffered text into the stream and closes it; the
            // separate stream close covers the case where the writer was never created.
            if (dataWriter != null)
            {
                dataWriter.Close();
            }
            
            if (dataStream != null)
            {
                dataStream.Close();
            }
        }
    }



    /// <summary>
    /// JSON game mission.
    /// </summary>
    private class JSONGameMission
    {
        /// <summary>
        /// Field names are the JSON keys; renaming one changes which key it maps to in the file.
        /// </summary>
        public int MissionId;
        public int DifficultyLevel;
        public int CoinRewards;
        public int XPRewards;
        public int GiveUpCoins;
        public string Description;
        public JSONMissionObjective Objective;
    }

    /// <summary>
    /// JSON mission objective.
    /// </summary>
    private class JSONMissionObjective
    {
        public string ObjectiveType;
        public List<JSONMissionObjectiveConstraint> ObjectiveConstraints;
    }
    
    /// <summary>
    /// JSON mission objective constraint.
    /// </summary>
    private class JSONMissionObjectiveConstraint
    {
        public string ConstraintType;
        public double TimeConstraint;
        public double DistanceConstraint;
        public int GameRoundsConstraint;
        public int XPCountConstraint;
        public string PreyTypeConstraint;
        public int PreyCountConstraint;
        public string CollectibleTypeConstraint;
        public int CollectibleCountConstraint;
        public int FlyUnderBridgeCountConstraint;
        public int SpentCoinCountConstraint;
        public string EnvironmentConstraint;
    }
}
