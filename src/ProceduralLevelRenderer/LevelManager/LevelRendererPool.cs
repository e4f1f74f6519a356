/*
 * Pools instances of level-object prefabs that come from a per-environment asset bundle.
 * ConfigureForEnvironment, run as a coroutine, clears the pool, reads a JSON mapping from
 * Resources, loads that environment's bundle and registers one prefab per object type.
 * GetFromFreePool then hands out active instances, creating any that are missing, and
 * ReclaimToFreePool deactivates them and parks them under this transform for reuse.
 * CleanupRendererPool destroys every instance and child and unloads the bundle; it runs whenever
 * the component is enabled or first looked up.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

public class LevelRendererPool : MonoBehaviour
{
    #region Contants

    public const string LevelObjectFolderName = "LevelObjects";
    public const string EnvironmentAssetMappingFolderName = "EnvironmentAssetMapping";
    public const string EnvironmentAssetMappingFileName = "EnvironmentAssetMapping";

    /// <summary>
    /// Version passed to the bundle cache; a copy cached under another version number is not used.
    /// </summary>
    const int kBundleVersion = 1;

    #endregion

    #region Member Variables

    AssetBundle _environmentAssetBundle;

    /// <summary>
    /// One prefab component per type; every pooled instance is cloned from these.
    /// </summary>
    Dictionary<LevelObjectType, LevelObjectBehaviour> _levelObjectList;

    /// <summary>
    /// Instances move between these lists: free ones are inactive children of this transform, used
    /// ones are active and handed out.
    /// </summary>
    Dictionary<LevelObjectType, List<LevelObjectBehaviour>> _freeLevelObjects;
    Dictionary<LevelObjectType, List<LevelObjectBehaviour>> _usedLevelObjects;

    GameEnvironment _environment = GameEnvironment.DownTown;

    #endregion

    #region Shared Instance

    static LevelRendererPool _sharedInstance = null;
    public static LevelRendererPool GetSharedInstance()
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = FindObjectOfType(typeof(LevelRendererPool)) as LevelRendererPool;
            // An instance found lazily is cleaned first, so any objects left under it are
            // destroyed.
            _sharedInstance.CleanupRendererPool();
        }

        return _sharedInstance;
    }
    void OnEnable()
    {
        // Cleanup runs before taking the shared slot, so re-enabling the component drops its
        // earlier pool and bundle.
        CleanupRendererPool();
        _sharedInstance = this;
    }

    #endregion

    #region Object Management

    public void CleanupRendererPool()
    {
        if(_freeLevelObjects != null)
        {
            foreach(LevelObjectType objectType in _freeLevelObjects.Keys)
            {
                if(_freeLevelObjects[objectType] != null)
                {
                    foreach(LevelObjectBehaviour behaviour in _freeLevelObjects[objectType])
                    {
                        if(behaviour.gameObject != null)
                        {
                            DestroyImmediate(behaviour.gameObject);
                        }
                    }
                }
            }
            _freeLevelObjects.Clear();
        }

        if(_usedLevelObjects != null)
        {
            foreach(LevelObjectType objectType in _usedLevelObjects.Keys)
            {
                if(_usedLevelObjects[objectType] != null)
                {
                    foreach(LevelObjectBehaviour behaviour in _usedLevelObjects[objectType])
                    {
                        if(behaviour.gameObject != null)
                        {
                            DestroyImmediate(behaviour.gameObject);
                        }
                    }
                }
            }
            _usedLevelObjects.Clear();
        }

        // Children are collected before any are destroyed, and only direct children are kept,
        // since destroying a parent removes its descendants too.
        Transform[] transforms = GetComponentsInChildren<Transform>(true);
        List<GameObject> childGameObjects = new List<GameObject>();
        if (transforms != null && transforms.Length > 0)
        {            
            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i].parent == transform)
                {
                    childGameObjects.Add(transforms[i].gameObject);
                }
            }
        }

        foreach (GameObject childGameObject in childGameObjects)
        {
            if (childGameObject != null)
            {
                DestroyImmediate(childGameObject);
            }
        }
        if(_levelObjectList != null)
        {
            _levelObjectList.Clear();
        }

        if(_environmentAssetBundle != null)
        {
            // Unload(true) also releases assets already loaded from the bundle, including the
            // prefabs the cleared _levelObjectList held.
            _environmentAssetBundle.Unload(true);
        }

    }

    public IEnumerator ConfigureForEnvironment(GameEnvironment environment)
    {
        // Cleanup comes first, so each call replaces the previous environment's objects and prefab
        // list.
        _environment = environment;
        CleanupRendererPool();

        if (_levelObjectList == null)
        {
            _levelObjectList = new Dictionary<LevelObjectType, LevelObjectBehaviour>();
        }


        TextAsset mappingFileAsset = Resources.Load(EnvironmentAssetMappingFolderName + "/" + EnvironmentAssetMappingFileName) as TextAsset;
        if (mappingFileAsset != null)
        {
            string mappingJsonString = mappingFileAsset.text;
            if (!string.IsNullOrEmpty(mappingJsonString))
            {
                // The mapping goes from environment name to a table of object-type name to path,
                // e.g. {"DownTown": {"<type name>": "<path>"}}. An environment missing from it
                // leaves the prefab list empty, and GetFromFreePool then returns null for every
                // type.
                Dictionary<string, Dictionary<string, string>> levelObjectTypeMapping = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(mappingJsonString);
                if (levelObjectTypeMapping.ContainsKey(environment.ToString()))
                {
                    string assetBundlePath = GetAssetBundlePath();
                    string bundleUrl = assetBundlePath + environment.ToString() + ".unity3d";
                    // When this version is not cached, a first request downloads the bundle into
                    // the cache, and the second request below opens it from there. Errors in the
                    // first request are only logged.
                    if(!Caching.IsVersionCached(bundleUrl, kBundleVersion))
                    {
                        using (WWW www = WWW.LoadFromCacheOrDownload(bundleUrl, kBundleVersion))
                        {
                            yield return www;

                          if (www.error != null)
                            {
                                Debug.LogError("Error while caching asset bundle");
                            }
                        }
                    }

                    using (WWW www = WWW.LoadFromCacheOrDownload(bundleUrl, kBundleVersion))
                    {
                        yield return www;

                        if (www.error == null)
                        {
                            _environmentAssetBundle = www.assetBundle;
                        }
                        else
                        {
                            Debug.LogError("Error while loading asset bundle");
                        }
                    }

                    Dictionary<string, string>.KeyCollection objectTypeNames = levelObjectTypeMapping[environment.ToString()].Keys;
                    foreach (string objectTypeName in objectTypeNames)
                    {
                        string objectPath = levelObjectTypeMapping[environment.ToString()][objectTypeName];

                        GameObject levelObject = null;
                        if (_environmentAssetBundle != null)
                        {
                            // The prefab is looked up in the bundle by the mapping key, the
                            // object-type name.
                            levelObject = _environmentAssetBundle.LoadAsset(objectTypeName) as GameObject;
                        }


                        if (levelObject == null)
                        {
                            Debug.Log("There is no prefab of type : " + objectTypeName);
                        }
                        else
                        {
                            // The key must match a LevelObjectType name; Enum.Parse throws for any
                            // other name.
                            LevelObjectType objectType = (LevelObjectType)System.Enum.Parse(typeof(LevelObjectType),objectTypeName);

                            LevelObjectBehaviour levelObjectBehaviour = levelObject.GetComponent<LevelObjectBehaviour>();
                            if (levelObjectBehaviour == null)
                            {
                                levelObjectBehaviour = levelObject.AddComponent<LevelObjectBehaviour>();
                            }

                            // The bundle prefab itself is stored, after gaining a
                            // LevelObjectBehaviour if it had none.
                            _levelObjectList.Add(objectType, levelObjectBehaviour);
                        }
                    }

                }
            }

            // The mapping asset is released once read, whether or not the environment was found in
            // it.
            Resources.UnloadAsset(mappingFileAsset);
        }


    }
    /// <summary>
    /// Returns null when no prefab is registered for the type. Otherwise it returns numberOfObjects
    /// active instances, moved from the free list to the used list; a count of zero or less gives
    /// an empty list.
    /// </summary>
    public List<LevelObjectBehaviour> GetFromFreePool(LevelObjectType objectType, int numberOfObjects = 1)
    {
        if(_levelObjectList == null)
        {
            _levelObjectList = new Dictionary<LevelObjectType, LevelObjectBehaviour>();
        }

        if(!_levelObjectList.ContainsKey(objectType))
        {
            Debug.Log("There is no prefab of type : " + objectType.ToString());
            return null;
        }

        if(_freeLevelObjects == null)
        {
            _freeLevelObjects = new Dictionary<LevelObjectType, List<LevelObjectBehaviour>>();
        }

        if(!_freeLevelObjects.ContainsKey(objectType))
        {
            _freeLevelObjects.Add(objectType, new List<LevelObjectBehaviour>());
        }

        if(_freeLevelObjects[objectType].Count < numberOfObjects)
        {
            // Example: with 1 free and 3 requested, 2 clones are made inactive under this
            // transform, then all 3 are taken from the front of the free list.
            int numberOfObjectsToCreate = numberOfObjects - _freeLevelObjects[objectType].Count;
            for(int i = 0; i < numberOfObjectsToCreate; i++)
            {
                LevelObjectBehaviour objectBehaviour = Instantiate(_levelObjectList[objectType]) as LevelObjectBehaviour;
                _freeLevelObjects[objectType].Add(objectBehaviour);

                objectBehaviour.transform.parent = transform;
                objectBehaviour.transform.localPosition = Vector3.zero;
                objectBehaviour.gameObject.SetActive(false);
            }
        }

        if(_usedLevelObjects == null)
        {
            _usedLevelObjects = new Dictionary<LevelObjectType, List<LevelObjectBehaviour>>();
        }

        if(!_usedLevelObjects.ContainsKey(objectType))
        {
            _usedLevelObjects.Add(objectType, new List<LevelObjectBehaviour>());
        }

        List<LevelObjectBehaviour> levelObjects = new List<LevelObjectBehaviour>();
        for(int i = 0; i < numberOfObjects; i++)
        {
            LevelObjectBehaviour levelObject = _freeLevelObjects[objectType][0];
            _freeLevelObjects[objectType].Remove(levelObject);
            _usedLevelObjects[objectType].Add(levelObject);

            // Instances are activated only here, after they leave the free list.
            levelObject.gameObject.SetActive(true);

            levelObjects.Add(levelObject);
        }

        return levelObjects;
    }

    /// <summary>
    /// The pool key comes from the object's own LevelObjectData, so that must name the type it was
    /// handed out under.
    /// </summary>
    public void ReclaimToFreePool(LevelObjectBehaviour levelObject)
    {
        LevelObjectType objectType = levelObject.LevelObjectData.ObjectType;

        if(_freeLevelObjects == null)
        {
            _freeLevelObjects = new Dictionary<LevelObjectType, List<LevelObjectBehaviour>>();
        }

        if(!_freeLevelObjects.ContainsKey(objectType))
        {
            _freeLevelObjects.Add(objectType, new List<LevelObjectBehaviour>());
        }

        // Added to the free list even if the used list did not hold it.
        _freeLevelObjects[objectType].Add(levelObject);

        if (_usedLevelObjects != null && _usedLevelObjects.ContainsKey(objectType))
        {
            _usedLevelObjects[objectType].Remove(levelObject);
        }

        // Reparented, reset and deactivated so a reclaimed object is in the same state as a
        // freshly created one.
        levelObject.transform.parent = transform;
        levelObject.transform.localPosition = Vector3.zero;
        levelObject.gameObject.SetActive(false);

    }

    /// <summary>
    /// Asks an Android Java helper class for the bundle directory and turns it into a file URL with
    /// a trailing slash, to which the caller appends the bundle file name.
    /// </summary>
    private string GetAssetBundlePath()
    {
        AndroidJavaObject androidJavaObject = new AndroidJavaObject("com.zalvavo.insaneeagles.AssetBundleHelper");
        string assetBundlePath = androidJavaObject.Call<string>("getAssetBundlePath");
        return "file://" + assetBundlePath + "/";
    }
    #endregion

}
