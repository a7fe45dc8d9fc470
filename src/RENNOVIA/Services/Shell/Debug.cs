using UnityEngine;
using UnityEngine.UI;

namespace RENNOVIA.Services.Shell
{
	/// <summary>
	/// Shares its name with UnityEngine.Debug, so other files choose one through a using alias.
	/// </summary>
	public class Debug : GlobalSingletonBehaviour<Debug>
	{
		
		public static Text _textUI;
		public Text TextUI;

		public void Start()
		{
			DontDestroyOnLoad(gameObject);
			// Static copy so that the static Log can write to the on-screen text.
			_textUI = instance.TextUI;
		}

		// For TextUI param:
		// 1. See UI text object in Prefabs/Base-shell-prefabs/Canvas/Debug Canvas/Debug-Text:
		// 2. Select Debug object in Base-shell-prefabs.prefab.
		//    See the field "Text UI". For it locate the Debug-Text from hierarchy.

		public static void Log(params object[] message)
		{
			// use this high able platform independent method
			// http://answers.unity3d.com/questions/124357/debuglog-in-real-apps-and-testing-on-smartphones.html
			// http://forum.unity3d.com/threads/platform-independent-log-class.381778/
			if (GameOptions.ENABLE_DEBUG_LOG == false)
				return;

			// Null arguments become empty strings.
			string messageString = string.Concat(message);

			UnityEngine.Debug.Log(string.Concat("<color=#188F9A>Shell Manager: </color>", messageString));

			// Ensure debug message and set valid data
			if (UnityEngine.Debug.isDebugBuild == true && _textUI != null)
			{
				// The newest message goes on top of the on-screen text.
				_textUI.text = string.Concat(messageString, "\n", _textUI.text);
			}
			else
			{
				// Picks up the Text from the instance if Start has not run yet.
				if (_textUI == null)
					_textUI = instance.TextUI;
			}

		}
		
		public static void LogError(params object[] message)
		{
			if (GameOptions.ENABLE_ERROR_LOG == false)
				return;

			// The frame number helps order errors against other logs.
			string messageString = string.Concat("\n<color=#FF0000 >", string.Concat(message), " at frame " + Time.frameCount.ToString(), "</color>");
			
			// http://forum.unity3d.com/threads/platform-independent-log-class.381778/
			UnityEngine.Debug.LogError(messageString);
		}
		
		
	}
}
