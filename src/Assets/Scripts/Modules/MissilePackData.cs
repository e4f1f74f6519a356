/*
 * Holds a fixed catalogue of four missile packs keyed by MissilePackType, giving the name,
 * description, missile count, coin price and unlock level of each. MissilePackDataHelper builds
 * the dictionary in its constructor, and its static methods create one shared helper on first use
 * and answer from it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Missile pack data class.
/// </summary>
public class MissilePackData
{
    public MissilePackData()
    {
    }
    
    /// <summary>
    /// Same value as the dictionary key of the entry.
    /// </summary>
    public MissilePackType Type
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
    
    /// <summary>
    /// The pack size as a number; Name restates it as text, so the two are edited together.
    /// </summary>
    public int Missiles
    {
        get;
        set;
    }
    
    public int Price
    {
        get;
        set;
    }
    
    public int UnlockLevel
    {
        get;
        set;
    }
}

/// <summary>
/// Missile pack data helper.
/// </summary>
public class MissilePackDataHelper
{
    /// <summary>
    /// Not replaced after the constructor fills it.
    /// </summary>
    private Dictionary<MissilePackType, MissilePackData> ItemList;
    
    public MissilePackDataHelper()
    {
        // Every pack costs 50 coins per missile: 100 for 2, 200 for 4, 400 for 8, 1000 for 20, so
        // bigger packs carry no discount; all unlock at level 1.
        ItemList = new Dictionary<MissilePackType, MissilePackData>()
        {
            { MissilePackType.MissilePack1, new MissilePackData()
              {
                  Type = MissilePackType.MissilePack1,
                  Name = "2 Missiles",
                  Description = "Blast objects out of your way and clear a path for your eagle to fly through! Stock up on your firepower and always remember to have your missile launchers fully armed. \n\nMust have Missile Launchers equipped to fire Missiles",
                  Missiles = 2,                  
                  Price = 100,
                  UnlockLevel = 1,
              }
            },
            
            { MissilePackType.MissilePack2, new MissilePackData()
              {
                  Type = MissilePackType.MissilePack2,
                  Name = "4 Missiles",
                  Description = "Blast objects out of your way and clear a path for your eagle to fly through! Stock up on your firepower and always remember to have your missile launchers fully armed. \n\nMust have Missile Launchers equipped to fire Missiles",
                  Missiles = 4,                  
                  Price = 200,
                  UnlockLevel = 1,
              }
            },
            
            { MissilePackType.MissilePack3, new MissilePackData()
              {
                  Type = MissilePackType.MissilePack3,
                  Name = "8 Missiles",
                  Description = "Blast objects out of your way and clear a path for your eagle to fly through! Stock up on your firepower and always remember to have your missile launchers fully armed. \n\nMust have Missile Launchers equipped to fire Missiles",
                  Missiles = 8,                  
                  Price = 400,
                  UnlockLevel = 1,
              }
            },
            
            { MissilePackType.MissilePack4, new MissilePackData()
              {
                  Type = MissilePackType.MissilePack4,
                  Name = "20 Missiles",
                  Description = "Blast objects out of your way and clear a path for your eagle to fly through! Stock up on your firepower and always remember to have your missile launchers fully armed. \n\nMust have Missile Launchers equipped to fire Missiles",
                  Missiles = 20,                  
                  Price = 1000,
                  UnlockLevel = 1,
              }
            }            
        };
    }
    
    /// <summary>
    /// Created by whichever static method runs first; later calls reuse it.
    /// </summary>
    private static MissilePackDataHelper _sharedInstance = null;

    /// <summary>
    /// Returns the stored object itself, so a caller's changes to it persist for later lookups; a
    /// type without an entry gives null.
    /// </summary>
    public static MissilePackData GetItemData(MissilePackType type)
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = new MissilePackDataHelper();
        }

        if (_sharedInstance.ItemList.ContainsKey(type) == true)
        {
            return _sharedInstance.ItemList[type];
        }

        return null;
    }    
    
    /// <summary>
    /// Returns the live dictionary, not a copy; edits through it are what GetItemData sees
    /// afterwards.
    /// </summary>
    public static Dictionary<MissilePackType, MissilePackData> GetItemList()
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = new MissilePackDataHelper();
        }

        return _sharedInstance.ItemList;        
    }
}
