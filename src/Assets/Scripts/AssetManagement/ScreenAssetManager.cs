using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Loads and releases the UI assets of the screens: the atlas textures of each screen
/// (Resources/ScreenAtlases/&lt;screen&gt;&lt;number&gt;) and the bitmap fonts (Resources/Fonts/&lt;font&gt;).
/// Screens share assets (e.g. EagleShopCommon), so each set is counted and released when no screen uses it.
/// </summary>
public class ScreenAssetManager : MonoBehaviour
{
	#region Constants
	
	const string kScreenAtlasFolder = "ScreenAtlases/";
	const string kFontFolder = "Fonts/";
	
	#endregion Constants
	
	#region Member Variables
	
	RefCountedTextures<UIScreen> _screenAtlases;
	RefCountedTextures<ScreenFont> _fontTextures;
	
	#endregion Member Variables
	
	
	#region Unity Callbacks
	
	void Awake()
	{
		_sharedInstance = this;
		
		_screenAtlases = new RefCountedTextures<UIScreen>();
		_fontTextures = new RefCountedTextures<ScreenFont>();
		
		DontDestroyOnLoad(this);
	}
	
	void OnDestroy()
	{
		if(_screenAtlases == null)
		{
			return;
		}
		
		// need to unload before destroying....
		_screenAtlases.ReleaseAll();
		_fontTextures.ReleaseAll();
	}
	#endregion Unity Callbacks
	
	#region Shared Instance
	static ScreenAssetManager _sharedInstance = null;
	public static ScreenAssetManager GetSharedInstance()
	{
		return _sharedInstance;
	}
	
	#endregion Shared Instance
	
	#region Public Methods
	
	/// <summary>
	/// Loads the atlas textures of a screen (run it as a coroutine before showing the screen).
	/// </summary>
	/// <param name="screen">The screen.</param>
	/// <param name="atlasCount">Number of atlas textures the screen's art is split in.</param>
	/// <param name="force">Load the textures again even if they are loaded.</param>
	public IEnumerator LoadAssetsForScreen(UIScreen screen, int atlasCount = 1, bool force = false)
	{
		bool loadedNow = _screenAtlases.Retain(screen, force, () =>
		{
			List<Texture2D> atlasList = new List<Texture2D>();
			for(int atlasNumber = 1; atlasNumber <= atlasCount; atlasNumber++)
			{
				atlasList.Add(Resources.Load(kScreenAtlasFolder + screen.ToString() + atlasNumber, typeof(Texture2D)) as Texture2D);
			}
			return atlasList;
		});
		
		if(loadedNow)
		{
			// let a frame pass after the loading, as with a large texture...
			yield return null;
		}
	}
	
	/// <summary>
	/// Releases the atlas textures of a screen when no other screen uses them.
	/// </summary>
	/// <param name="screen">The screen.</param>
	/// <param name="force">Release them even if other screens still use them.</param>
	public void UnLoadAssetsForScreen(UIScreen screen, bool force = false)
	{
		_screenAtlases.Release(screen, force);
	}
	
	public void LoadFont(ScreenFont font)
	{
		_fontTextures.Retain(font, false, () => new List<Texture2D> { Resources.Load(kFontFolder + font.ToString(), typeof(Texture2D)) as Texture2D });
	}
	
	public void UnLoadFont(ScreenFont font)
	{
		_fontTextures.Release(font, false);
	}
	#endregion Public Methods
	
	#region Reference-counted Textures
	
	/// <summary>
	/// Textures loaded per key and counted per user: loaded by the first user, kept until no user is left.
	/// </summary>
	class RefCountedTextures<TKey>
	{
		Dictionary<TKey, int> _referenceCount = new Dictionary<TKey, int>();
		Dictionary<TKey, List<Texture2D>> _textures = new Dictionary<TKey, List<Texture2D>>();
		
		/// <summary>
		/// Counts one more user of the key's textures and loads them if they are not loaded.
		/// </summary>
		/// <param name="key">The textures' key.</param>
		/// <param name="force">Load the textures again even if they are loaded.</param>
		/// <param name="load">Loads the textures.</param>
		/// <returns><c>true</c> if the textures were loaded now.</returns>
		public bool Retain(TKey key, bool force, Func<List<Texture2D>> load)
		{
			int count;
			_referenceCount.TryGetValue(key, out count);
			_referenceCount[key] = count + 1;
			
			if(force)
			{
				Unload(key);
			}
			
			if(_textures.ContainsKey(key))
			{
				return false;
			}
			
			// keep them until no user is left...
			_textures.Add(key, load());
			return true;
		}
		
		/// <summary>
		/// Counts one user less of the key's textures and unloads them when none is left.
		/// </summary>
		/// <param name="key">The textures' key.</param>
		/// <param name="force">Unload them even if other users are left.</param>
		public void Release(TKey key, bool force)
		{
			int count;
			if(!_referenceCount.TryGetValue(key, out count))
			{
				return;
			}
			
			if(count > 0)
			{
				count--;
			}
			
			if(count <= 0 || force)
			{
				count = 0;
				Unload(key);
			}
			_referenceCount[key] = count;
		}
		
		/// <summary>
		/// Unloads all the textures, whatever their count.
		/// </summary>
		public void ReleaseAll()
		{
			foreach(TKey key in new List<TKey>(_textures.Keys))
			{
				Unload(key);
			}
		}
		
		void Unload(TKey key)
		{
			List<Texture2D> textures;
			if(_textures.TryGetValue(key, out textures))
			{
				foreach(Texture2D texture in textures)
				{
					if(texture != null)
					{
						Resources.UnloadAsset(texture);
					}
				}
				
				_textures.Remove(key);
			}
		}
	}
	#endregion Reference-counted Textures
}
