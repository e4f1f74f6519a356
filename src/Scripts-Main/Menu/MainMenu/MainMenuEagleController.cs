/*
 * Places a menu model of the current eagle profile at a fixed anchor and dresses it from the
 * profile. ShowEagle destroys any previous model, keeping its local rotation, and builds a new
 * one. The prefab comes from a per-type cache, the model is handed to the orbit controller, energy
 * tracking is enabled on its animation controller, and attachments are loaded. The swipe indicator
 * is spawned separately and raises SwipeAnimationCompleted after eight seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MainMenuEagleController : MonoBehaviour
{
    public MainMenuEagleOrbitController MainMenuEagleOrbitController;

    public Transform MainMenuEaglePosition;
    public Transform EagleSwipePosition;

    public GameObject EagleSwipeIndicator;    

    public event EventHandler<EventArgs> SwipeAnimationCompleted;

    private Dictionary<EagleType, GameObject> _eaglePrefabList;

    private EagleCustomizationController _currentEagleCustomizationController;
    private GameObject _swipeIndicator;

    /// <summary>
    /// Rotation of the last destroyed model, reapplied to its replacement so switching eagles keeps
    /// the same orientation; it stays identity until the first replacement.
    /// </summary>
    Quaternion _lastEagleLocalRotation;


    protected void OnSwipeAnimationCompleted()
    {
        if (SwipeAnimationCompleted != null)
        {
            SwipeAnimationCompleted(this, new EventArgs());
        }
    }

    public void ShowEagle()
    {
        if(_currentEagleCustomizationController != null){
            // The old model is removed at once, after its attachments are unloaded, so the new one
            // is built in its place within the same call.
            _lastEagleLocalRotation = _currentEagleCustomizationController.transform.localRotation;
            _currentEagleCustomizationController.UnloadAllAttachments();
            DestroyImmediate(_currentEagleCustomizationController.gameObject);
            _currentEagleCustomizationController = null;
        }
        
        LoadEagleWithCustomizableComponents();
    }

    public void ShowSwipeIndicator()
    {
        // Shown only when a model is loaded; the indicator stays until HideSwipeNotification
        // destroys it.
        if (_currentEagleCustomizationController != null)
        {
            StartCoroutine(_ShowSwipeNotification());
        }
    }

    public void HideSwipeNotification()
    {
        DestroyImmediate(_swipeIndicator);
    }

    IEnumerator _ShowSwipeNotification()
    {
        _swipeIndicator = Instantiate(EagleSwipeIndicator) as GameObject;
        _swipeIndicator.transform.position = EagleSwipePosition.position;

        // The event fires after eight seconds; it does not remove the indicator.
        yield return new WaitForSeconds(8.0f);

        OnSwipeAnimationCompleted();

    }
    void Start()
    {
        _lastEagleLocalRotation = Quaternion.identity;
    }

    
    void Update()
    {
        
    }


    void OnDestroy()
    {
        if (_currentEagleCustomizationController != null)
        {
            _currentEagleCustomizationController.UnloadAllAttachments();
        }
    }

    void LoadEagleWithCustomizableComponents()
    {
        EagleProfile eagleProfile = AppController.GetSharedInstance().GameState.CurrentEagleProfile;
		
        GameObject eagleInstance = Instantiate(LoadEaglePrefab(eagleProfile.EagleType)) as GameObject;
        eagleInstance.transform.parent = MainMenuEaglePosition;
        eagleInstance.transform.localPosition = Vector3.zero;
        eagleInstance.transform.localRotation = _lastEagleLocalRotation;
        eagleInstance.transform.localScale = Vector3.one;

        _currentEagleCustomizationController = eagleInstance.GetComponent<EagleCustomizationController>();

        MainMenuEagleOrbitController.TargetObject = eagleInstance;
        MainMenuEagleOrbitController.EnableOrbit();

        MainMenuEagleAnimationController mainMenuEagleAnimationController = eagleInstance.GetComponent<MainMenuEagleAnimationController>();
        mainMenuEagleAnimationController.EnableEnergyTracking();


        EagleLevelData eagleLevelData = EagleLevelDataHelper.GetItemData(eagleProfile.EagleLevel);
        // Applies the level's ScaleFactor as the weight of the animator's scale layer.
        mainMenuEagleAnimationController.EagleAnimator.SetLayerWeight(EagleCustomizationController.kMenuEagleAnimatorScaleLayerIndex, eagleLevelData.ScaleFactor);

        // Clearing first means only the profile's active attachments remain on the model.
        _currentEagleCustomizationController.UnloadAllAttachments();

        // With no active attachment list nothing is loaded, including the missile and the default
        // belt.
        if (eagleProfile.ActiveAttachments != null)
        {
            foreach (EagleAttachmentType eagleAttachment in eagleProfile.ActiveAttachments)
            {
                _currentEagleCustomizationController.LoadAttachment(eagleAttachment);
            }
            // A missile is shown only when the inventory holds at least one and any of the four
            // launcher attachments is active.
            if (eagleProfile.Inventory.Missiles > 0)
            {
                if (eagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel1) || eagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel2) || 
                    eagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherLevel3) || eagleProfile.ActiveAttachments.Contains(EagleAttachmentType.MissileLauncherInsane))
                {
                    _currentEagleCustomizationController.LoadMissile();
                }
            }

            bool isArmouryAvailable = false;
            // Any active armor type listed by ArmorDataHelper suppresses the default belt; the
            // loop stops at the first match.
            foreach (EagleAttachmentType armorType in ArmorDataHelper.GetItemList().Keys)
            {
                if (eagleProfile.ActiveAttachments.Contains(armorType))
                {
                    isArmouryAvailable = true;
                    break;
                }
            }

            if (!isArmouryAvailable)
            {
                _currentEagleCustomizationController.LoadDefaultBelt();
            }

        }
    }

    GameObject LoadEaglePrefab(EagleType eagleType)
    {
        // The cache is created on first use; each eagle type's prefab is loaded once from
        // Resources at MenuEaglePrefabs/ plus the type name, then reused.
        if (_eaglePrefabList == null)
        {
            _eaglePrefabList = new Dictionary<EagleType, GameObject>();
        }

        if (!_eaglePrefabList.ContainsKey(eagleType))
        {
            GameObject eaglePrefab = Resources.Load("MenuEaglePrefabs/" + eagleType.ToString(), typeof(GameObject)) as GameObject;
            _eaglePrefabList.Add(eagleType, eaglePrefab);
        }
        return _eaglePrefabList[eagleType];
    }
}
