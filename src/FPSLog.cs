/*
 * Counts frames over each accumulated second of frame time and draws the latest count in a
 * top-left GUI label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSLog : MonoBehaviour {

	private float fps;
	private float _duration;
	private int _count = 0;

	public Text FPSLabel;

	#region MonoBehaviour
	void OnEnable()
	{
	}

	void Update()
	{
		_duration += Time.deltaTime;
		if (_duration >= 1.0f)
		{
			fps = _count;
			_duration = 0;
			_count = 0;
		}

		_count++ ;
	}

	void OnGUI()
	{
		GUI.Label (new Rect (0, 0, 100, 40), "FPS: " + fps);
	}
	#endregion

}
