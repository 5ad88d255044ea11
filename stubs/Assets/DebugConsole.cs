// Stand-in for the on-screen debug console asset, not the asset itself: the line goes to Debug.Log.
using UnityEngine;

public class DebugConsole {
	public static void Log(string message){
		Debug.Log(message);
	}
}
