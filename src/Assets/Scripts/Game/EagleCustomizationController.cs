/*
 * Puts attachment meshes on an eagle model and takes them off again: helmet, armor, wings,
 * jetpack, missile launchers and missile, each with a texture and material settings.
 * LoadAttachment maps an attachment type to a slot in CustomizableComponentList and to the eagle
 * variant whose objects to use. It asks the shared EagleCustomisationResourceManager for that
 * attachment's named texture, puts it on every renderer under those objects, tunes shader values
 * for this controller's EagleType, and activates the objects. _loadedAttachments remembers which
 * textures were requested, so UnloadAttachment can release one and UnloadAllAttachments can
 * release them all. LoadMissile and UnloadMissile only toggle the missile objects on and off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class EagleCustomizationController : MonoBehaviour {

	#region Public Constants
	public const int kMenuEagleAnimatorScaleLayerIndex = 1;
	public const int kGameEagleAnimatorScaleLayerIndex = 2;

	//controllers will be in my eagle layer during challenges
	public const int kLayerIndexForMyEagles = 9;
	#endregion

    #region Public Enums
    /// <summary>
    /// Slots that the inspector list is keyed by; each CustomizableComponent names one of these.
    /// Missile is also what GetCustomizableComponentType returns for any attachment type it does
    /// not list.
    /// </summary>
    public enum CustomizableComponentType
    {
        Helmet,
        BodyArmor,
		ExoWings,
        Jetpack,
        MissileLauncher1,
        MissileLauncher2,
        Missile,
        

    }
    #endregion // Public Enums

    #region Loaded Attachments
    /// <summary>
    /// Attachment types whose texture has been requested from the resource manager, each held at
    /// most once thanks to the Contains checks before Add. It is created lazily on the first load
    /// and cleared by UnloadAllAttachments. UnloadAttachment removes only the type it is given.
    /// </summary>
    List<EagleAttachmentType> _loadedAttachments;
	#endregion

	#region Public Inpsector Variables
	/// <summary>
	/// The eagle this controller drives. LoadDefaultBelt uses it to choose objects and belt,
	/// GetCustomizableComponentEagleType uses it as the fallback variant, and
	/// UpdateAttachmentMaterialProperties uses it to choose every shader value.
	/// </summary>
	public EagleType EagleType;
    /// <summary>
    /// Searched with List.Find, so when two entries share a ComponentType only the first is ever
    /// used. When this is null, every load and unload method here does nothing.
    /// </summary>
    public List<CustomizableComponent> CustomizableComponentList;
	public Transform EagleClawTransform;
	public Transform MissileLauncherTransform;
	public GameObject EagleRagdollPrefab;
	public Animator EagleAnimator;
	public GameObject JetpackFXGameObject;
	#endregion // Public Variables

	#region Public Methods
    /// <summary>
    /// Finds the slot for the attachment, then works through each entry of that slot whose eagle
    /// variant matches. For every game object in such an entry it sets the texture and material
    /// values and activates it. Example: BodyArmorMetal3 maps to the BodyArmor slot and the
    /// EuropeWhiteTailedEagle entry, so those objects get the ArmorData texture. Their shader
    /// values, however, come from this.EagleType, not from the attachment's variant. Objects of
    /// other variants in the slot are left as they are, so a different attachment loaded earlier
    /// stays visible unless it is unloaded first.
    /// </summary>
    public void LoadAttachment(EagleAttachmentType attachmentType)
    {
        // Unlisted attachment types come back as Missile, which routes them to the missile slot.
        CustomizableComponentType componentType = this.GetCustomizableComponentType(attachmentType);
        // Body armor and jetpacks carry their own variant in the suffix, 1 to 5. Helmets, wings
        // and launchers fall back to this controller's EagleType.
        EagleType customizableComponentEagleType = this.GetCustomizableComponentEagleType(attachmentType);
        if(this.CustomizableComponentList != null)
        {
            // Find returns the first entry with the slot type, or null, which the next check turns
            // into a silent no-op.
            CustomizableComponent customizableComponent = this.CustomizableComponentList.Find
            (
                delegate(CustomizableComponent data)
                    {
                        return data.ComponentType == componentType;
                    }
            );
            if(customizableComponent != null && customizableComponent.ComponentObjects != null)
            {
                foreach(EagleTypeComponentObject eagleTypeComponentObject in customizableComponent.ComponentObjects)
                {
                    if(eagleTypeComponentObject.ComponentEagleType == customizableComponentEagleType)
                    {
                        foreach(GameObject componentGameObject in eagleTypeComponentObject.ComponentGameObjects)
                        {
                            // The true argument includes renderers on inactive children, which
                            // matters because the object is only activated at the end of this loop
                            // body.
                            Renderer[] renderers = componentGameObject.GetComponentsInChildren<Renderer>(true);
                            if(renderers != null)
                            {
								string textureName = string.Empty;
                                // Each slot reads its texture name from its own data helper. Both
                                // launcher slots use MissileLauncherDataHelper, and Missile has no
                                // case here.
                                switch(componentType)
								{
									case EagleCustomizationController.CustomizableComponentType.BodyArmor:
									{
										ArmorData armorData = ArmorDataHelper.GetItemData(attachmentType);
										textureName = armorData.TextureName;
										break;
									}

									case EagleCustomizationController.CustomizableComponentType.ExoWings:
									{
										ExoWingsData exoWingsData = ExoWingsDataHelper.GetItemData(attachmentType);
										textureName = exoWingsData.TextureName;
										break;
									}

									case EagleCustomizationController.CustomizableComponentType.Helmet:
									{
										HelmetData helmetData = HelmetDataHelper.GetItemData(attachmentType);
										textureName = helmetData.TextureName;
										break;
									}

									case EagleCustomizationController.CustomizableComponentType.Jetpack:
									{
										JetPackData jetPackData = JetPackDataHelper.GetItemData(attachmentType);
										textureName = jetPackData.TextureName;
										break;
									}

									case EagleCustomizationController.CustomizableComponentType.MissileLauncher1:
									{
										MissileLauncherData missileLauncherData = MissileLauncherDataHelper.GetItemData(attachmentType);
										textureName = missileLauncherData.TextureName;
										break;
									}

									case EagleCustomizationController.CustomizableComponentType.MissileLauncher2:
									{
										MissileLauncherData missileLauncherData = MissileLauncherDataHelper.GetItemData(attachmentType);
										textureName = missileLauncherData.TextureName;
										break;
									}
								}

								// This runs once for each component game object that reaches this
								// point, so an entry with several objects requests the same
								// attachment texture several times. The attachment is still
								// recorded only once below.
								Texture2D attachmentTexture = EagleCustomisationResourceManager.GetSharedInstance().LoadTextureForAttachment(attachmentType, textureName);
								if(_loadedAttachments == null)
								{
									_loadedAttachments = new List<EagleAttachmentType>();
								}

								// The Contains check keeps duplicates out, so UnloadAllAttachments
								// releases each texture exactly one time.
								if(!_loadedAttachments.Contains(attachmentType))
								{
									_loadedAttachments.Add(attachmentType);
								}

                                foreach(Renderer rendererToChange in renderers)
                                {
	                                // Reading Renderer.material gives this renderer its own
	                                // material instance, so the texture and values below change
	                                // only this renderer and not the shared material asset.
	                                if(rendererToChange.material != null)
	                                {
		                                rendererToChange.material.mainTexture = attachmentTexture;
		                                // Called after the texture is assigned. For helmets, wings
		                                // and launchers it sets nothing, so those materials keep
		                                // their existing shader values.
		                                this.UpdateAttachmentMaterialProperties(attachmentType, rendererToChange.material);
	                                }
                                }
                            }

                            // Activation does not depend on the renderer branch above.
                            componentGameObject.SetActive(true);
                        }
                    }
                }


            }
        }
    }

	/// <summary>
	/// Shows the second object (index 1) of this eagle's BodyArmor entry, textured with the leather
	/// armor whose suffix matches the eagle. Example: HarpyEagle uses BodyArmorLeather2, and
	/// CrownedEagle uses BodyArmorLeather4. Texture bookkeeping matches LoadAttachment, so
	/// UnloadAllAttachments later releases the belt texture too. Index 0 and the entries for other
	/// eagles are left as they are.
	/// </summary>
	public void LoadDefaultBelt() {
		if(this.CustomizableComponentList != null)
		{
			CustomizableComponent customizableComponent = this.CustomizableComponentList.Find
			(
				delegate(CustomizableComponent data)
				{
					return data.ComponentType == CustomizableComponentType.BodyArmor;
				}
			);
			if(customizableComponent != null && customizableComponent.ComponentObjects != null)
			{
				foreach(EagleTypeComponentObject eagleTypeComponentObject in customizableComponent.ComponentObjects)
				{
					// An entry with fewer than two objects is skipped, so indexing slot 1 below
					// cannot go out of range.
					if(eagleTypeComponentObject.ComponentEagleType == this.EagleType && eagleTypeComponentObject.ComponentGameObjects != null && eagleTypeComponentObject.ComponentGameObjects.Length >= 2)
					{
						GameObject componentGameObject = eagleTypeComponentObject.ComponentGameObjects[1];
						Renderer[] renderers = componentGameObject.GetComponentsInChildren<Renderer>(true);
						if(renderers != null)
						{
							// Leather1 is preset, so an eagle type with no case below still gets a
							// defined belt.
							EagleAttachmentType attachmentType = EagleAttachmentType.BodyArmorLeather1;
							switch(this.EagleType)
							{
								case EagleType.BaldEagle :
								{
									attachmentType = EagleAttachmentType.BodyArmorLeather1;
									break;
								}

								case EagleType.HarpyEagle :
								{
									attachmentType = EagleAttachmentType.BodyArmorLeather2;
									break;
								}

								case EagleType.EuropeWhiteTailedEagle :
								{
									attachmentType = EagleAttachmentType.BodyArmorLeather3;
									break;
								}

								case EagleType.CrownedEagle :
								{
									attachmentType = EagleAttachmentType.BodyArmorLeather4;
									break;
								}

								case EagleType.AsianStellersEagle :
								{
									attachmentType = EagleAttachmentType.BodyArmorLeather5;
									break;
								}
							}

							// The chosen type is always a body armor value, so ArmorDataHelper
							// supplies the texture name.
							ArmorData armorData = ArmorDataHelper.GetItemData(attachmentType);
							string textureName = armorData.TextureName;

							Texture2D attachmentTexture = EagleCustomisationResourceManager.GetSharedInstance().LoadTextureForAttachment(attachmentType, textureName);
							if(_loadedAttachments == null)
							{
								_loadedAttachments = new List<EagleAttachmentType>();
							}

							if(!_loadedAttachments.Contains(attachmentType))
							{
								_loadedAttachments.Add(attachmentType);
							}

							foreach(Renderer rendererToChange in renderers)
							{
								if(rendererToChange.material != null)
								{
									rendererToChange.material.mainTexture = attachmentTexture;
									// This reaches the leather branch of the material table, where
									// the values depend on this.EagleType.
									this.UpdateAttachmentMaterialProperties(attachmentType, rendererToChange.material);
								}
							}
						}

						componentGameObject.SetActive(true);
					}
				}
			}
		}
	}
    
    /// <summary>
    /// Clears and hides the whole slot the attachment belongs to, across every eagle variant in it,
    /// not just the objects the attachment used. It then releases this one attachment's texture.
    /// Another type recorded for the same slot, such as the leather belt from LoadDefaultBelt,
    /// stays in _loadedAttachments until UnloadAllAttachments. If no entry matches the slot,
    /// nothing is released and the list is untouched.
    /// </summary>
    public void UnloadAttachment(EagleAttachmentType attachmentType)
    {
        CustomizableComponentType componentType = this.GetCustomizableComponentType(attachmentType);
        if(this.CustomizableComponentList != null)
        {
            CustomizableComponent customizableComponent = this.CustomizableComponentList.Find
            (
                delegate(CustomizableComponent data)
                {
                    return data.ComponentType == componentType;
                }
            );
            if(customizableComponent != null)
            {
				// Textures are taken off the materials before the resource manager is asked to
				// unload this attachment's texture.
				this.UnloadCustomizableComponent(customizableComponent);

				// This is called even when the type was never recorded as loaded.
				EagleCustomisationResourceManager.GetSharedInstance().UnloadTextureForAttachment(attachmentType);
				if(_loadedAttachments != null && _loadedAttachments.Contains(attachmentType))
				{
					_loadedAttachments.Remove(attachmentType);
				}
            }
        }
    }

	/// <summary>
	/// Hides every slot, missile included, and clears the textures on every slot except the
	/// missile. It then releases each recorded texture once and empties the list. When the list is
	/// null or empty, the method only hides objects.
	/// </summary>
	public void UnloadAllAttachments() {
		if(this.CustomizableComponentList != null)
		{
			foreach(CustomizableComponent customizableComponent in this.CustomizableComponentList)
			{
				this.UnloadCustomizableComponent(customizableComponent);
			}
		}

		if(_loadedAttachments != null)
		{
			// The list is only read inside the loop and is cleared afterwards, so nothing changes
			// it while it is being iterated.
			foreach(EagleAttachmentType attachmentType in _loadedAttachments)
			{
				EagleCustomisationResourceManager.GetSharedInstance().UnloadTextureForAttachment(attachmentType);
			}
			_loadedAttachments.Clear();
		}
	}

	/// <summary>
	/// Activates every object of the first Missile entry across all eagle variants. It sets no
	/// texture or material values and adds nothing to _loadedAttachments, so nothing here needs
	/// releasing later.
	/// </summary>
	public void LoadMissile()
	{
		if(this.CustomizableComponentList != null)
		{
			CustomizableComponent customizableComponent = this.CustomizableComponentList.Find
			(
				delegate(CustomizableComponent data)
				{
					return data.ComponentType == CustomizableComponentType.Missile;
				}
			);
			if(customizableComponent != null && customizableComponent.ComponentObjects != null)
			{
				foreach(EagleTypeComponentObject eagleTypeComponentObject in customizableComponent.ComponentObjects)
				{
					foreach(GameObject componentGameObject in eagleTypeComponentObject.ComponentGameObjects)
					{
						componentGameObject.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirror of LoadMissile: deactivates every missile object of every variant. The resource
	/// manager is not touched.
	/// </summary>
	public void UnloadMissile()
	{
		if(this.CustomizableComponentList != null)
		{
			CustomizableComponent customizableComponent = this.CustomizableComponentList.Find
			(
				delegate(CustomizableComponent data)
				{
					return data.ComponentType == CustomizableComponentType.Missile;
				}
			);
			if(customizableComponent != null && customizableComponent.ComponentObjects != null)
			{
				foreach(EagleTypeComponentObject eagleTypeComponentObject in customizableComponent.ComponentObjects)
				{
					foreach(GameObject componentGameObject in eagleTypeComponentObject.ComponentGameObjects)
					{
						componentGameObject.SetActive(false);
					}
				}
			}
		}
	}
	#endregion // Public Methods

	#region Private Methods
	/// <summary>
	/// Two passes over the slot. The first sets mainTexture to null on every renderer, inactive
	/// children included; the missile slot skips this pass. The second deactivates every object. It
	/// does not touch the resource manager or _loadedAttachments, which its callers handle.
	/// </summary>
	private void UnloadCustomizableComponent(CustomizableComponent customizableComponent)
	{
		if(customizableComponent.ComponentObjects != null)
		{
			if(customizableComponent.ComponentType != CustomizableComponentType.Missile)
			{
				foreach(EagleTypeComponentObject eagleTypeComponentObject in customizableComponent.ComponentObjects)
				{
					foreach(GameObject componentGameObject in eagleTypeComponentObject.ComponentGameObjects)
					{
						Renderer[] renderers = componentGameObject.GetComponentsInChildren<Renderer>(true);
						if(renderers != null)
						{
							foreach(Renderer rendererToChange in renderers)
							{
								// Only materials that currently have a texture are written to.
								if(rendererToChange.material != null && rendererToChange.material.mainTexture != null)
								{
									rendererToChange.material.mainTexture = null;
								}
							}
						}
					}
				}
			}

			foreach(EagleTypeComponentObject eagleTypeComponentObject in customizableComponent.ComponentObjects)
			{
				foreach(GameObject componentGameObject in eagleTypeComponentObject.ComponentGameObjects)
				{
					componentGameObject.SetActive(false);
				}
			}
		}
	}

    /// <summary>
    /// Sorts attachment types into slots by family. Example: MissileLauncherLevel2 goes to
    /// MissileLauncher1, and MissileLauncherLevel3 and MissileLauncherInsane go to
    /// MissileLauncher2. Any value not listed keeps the Missile default.
    /// </summary>
    private CustomizableComponentType GetCustomizableComponentType(EagleAttachmentType attachmentType)
    {
        CustomizableComponentType componentType = CustomizableComponentType.Missile;
        switch(attachmentType)
        {
			case EagleAttachmentType.BodyArmorLeather1:
			case EagleAttachmentType.BodyArmorLeather2:
			case EagleAttachmentType.BodyArmorLeather3:
			case EagleAttachmentType.BodyArmorLeather4:
			case EagleAttachmentType.BodyArmorLeather5:
			case EagleAttachmentType.BodyArmorMetal1:
			case EagleAttachmentType.BodyArmorMetal2:
			case EagleAttachmentType.BodyArmorMetal3:
			case EagleAttachmentType.BodyArmorMetal4:
			case EagleAttachmentType.BodyArmorMetal5:
			case EagleAttachmentType.BodyArmorCarbonFiber1:
			case EagleAttachmentType.BodyArmorCarbonFiber2:
			case EagleAttachmentType.BodyArmorCarbonFiber3:
			case EagleAttachmentType.BodyArmorCarbonFiber4:
			case EagleAttachmentType.BodyArmorCarbonFiber5:
			case EagleAttachmentType.BodyArmorDiamond1:
			case EagleAttachmentType.BodyArmorDiamond2:
			case EagleAttachmentType.BodyArmorDiamond3:
			case EagleAttachmentType.BodyArmorDiamond4:
			case EagleAttachmentType.BodyArmorDiamond5:
			{
				componentType = CustomizableComponentType.BodyArmor;
				break;
			}

			case EagleAttachmentType.ExoWingsLevel1:
			case EagleAttachmentType.ExoWingsLevel2:
			case EagleAttachmentType.ExoWingsInsane:
			{
				componentType = CustomizableComponentType.ExoWings;
				break;
			}

			case EagleAttachmentType.HelmetLeather1:
			case EagleAttachmentType.HelmetLeather2:
			case EagleAttachmentType.HelmetLeather3:
			case EagleAttachmentType.HelmetLeather4:
			case EagleAttachmentType.HelmetLeather5:
			case EagleAttachmentType.HelmetMetal1:
			case EagleAttachmentType.HelmetMetal2:
			case EagleAttachmentType.HelmetMetal3:
			case EagleAttachmentType.HelmetMetal4:
			case EagleAttachmentType.HelmetMetal5:
			case EagleAttachmentType.HelmetCarbonFiber1:
			case EagleAttachmentType.HelmetCarbonFiber2:
			case EagleAttachmentType.HelmetCarbonFiber3:
			case EagleAttachmentType.HelmetCarbonFiber4:
			case EagleAttachmentType.HelmetCarbonFiber5:
			case EagleAttachmentType.HelmetDiamond1:
			case EagleAttachmentType.HelmetDiamond2:
			case EagleAttachmentType.HelmetDiamond3:
			case EagleAttachmentType.HelmetDiamond4:
			case EagleAttachmentType.HelmetDiamond5:
			{
				componentType = CustomizableComponentType.Helmet;
				break;
			}

			case EagleAttachmentType.JetpackLevel1Style1:
			case EagleAttachmentType.JetpackLevel1Style2:
			case EagleAttachmentType.JetpackLevel1Style3:
			case EagleAttachmentType.JetpackLevel1Style4:
			case EagleAttachmentType.JetpackLevel1Style5:
			case EagleAttachmentType.JetpackLevel2Style1:
			case EagleAttachmentType.JetpackLevel2Style2:
			case EagleAttachmentType.JetpackLevel2Style3:
			case EagleAttachmentType.JetpackLevel2Style4:
			case EagleAttachmentType.JetpackLevel2Style5:
			case EagleAttachmentType.JetpackLevel3Style1:
			case EagleAttachmentType.JetpackLevel3Style2:
			case EagleAttachmentType.JetpackLevel3Style3:
			case EagleAttachmentType.JetpackLevel3Style4:
			case EagleAttachmentType.JetpackLevel3Style5:
			case EagleAttachmentType.JetpackInsaneStyle1:
			case EagleAttachmentType.JetpackInsaneStyle2:
			case EagleAttachmentType.JetpackInsaneStyle3:
			case EagleAttachmentType.JetpackInsaneStyle4:
			case EagleAttachmentType.JetpackInsaneStyle5:
			{
				componentType = CustomizableComponentType.Jetpack;
				break;
			}

			case EagleAttachmentType.MissileLauncherLevel1:
			case EagleAttachmentType.MissileLauncherLevel2:
			{
				componentType = CustomizableComponentType.MissileLauncher1;
				break;
			}

			case EagleAttachmentType.MissileLauncherLevel3:
			case EagleAttachmentType.MissileLauncherInsane:
			{
				componentType = CustomizableComponentType.MissileLauncher2;
				break;
			}
        }

        return componentType;
    }

    /// <summary>
    /// The numeric suffix of body armor and jetpack types picks the eagle variant: 1 Bald, 2 Harpy,
    /// 3 EuropeWhiteTailed, 4 Crowned, 5 AsianStellers. Example: JetpackLevel2Style4 selects the
    /// CrownedEagle objects even on a BaldEagle controller. Every other type returns
    /// this.EagleType.
    /// </summary>
    private EagleType GetCustomizableComponentEagleType(EagleAttachmentType attachmentType)
    {
        EagleType componentEagleType = this.EagleType;
        switch(attachmentType)
        {
			case EagleAttachmentType.BodyArmorLeather1:
			case EagleAttachmentType.BodyArmorMetal1:
			case EagleAttachmentType.BodyArmorCarbonFiber1:
			case EagleAttachmentType.BodyArmorDiamond1:
			case EagleAttachmentType.JetpackLevel1Style1:
			case EagleAttachmentType.JetpackLevel2Style1:
			case EagleAttachmentType.JetpackLevel3Style1:
			case EagleAttachmentType.JetpackInsaneStyle1:
			{
				componentEagleType = EagleType.BaldEagle;
				break;
			}

			case EagleAttachmentType.BodyArmorLeather2:
			case EagleAttachmentType.BodyArmorMetal2:
			case EagleAttachmentType.BodyArmorCarbonFiber2:
			case EagleAttachmentType.BodyArmorDiamond2:
			case EagleAttachmentType.JetpackLevel1Style2:
			case EagleAttachmentType.JetpackLevel2Style2:
			case EagleAttachmentType.JetpackLevel3Style2:
			case EagleAttachmentType.JetpackInsaneStyle2:
			{
				componentEagleType = EagleType.HarpyEagle;
				break;
			}

			case EagleAttachmentType.BodyArmorLeather3:
			case EagleAttachmentType.BodyArmorMetal3:
			case EagleAttachmentType.BodyArmorCarbonFiber3:
			case EagleAttachmentType.BodyArmorDiamond3:
			case EagleAttachmentType.JetpackLevel1Style3:
			case EagleAttachmentType.JetpackLevel2Style3:
			case EagleAttachmentType.JetpackLevel3Style3:
			case EagleAttachmentType.JetpackInsaneStyle3:
			{
				componentEagleType = EagleType.EuropeWhiteTailedEagle;
				break;
			}

			case EagleAttachmentType.BodyArmorLeather4:
			case EagleAttachmentType.BodyArmorMetal4:
			case EagleAttachmentType.BodyArmorCarbonFiber4:
			case EagleAttachmentType.BodyArmorDiamond4:
			case EagleAttachmentType.JetpackLevel1Style4:
			case EagleAttachmentType.JetpackLevel2Style4:
			case EagleAttachmentType.JetpackLevel3Style4:
			case EagleAttachmentType.JetpackInsaneStyle4:
			{
				componentEagleType = EagleType.CrownedEagle;
				break;
			}

			case EagleAttachmentType.BodyArmorLeather5:
			case EagleAttachmentType.BodyArmorMetal5:
			case EagleAttachmentType.BodyArmorCarbonFiber5:
			case EagleAttachmentType.BodyArmorDiamond5:
			case EagleAttachmentType.JetpackLevel1Style5:
			case EagleAttachmentType.JetpackLevel2Style5:
			case EagleAttachmentType.JetpackLevel3Style5:
			case EagleAttachmentType.JetpackInsaneStyle5:
			{
				componentEagleType = EagleType.AsianStellersEagle;
				break;
			}
        }

        return componentEagleType;
    }

    /// <summary>
    /// Writes the _Metallic, _Glossiness and _EmissionColor properties, picking values first by
    /// material family (carbon fiber, diamond, leather or metal armor, or jetpack) and then by
    /// this.EagleType. Example: BodyArmorMetal1 on a HarpyEagle controller gives 0.223 metallic,
    /// 0.570 glossiness and emission of 1.3 on each channel. Only the body armor and jetpack
    /// branches set values.
    /// </summary>
    private void UpdateAttachmentMaterialProperties(EagleAttachmentType attachmentType, Material attachmentMaterial)
    {
        switch(attachmentType)
        {
			// Carbon fiber
			case EagleAttachmentType.BodyArmorCarbonFiber1 :
			case EagleAttachmentType.BodyArmorCarbonFiber2 :
			case EagleAttachmentType.BodyArmorCarbonFiber3 :
			case EagleAttachmentType.BodyArmorCarbonFiber4 :
			case EagleAttachmentType.BodyArmorCarbonFiber5 :
			{
				// The switch reads the controller's own eagle, so BodyArmorCarbonFiber3 on a
				// BaldEagle controller gets the bald values, not the EuropeWhiteTailed ones. An
				// eagle type with no case sets nothing.
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.139f);
						// The three-component Color constructor sets alpha to 1, and channels
						// above 1 give an emission brighter than white.
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						attachmentMaterial.SetFloat("_Glossiness", 1f);
						break;
					}
				
					case EagleType.BaldEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.127f);
						attachmentMaterial.SetFloat("_Glossiness", 0.278f);
						// This emission has no red channel, unlike the grey values used for the
						// other eagles.
						attachmentMaterial.SetColor("_EmissionColor", new Color(0f, 0.9f, 0.9f));
						break;
					}

					case EagleType.CrownedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0f);
						attachmentMaterial.SetFloat("_Glossiness", 0.302f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.0f, 1.0f, 1.0f));
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.041f);
						attachmentMaterial.SetFloat("_Glossiness", 0.048f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.2f, 1.2f, 1.2f));
						break;
					}

					case EagleType.HarpyEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0f);
						attachmentMaterial.SetFloat("_Glossiness", 0.539f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						break;
					}
				}
				break;
			}

			// Diamond
			case EagleAttachmentType.BodyArmorDiamond1 :
			case EagleAttachmentType.BodyArmorDiamond2 :
			case EagleAttachmentType.BodyArmorDiamond3 :
			case EagleAttachmentType.BodyArmorDiamond4 :
			case EagleAttachmentType.BodyArmorDiamond5 :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.139f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						attachmentMaterial.SetFloat("_Glossiness", 1f);
						break;
					}
				
					case EagleType.BaldEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.307f);
						attachmentMaterial.SetFloat("_Glossiness", 0.655f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(0f, 0.9f, 0.9f));
						break;
					}

					case EagleType.CrownedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.087f);
						attachmentMaterial.SetFloat("_Glossiness", 0.302f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.0f, 1.0f, 1.0f));
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.226f);
						attachmentMaterial.SetFloat("_Glossiness", 0.048f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.2f, 1.2f, 1.2f));
						break;
					}

					case EagleType.HarpyEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0f);
						attachmentMaterial.SetFloat("_Glossiness", 0.113f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						break;
					}
				}
				break;
			}

			// Leather
			case EagleAttachmentType.BodyArmorLeather1 :
			case EagleAttachmentType.BodyArmorLeather2 :
			case EagleAttachmentType.BodyArmorLeather3 :
			case EagleAttachmentType.BodyArmorLeather4 :
			case EagleAttachmentType.BodyArmorLeather5 :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						attachmentMaterial.SetFloat("_Glossiness", 1f);
						break;
					}
				
					case EagleType.BaldEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0f);
						// A black emission color with zero glossiness and metallic gives this
						// leather material no glow and no shine.
						attachmentMaterial.SetColor("_EmissionColor", new Color(0.0f, 0.0f, 0.0f));
						attachmentMaterial.SetFloat("_Glossiness", 0f);
						break;
					}

					case EagleType.CrownedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.087f);
						attachmentMaterial.SetFloat("_Glossiness", 0.302f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.0f, 1.0f, 1.0f));
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.226f);
						attachmentMaterial.SetFloat("_Glossiness", 0.048f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.2f, 1.2f, 1.2f));
						break;
					}

					case EagleType.HarpyEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0f);
						attachmentMaterial.SetFloat("_Glossiness", 0.386f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						break;
					}
				}
				break;
			}

			// Metal
			case EagleAttachmentType.BodyArmorMetal1 :
			case EagleAttachmentType.BodyArmorMetal2 :
			case EagleAttachmentType.BodyArmorMetal3 :
			case EagleAttachmentType.BodyArmorMetal4 :
			case EagleAttachmentType.BodyArmorMetal5 :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.139f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						attachmentMaterial.SetFloat("_Glossiness", 1f);
						break;
					}

					case EagleType.BaldEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.224f);
						attachmentMaterial.SetFloat("_Glossiness", 0.408f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(0f, 0.9f, 0.9f));
						break;
					}

					case EagleType.CrownedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.153f);
						attachmentMaterial.SetFloat("_Glossiness", 0.302f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.0f, 1.0f, 1.0f));
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.265f);
						attachmentMaterial.SetFloat("_Glossiness", 0.475f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.2f, 1.2f, 1.2f));
						break;
					}

					case EagleType.HarpyEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.223f);
						attachmentMaterial.SetFloat("_Glossiness", 0.570f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						break;
					}
				}
				break;
			}

			// ExoWings
			case EagleAttachmentType.ExoWingsLevel1 :
			case EagleAttachmentType.ExoWingsLevel2 :
			case EagleAttachmentType.ExoWingsInsane :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						break;
					}

					case EagleType.BaldEagle :
					{
						break;
					}

					case EagleType.CrownedEagle :
					{
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						break;
					}

					case EagleType.HarpyEagle :
					{
						break;
					}
				}
				break;
			}

			// Helmet Carbon Fiber
			case EagleAttachmentType.HelmetCarbonFiber1 :
			case EagleAttachmentType.HelmetCarbonFiber2 :
			case EagleAttachmentType.HelmetCarbonFiber3 :
			case EagleAttachmentType.HelmetCarbonFiber4 :
			case EagleAttachmentType.HelmetCarbonFiber5 :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						break;
					}

					case EagleType.BaldEagle :
					{
						break;
					}

					case EagleType.CrownedEagle :
					{
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						break;
					}

					case EagleType.HarpyEagle :
					{
						break;
					}
				}
				break;
			}

			// Helmet Diamond
			case EagleAttachmentType.HelmetDiamond1 :
			case EagleAttachmentType.HelmetDiamond2 :
			case EagleAttachmentType.HelmetDiamond3 :
			case EagleAttachmentType.HelmetDiamond4 :
			case EagleAttachmentType.HelmetDiamond5 :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						break;
					}

					case EagleType.BaldEagle :
					{
						break;
					}

					case EagleType.CrownedEagle :
					{
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						break;
					}

					case EagleType.HarpyEagle :
					{
						break;
					}
				}
				break;
			}

			// Helmet Leather
			case EagleAttachmentType.HelmetLeather1 :
			case EagleAttachmentType.HelmetLeather2 :
			case EagleAttachmentType.HelmetLeather3 :
			case EagleAttachmentType.HelmetLeather4 :
			case EagleAttachmentType.HelmetLeather5 :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						break;
					}
				
					case EagleType.BaldEagle :
					{
						break;
					}

					case EagleType.CrownedEagle :
					{
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						break;
					}

					case EagleType.HarpyEagle :
					{
						break;
					}
				}
				break;
			}

			// Helmet Metal
			case EagleAttachmentType.HelmetMetal1 :
			case EagleAttachmentType.HelmetMetal2 :
			case EagleAttachmentType.HelmetMetal3 :
			case EagleAttachmentType.HelmetMetal4 :
			case EagleAttachmentType.HelmetMetal5 :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						break;
					}

					case EagleType.BaldEagle :
					{
						break;
					}

					case EagleType.CrownedEagle :
					{
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						break;
					}

					case EagleType.HarpyEagle :
					{
						break;
					}
				}
				break;
			}

			// Jetpack
			case EagleAttachmentType.JetpackLevel1Style1 :
			case EagleAttachmentType.JetpackLevel1Style2 :
			case EagleAttachmentType.JetpackLevel1Style3 :
			case EagleAttachmentType.JetpackLevel1Style4 :
			case EagleAttachmentType.JetpackLevel1Style5 :
			case EagleAttachmentType.JetpackLevel2Style1 :
			case EagleAttachmentType.JetpackLevel2Style2 :
			case EagleAttachmentType.JetpackLevel2Style3 :
			case EagleAttachmentType.JetpackLevel2Style4 :
			case EagleAttachmentType.JetpackLevel2Style5 :
			case EagleAttachmentType.JetpackLevel3Style1 :
			case EagleAttachmentType.JetpackLevel3Style2 :
			case EagleAttachmentType.JetpackLevel3Style3 :
			case EagleAttachmentType.JetpackLevel3Style4 :
			case EagleAttachmentType.JetpackLevel3Style5 :
			case EagleAttachmentType.JetpackInsaneStyle1 :
			case EagleAttachmentType.JetpackInsaneStyle2 :
			case EagleAttachmentType.JetpackInsaneStyle3 :
			case EagleAttachmentType.JetpackInsaneStyle4 :
			case EagleAttachmentType.JetpackInsaneStyle5 :
			{
				// For each eagle, these jetpack values are the same as the metal body armor values
				// above.
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.139f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						attachmentMaterial.SetFloat("_Glossiness", 1f);
						break;
					}

					case EagleType.BaldEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.224f);
						attachmentMaterial.SetFloat("_Glossiness", 0.408f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(0f, 0.9f, 0.9f));
						break;
					}

					case EagleType.CrownedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.153f);
						attachmentMaterial.SetFloat("_Glossiness", 0.302f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.0f, 1.0f, 1.0f));
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.265f);
						attachmentMaterial.SetFloat("_Glossiness", 0.475f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.2f, 1.2f, 1.2f));
						break;
					}

					case EagleType.HarpyEagle :
					{
						attachmentMaterial.SetFloat("_Metallic", 0.223f);
						attachmentMaterial.SetFloat("_Glossiness", 0.570f);
						attachmentMaterial.SetColor("_EmissionColor", new Color(1.3f, 1.3f, 1.3f));
						break;
					}
				}
				break;
			}

			// Missile Launcher
			case EagleAttachmentType.MissileLauncherLevel1 :
			case EagleAttachmentType.MissileLauncherLevel2 :
			case EagleAttachmentType.MissileLauncherLevel3 :
			case EagleAttachmentType.MissileLauncherInsane :
			{
				switch(this.EagleType)
				{
					case EagleType.AsianStellersEagle :
					{
						break;
					}

					case EagleType.BaldEagle :
					{
						break;
					}

					case EagleType.CrownedEagle :
					{
						break;
					}

					case EagleType.EuropeWhiteTailedEagle :
					{
						break;
					}

					case EagleType.HarpyEagle :
					{
						break;
					}
				}
				break;
			}
		}
    }
	#endregion

	#region Inner Classes
	/// <summary>
	/// One eagle variant's objects within a slot, serializable so it can be set in the inspector.
	/// LoadAttachment uses entries whose ComponentEagleType matches the attachment's variant;
	/// LoadDefaultBelt uses the entry matching this.EagleType.
	/// </summary>
	[System.Serializable]
	public class EagleTypeComponentObject
	{
		public EagleType ComponentEagleType;
		/// <summary>
		/// Every object here is textured and toggled together, except in LoadDefaultBelt, which
		/// uses only index 1 of the BodyArmor entry.
		/// </summary>
		public GameObject[] ComponentGameObjects;
	}

	/// <summary>
	/// One slot on the eagle, holding an entry for each variant. The loops act on every entry whose
	/// variant matches, so two entries for the same variant both receive the attachment.
	/// </summary>
	[System.Serializable]
	public class CustomizableComponent
	{
		public CustomizableComponentType ComponentType;
		public List<EagleTypeComponentObject> ComponentObjects;
	}
	#endregion // Inner Classes
}
