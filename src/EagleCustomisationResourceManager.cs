/*
 * Caches attachment textures loaded from Resources, one per attachment type, with a reference
 * count per type so a texture is unloaded only when its last user releases it. Callers pair each
 * LoadTextureForAttachment with an UnloadTextureForAttachment. The object survives scene loads and
 * unloads whatever is still cached when it is destroyed.
 */
using System.Collections.Generic;

using UnityEngine;

public class EagleCustomisationResourceManager : MonoBehaviour
{
	#region Member Variables
	
	/// <summary>
	/// Outstanding loads per type; never goes below zero.
	/// </summary>
	Dictionary<EagleAttachmentType, int> _attachmentTextureReferenceCount;
	/// <summary>
	/// A null value means the type was released or its load failed; the next load tries Resources
	/// again.
	/// </summary>
	Dictionary<EagleAttachmentType, Texture2D> _attachmentTextureList ;
	
	#endregion Member Variables
	
	
	#region Unity Callbacks
	
	void Awake()
	{
		_sharedInstance = this;
		
		DontDestroyOnLoad(this);
	}
	
	void OnDestroy()
	{
		// Releases every cached texture whatever its count, so later callers would have to reload.
		if(_attachmentTextureList == null)
		{
			return;
		}
		
		// need to unload before destroying....
		foreach(Texture2D texture in _attachmentTextureList.Values)
		{
			if(texture != null)
			{
				Resources.UnloadAsset(texture);
			}
		}
		
		_attachmentTextureList.Clear();
	}
	#endregion Unity Callbacks
	
	#region Shared Instance
	static EagleCustomisationResourceManager _sharedInstance = null;
	public static EagleCustomisationResourceManager GetSharedInstance()
	{
		return _sharedInstance;
	}
	
	#endregion Shared Instance
	
	#region Public Methods
	
	public Texture2D LoadTextureForAttachment(EagleAttachmentType attachmentType, string attachmentTextureName)
	{
		if(_attachmentTextureReferenceCount == null)
		{
			_attachmentTextureReferenceCount = new Dictionary<EagleAttachmentType, int>();
		}
		
		if(!_attachmentTextureReferenceCount.ContainsKey(attachmentType))
		{
			_attachmentTextureReferenceCount.Add(attachmentType, 0);
		}
		
		_attachmentTextureReferenceCount[attachmentType]++;
		
		
		if(_attachmentTextureList == null)
		{
			_attachmentTextureList = new Dictionary<EagleAttachmentType, Texture2D>();
		}
		
		if(!_attachmentTextureList.ContainsKey(attachmentType))
		{
			_attachmentTextureList.Add(attachmentType, null);
		}
		
		Texture2D returnedTexture = _attachmentTextureList[attachmentType];
		// Keyed by type alone: while a texture is cached for a type, attachmentTextureName is not
		// read, so a different name for that type still returns the cached texture.
		if(returnedTexture == null)
		{
			// load the texture:
			returnedTexture = Resources.Load("EagleAttachments/" + attachmentTextureName, typeof(Texture2D)) as Texture2D;
			
			// keep a cached version for re-use...
			_attachmentTextureList[attachmentType] = returnedTexture;
		}
		
		return returnedTexture;
		
	}
	
	public void UnloadTextureForAttachment(EagleAttachmentType attachmentType)
	{
		if(_attachmentTextureReferenceCount == null)
		{
			_attachmentTextureReferenceCount = new Dictionary<EagleAttachmentType, int>();
		}
		
		if(!_attachmentTextureReferenceCount.ContainsKey(attachmentType))
		{
			_attachmentTextureReferenceCount.Add(attachmentType, 0);
		}
		
		if(_attachmentTextureReferenceCount[attachmentType] > 0)
		{
			_attachmentTextureReferenceCount[attachmentType]--;
		}
		
		// Example: two loads give a count of 2; the first unload leaves 1 and keeps the texture,
		// and the second reaches 0, unloads it and clears the slot. An unload with no prior load
		// stays at 0.
		if(_attachmentTextureReferenceCount[attachmentType] <= 0)
		{
			_attachmentTextureReferenceCount[attachmentType] = 0;
			
			if(_attachmentTextureList != null && _attachmentTextureList.ContainsKey(attachmentType))
			{
				Texture2D texture = _attachmentTextureList[attachmentType];
				if(texture != null)
				{
					Resources.UnloadAsset(texture);
					_attachmentTextureList[attachmentType] = null;
				}
			}
		}
		
		
	}
	#endregion Public Methods
}
