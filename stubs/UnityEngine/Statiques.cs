// Stand-in for Unity's engine (UnityEngine), not Unity itself: time, application, screen, input,
// log, physics settings and player preferences.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }

		/// At the end of the frame.
		public static void LoadLevel(string name) { Moteur.niveauDemande = name; }
		/// <summary>
		/// Only records the address through Moteur.Noter and opens nothing, unlike Unity, which
		/// hands it to the system.
		/// </summary>
		public static void OpenURL(string url) { Moteur.Noter("OpenURL " + url); }
		public static void Quit() { Moteur.quitte = true; Moteur.Noter("Quit"); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 and writable here, unlike Unity, where Screen.width and height are
		/// read-only and follow the display.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Moteur.toucheFrame == key; }
	}

	public static class Debug
	{
		public static void Log(object message) { Moteur.Noter("Debug.Log " + message); }
	}

	public static class Physics
	{
		// The stand-in has no collisions to ignore.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
	}

	/// Kept in the text file Moteur.fichierPreferences, one "key=value" a line.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> valeurs;

		static Dictionary<string, int> Valeurs
		{
			get
			{
				if (valeurs == null)
				{
					valeurs = new Dictionary<string, int>();
					if (File.Exists(Moteur.fichierPreferences))
					{
						foreach (string ligne in File.ReadAllLines(Moteur.fichierPreferences))
						{
							string[] parties = ligne.Split('=');
							if (parties.Length == 2) valeurs[parties[0]] = int.Parse(parties[1]);
						}
					}
				}
				return valeurs;
			}
		}

		internal static void Oublier() { valeurs = null; }

		public static int GetInt(string key, int defaultValue) { int v; return Valeurs.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Valeurs[key] = value; }

		public static void Save()
		{
			List<string> lignes = new List<string>();
			foreach (KeyValuePair<string, int> p in Valeurs) lignes.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(Moteur.fichierPreferences, lignes);
		}
	}
}
