/*
 * Describes a scene change for SceneDismissed handlers: the scene being left, the scene to go to,
 * and a screen item to load, each held as a plain settable property.
 */
using System;

public class SceneNavigationEventArgs : EventArgs
{
	private Scene _fromScene;
	private Scene _toScene;
	private ScreenItem _screenToLoad;

	public SceneNavigationEventArgs ()
	{
	}

	public Scene FromScene {
		get {
			return _fromScene;
		}
		set {
			_fromScene = value;
		}
	}

	public Scene ToScene {
		get {
			return _toScene;
		}
		set {
			_toScene = value;
		}
	}

	public ScreenItem ScreenToLoad {
		get {
			return _screenToLoad;
		}
		set {
			_screenToLoad = value;
		}
	}
}
