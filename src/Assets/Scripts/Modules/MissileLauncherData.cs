/*
 * Holds a fixed catalogue of four missile launcher attachments keyed by EagleAttachmentType, with
 * name, description, price, missile capacity, unlock level and texture name for each.
 * MissileLauncherData is a plain record; MissileLauncherDataHelper fills a dictionary in its
 * constructor, and both static methods lazily create one shared helper and read from it, so all
 * callers see the same entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Missile launcher data class.
/// </summary>
public class MissileLauncherData
{
    public MissileLauncherData()
    {
    }
    
    /// <summary>
    /// Repeats the dictionary key of the entry, so an entry can be passed around without its key.
    /// </summary>
    public EagleAttachmentType Type
    {
        get;
        set;
    }
    
    public string Name
    {
        get;
        set;
    }
    
    public string Description
    {
        get;
        set;
    }
    
    public int Price
    {
        get;
        set;
    }
    
    /// <summary>
    /// Number of missiles per game; the Description text states the same number separately, so both
    /// need changing together.
    /// </summary>
    public int Capacity
    {
        get;
        set;
    }
    
    public int UnlockLevel
    {
        get;
        set;
    }
    
    public string TextureName
    {
        get;
        set;
    }
}

/// <summary>
/// Missile launcher data helper.
/// </summary>
public class MissileLauncherDataHelper
{
    /// <summary>
    /// Not replaced after the constructor fills it.
    /// </summary>
    private Dictionary<EagleAttachmentType, MissileLauncherData> ItemList;
    
    public MissileLauncherDataHelper()
    {
        // Prices rise 2500, 7000, 20000, 40000 with capacities 2, 4, 6, 10, so the cost per
        // missile slot goes from 1250 to 4000; every entry unlocks at level 1.
        ItemList = new Dictionary<EagleAttachmentType, MissileLauncherData>()
        {
            { EagleAttachmentType.MissileLauncherLevel1, new MissileLauncherData()
              {
                  Type = EagleAttachmentType.MissileLauncherLevel1,
                  Name = "Missile Launcher Level 1",
                  Description = "Missile Launchers are a must-have to fire Missiles. Are there too many obstacles in your way? Strap-on your Missile Launcher and blast them away! Remember to use your missiles wisely because they will come in handy when flying through congested areas.\n\nLauncher Capacity: 2 missiles per game",
                  Price = 2500,                  
                  Capacity = 2,
                  UnlockLevel = 1,
                  TextureName = "MissileLauncherLevel1",
              }
            },
            
            { EagleAttachmentType.MissileLauncherLevel2, new MissileLauncherData()
              {
                  Type = EagleAttachmentType.MissileLauncherLevel2,
                  Name = "Missile Launcher Level 2",
                  Description = "Missile Launchers are a must-have to fire Missiles. Are there too many obstacles in your way? Strap-on your Missile Launcher and blast them away! Remember to use your missiles wisely because they will come in handy when flying through congested areas.\n\nLauncher Capacity: 4 missiles per game",
                  Price = 7000,                  
                  Capacity = 4,
                  UnlockLevel = 1,
                  TextureName = "MissileLauncherLevel2",
              }
            },
            
            { EagleAttachmentType.MissileLauncherLevel3, new MissileLauncherData()
              {
                  Type = EagleAttachmentType.MissileLauncherLevel3,
                  Name = "Missile Launcher Level 3",
                  Description = "Missile Launchers are a must-have to fire Missiles. Are there too many obstacles in your way? Strap-on your Missile Launcher and blast them away! Remember to use your missiles wisely because they will come in handy when flying through congested areas.\n\nLauncher Capacity: 6 missiles per game",
                  Price = 20000,                  
                  Capacity = 6,
                  UnlockLevel = 1,
                  TextureName = "MissileLauncherLevel3",
              }
            },
            
            { EagleAttachmentType.MissileLauncherInsane, new MissileLauncherData()
              {
                  Type = EagleAttachmentType.MissileLauncherInsane,
                  Name = "Missile Launcher Level 4",
                  Description = "Missile Launchers are a must-have to fire Missiles. Are there too many obstacles in your way? Strap-on your Missile Launcher and blast them away! Remember to use your missiles wisely because they will come in handy when flying through congested areas.\n\nLauncher Capacity: 10 missiles per game",
                  Price = 40000,                  
                  Capacity = 10,                  
                  UnlockLevel = 1,
                  TextureName = "MissileLauncherInsane",
              }
            }            
        };
    }
    
    /// <summary>
    /// Created on first use by either static method; both read this one instance, though the public
    /// constructor still allows separate ones.
    /// </summary>
    private static MissileLauncherDataHelper _sharedInstance = null;

    /// <summary>
    /// Returns the shared entry object itself, so changes a caller makes to it show in every later
    /// lookup; types outside the four keys give null.
    /// </summary>
    public static MissileLauncherData GetItemData(EagleAttachmentType type)
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = new MissileLauncherDataHelper();
        }

        if (_sharedInstance.ItemList.ContainsKey(type) == true)
        {
            return _sharedInstance.ItemList[type];
        }

        return null;
    }    
    
    /// <summary>
    /// Hands out the live dictionary rather than a copy, so adding or removing entries through it
    /// changes what GetItemData finds.
    /// </summary>
    public static Dictionary<EagleAttachmentType, MissileLauncherData> GetItemList()
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = new MissileLauncherDataHelper();
        }

        return _sharedInstance.ItemList;        
    }
}
