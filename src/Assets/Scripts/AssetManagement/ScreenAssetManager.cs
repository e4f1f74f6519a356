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
	
	Dictionary<UIScreen, int> _screenReferenceCount;
	Dictionary<UIScreen, List<Texture2D>> _screenAtlasList;
	
	Dictionary<ScreenFont, int> _fontReferenceCount;
	Dictionary<ScreenFont, Texture2D> _fontTextureList;
	
	#endregion Member Variables
	
	
	#region Unity Callbacks
	
	void Awake()
	{
		_sharedInstance = this;
		
		_screenReferenceCount = new Dictionary<UIScreen, int>();
		_screenAtlasList = new Dictionary<UIScreen, List<Texture2D>>();
		_fontReferenceCount = new Dictionary<ScreenFont, int>();
		_fontTextureList = new Dictionary<ScreenFont, Texture2D>();
		
		DontDestroyOnLoad(this);
	}
	
	void OnDestroy()
	{
		if(_screenAtlasList == null)
		{
			return;
		}
		
		// need to unload before destroying....
		foreach(UIScreen screen in new List<UIScreen>(_screenAtlasList.Keys))
		{
			ReleaseScreenAssets(screen);
		}
		
		foreach(ScreenFont font in new List<ScreenFont>(_fontTextureList.Keys))
		{
			ReleaseFont(font);
		}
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
		if(!_screenReferenceCount.ContainsKey(screen))
		{
			_screenReferenceCount.Add(screen, 0);
		}
		
		_screenReferenceCount[screen]++;
		
		if(force)
		{
			ReleaseScreenAssets(screen);
		}
		
		if(!_screenAtlasList.ContainsKey(screen))
		{
			List<Texture2D> atlasList = new List<Texture2D>();
			for(int atlasNumber = 1; atlasNumber <= atlasCount; atlasNumber++)
			{
				atlasList.Add(Resources.Load(kScreenAtlasFolder + screen.ToString() + atlasNumber, typeof(Texture2D)) as Texture2D);
			}
			
			// keep them until no screen uses them...
			_screenAtlasList.Add(screen, atlasList);
			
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
		if(!_screenReferenceCount.ContainsKey(screen))
		{
			return;
		}
		
		if(_screenReferenceCount[screen] > 0)
		{
			_screenReferenceCount[screen]--;
		}
		
		if(_screenReferenceCount[screen] <= 0 || force)
		{
			_screenReferenceCount[screen] = 0;
			ReleaseScreenAssets(screen);
		}
	}
	
	public void LoadFont(ScreenFont font)
	{
		if(!_fontReferenceCount.ContainsKey(font))
		{
			_fontReferenceCount.Add(font, 0);
		}
		
		_fontReferenceCount[font]++;
		
		if(!_fontTextureList.ContainsKey(font))
		{
			_fontTextureList.Add(font, Resources.Load(kFontFolder + font.ToString(), typeof(Texture2D)) as Texture2D);
		}
	}
	
	public void UnLoadFont(ScreenFont font)
	{
		if(!_fontReferenceCount.ContainsKey(font))
		{
			return;
		}
		
		if(_fontReferenceCount[font] > 0)
		{
			_fontReferenceCount[font]--;
		}
		
		if(_fontReferenceCount[font] <= 0)
		{
			_fontReferenceCount[font] = 0;
			ReleaseFont(font);
		}
	}
	#endregion Public Methods
	
	#region Private Methods
	
	void ReleaseScreenAssets(UIScreen screen)
	{
		if(_screenAtlasList.ContainsKey(screen))
		{
			foreach(Texture2D texture in _screenAtlasList[screen])
			{
				if(texture != null)
				{
					Resources.UnloadAsset(texture);
				}
			}
			
			_screenAtlasList.Remove(screen);
		}
	}
	
	void ReleaseFont(ScreenFont font)
	{
		if(_fontTextureList.ContainsKey(font))
		{
			Texture2D texture = _fontTextureList[font];
			if(texture != null)
			{
				Resources.UnloadAsset(texture);
			}
			
			_fontTextureList.Remove(font);
		}
	}
	#endregion Private Methods
}
