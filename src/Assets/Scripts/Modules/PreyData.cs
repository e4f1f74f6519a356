/*
 * Works out what catching a given prey means for an eagle of a given level: points and health
 * gained, and whether the prey fights back and what that costs. PreyDataHelper holds only a table
 * mapping prey types to a level from 1 to 4; GetItemData lazily builds one shared helper, starts a
 * new PreyData at the level-1 values, then overwrites fields by prey level and, inside that, by
 * eagle level. A prey attacks eagles from Level1 up to one below its own prey level, and the loss
 * shrinks as the eagle level rises.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Prey data class.
/// </summary>
public class PreyData
{
    public PreyData()
    {
    }
    
    /// <summary>
    /// Set to the prey type asked for, whether or not the table lists it.
    /// </summary>
    public LevelObjectType Type
    {
        get;
        set;
    }
    
    public int PointGain
    {
        get;
        set;
    }
    
    /// <summary>
    /// A float so health can change by fractions such as 0.6.
    /// </summary>
    public float HealthGain
    {
        get;
        set;
    }
    
    public int PointLoss
    {
        get;
        set;
    }
    
    public float HealthLoss
    {
        get;
        set;
    }
    
    /// <summary>
    /// True only for the eagle levels the prey's level attacks; PointLoss and HealthLoss stay 0
    /// otherwise.
    /// </summary>
    public bool WillAttack
    {
        get;
        set;
    }
}

/// <summary>
/// Prey data helper.
/// </summary>
public class PreyDataHelper
{
    // Mapping containing prey types and their level.
    private Dictionary<LevelObjectType, int> PreyLevelMapping;
    
    public PreyDataHelper()
    {
        // Level-1 prey keep the default values; levels 2 to 4 raise the gains and add attacks. A
        // type not listed here is treated like level 1.
        PreyLevelMapping = new Dictionary<LevelObjectType, int>()
        {
            { LevelObjectType.Rat,              1 },
            { LevelObjectType.Squirrel,         1 },
            { LevelObjectType.Rabbit,           1 },
            { LevelObjectType.PigeonCW,         1 },
            { LevelObjectType.PigeonOW,         1 },
            { LevelObjectType.CrowCW,           1 },
            { LevelObjectType.CrowOW,           1 },
            { LevelObjectType.Skunk,            1 },
            { LevelObjectType.Fish,             1 },
            { LevelObjectType.Crab,             1 },
            { LevelObjectType.BabyTurtle,       1 },
            { LevelObjectType.BabyCrocodile,    1 },
            { LevelObjectType.Duckling,         1 },
            { LevelObjectType.Snake,            1 },
            { LevelObjectType.Bat,              1 },
            
            { LevelObjectType.SmallDog,         1 },
            { LevelObjectType.SmallCat,         1 },
            { LevelObjectType.SmallMonkey,      1 },
                        
            { LevelObjectType.Raccoon,          2 },
            { LevelObjectType.Duck,             2 },
            { LevelObjectType.SmallShark,       2 },
            { LevelObjectType.BigTurtle,        2 },
            { LevelObjectType.Flamingo,         2 },
            { LevelObjectType.SeagullCW,        2 },
            { LevelObjectType.SeagullOW,        2 },
            { LevelObjectType.GroundHog,        2 },
            { LevelObjectType.BabyDeer,         2 },
            { LevelObjectType.BabyGoat,         2 },
            
            { LevelObjectType.MediumDog,        3 },
            { LevelObjectType.BigCat,           3 },
            { LevelObjectType.HawkCW,           3 },
            { LevelObjectType.HawkOW,           3 },
            { LevelObjectType.SmallCrocodile,   3 },
            { LevelObjectType.Iguana,           3 },
            { LevelObjectType.Fox,              3 },
            { LevelObjectType.Goose,            3 },
            { LevelObjectType.Badger,           3 },
            { LevelObjectType.Goat,             3 },
            
            { LevelObjectType.VultureCW,        4 },
            { LevelObjectType.VultureOW,        4 },
            { LevelObjectType.LargeDog,         4 },
            { LevelObjectType.MediumShark,      4 },
            { LevelObjectType.SmallCow,         4 },
            { LevelObjectType.Chimpa,           4 }
        };
    }
    
    private static PreyDataHelper _sharedInstance = null;

    /// <summary>
    /// Returns a new PreyData on every call, so callers may change it freely.
    /// </summary>
    public static PreyData GetItemData(EagleLevel eagleLevel, LevelObjectType preyType)
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = new PreyDataHelper();
        }

        // These defaults are the level-1 result, and also the result for any prey type missing
        // from the table.
        PreyData data = new PreyData();
        data.Type = preyType;
        data.PointGain = 100;
        data.HealthGain = 1f;
        data.PointLoss = 0;
        data.HealthLoss = 0f;
        data.WillAttack = false;

        // ContainsKey guards the lookup; indexing a missing key would throw KeyNotFoundException.
        if (_sharedInstance.PreyLevelMapping.ContainsKey(preyType) == true)
        {
            int preyLevel = _sharedInstance.PreyLevelMapping[preyType];
            // Level 1 has no case and leaves the switch with the defaults. Gains follow the level:
            // PointGain is 100 times it and HealthGain equals it.
            switch (preyLevel)
            {
                case 2:
                    {
                        data.PointGain = 200;
                        data.HealthGain = 2f;
                        // Only Level1 eagles are attacked by level-2 prey; any other eagle level
                        // takes the default branch and keeps zero loss.
                        switch (eagleLevel)
                        {
                            case EagleLevel.Level1:
                                {
                                    data.PointLoss = 30;
                                    data.HealthLoss = 0.6f;
                                    data.WillAttack = true;
                                }
                                break;
                                
                            default:
                                break;
                        }
                    }                    
                    break;
                    
                case 3:
                    {
                        data.PointGain = 300;
                        data.HealthGain = 3f;
                        // For example a Fox, level 3, against a Level2 eagle gives 300 points and
                        // 3 health gained, 30 points and 0.6 health lost, and an attack; against
                        // Level3 it gives the same gains with no loss.
                        switch (eagleLevel)
                        {
                            case EagleLevel.Level1:
                                {
                                    data.PointLoss = 40;
                                    data.HealthLoss = 0.9f;
                                    data.WillAttack = true;
                                }
                                break;
                                
                            case EagleLevel.Level2:
                                {
                                    data.PointLoss = 30;
                                    data.HealthLoss = 0.6f;
                                    data.WillAttack = true;
                                }
                                break;
                                
                            default:
                                break;
                        }
                    }
                    break;
                    
                case 4:
                    {
                        data.PointGain = 400;
                        data.HealthGain = 4f;
                        // Level-4 prey attack Level1, Level2 and Level3 eagles, with losses
                        // falling from 70 points and 2 health to 50 points and 1 health.
                        switch (eagleLevel)
                        {
                            case EagleLevel.Level1:
                                {
                                    data.PointLoss = 70;
                                    data.HealthLoss = 2f;
                                    data.WillAttack = true;
                                }
                                break;
                                
                            case EagleLevel.Level2:
                                {
                                    data.PointLoss = 60;
                                    data.HealthLoss = 1.5f;
                                    data.WillAttack = true;
                                }
                                break;
                                
                            case EagleLevel.Level3:
                                {
                                    data.PointLoss = 50;
                                    data.HealthLoss = 1f;
                                    data.WillAttack = true;
                                }
                                break;
                                
                            default:
                                break;
                        }
                    }
                    break;
            }
                        
            return data;
        }

        return data;
    }
}
