// The Unity stand-in's own driver: not Unity's API. It does what the engine does around the
// scripts: scenes made by registered builders, frames, key presses, and the records of what was
// played, drawn, opened and logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Moteur
	{
		/// Debug.Log lines, opened addresses, Quit and level loads, printed as they happen.
		public static readonly List<string> journal = new List<string>();
		/// "object:clip" for each sound played.
		public static readonly List<string> sons = new List<string>();
		/// The GL lines drawn in the last frame.
		public static readonly List<LigneGL> lignes = new List<LigneGL>();
		public static string fichierPreferences = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		public static bool quitte;

		internal static readonly List<GameObject> objets = new List<GameObject>();
		internal static readonly List<Object> aDetruire = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static string niveauDemande;
		internal static KeyCode? toucheFrame;
		static KeyCode? touche;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methodes = new Dictionary<string, MethodInfo>();

		internal static void Noter(string ligne)
		{
			journal.Add(ligne);
			Console.WriteLine(ligne);
		}

		/// What a scene file is to Unity: the builder makes the scene's objects.
		public static void EnregistrerScene(string nom, Action constructeur) { scenes[nom] = constructeur; }

		/// Forgets the scene, the records, the time and the saved settings read so far.
		public static void Reinitialiser()
		{
			foreach (GameObject g in objets.ToArray()) if (g.transform.parent == null) Detruire(g);
			aDetruire.Clear();
			routines.Clear();
			journal.Clear();
			sons.Clear();
			lignes.Clear();
			niveauDemande = null;
			touche = null;
			quitte = false;
			Time.timeScale = 1f;
			Time.time = 0;
			PlayerPrefs.Oublier();
		}

		/// Loads a scene at once, as Unity loads the first one.
		public static void Charger(string nom)
		{
			niveauDemande = nom;
			ChargerNiveauDemande();
		}

		public static void AppuyerTouche(KeyCode key) { touche = key; }

		/// Starts, updates, coroutines, agents, animations, rendering, then destroys and level load.
		public static void Frame(float duree)
		{
			toucheFrame = touche;
			touche = null;
			lignes.Clear();
			float dt = duree * Time.timeScale;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.timeSinceLevelLoad += dt;

			foreach (MonoBehaviour b in Scripts())
			{
				if (!b.demarre && Actif(b)) { b.demarre = true; Appeler(b, "Start"); }
			}
			foreach (MonoBehaviour b in Scripts())
			{
				if (b.demarre && Actif(b)) Appeler(b, "Update");
			}
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.proprietaire == null) { routines.Remove(c); continue; }
				WaitForSeconds attente = c.routine.Current as WaitForSeconds;
				if (attente != null && Time.time < attente.fin) continue;
				bool suite;
				try { suite = c.routine.MoveNext(); }
				catch (Exception e) { Noter("Exception " + e); suite = false; }
				if (!suite) routines.Remove(c);
			}
			foreach (Component c in Composants())
			{
				if (!c.gameObject.activeInHierarchy) continue;
				if (c is NavMeshAgent && ((NavMeshAgent)c).enabled) ((NavMeshAgent)c).Avancer(dt);
				if (c is Animation && ((Animation)c).enabled) ((Animation)c).Avancer(dt);
				if (c is Rigidbody) ((Rigidbody)c).Avancer(dt);
			}
			foreach (Component c in Composants())
			{
				if (!(c is Camera) || !((Camera)c).enabled || !c.gameObject.activeInHierarchy) continue;
				foreach (Component s in c.gameObject.composants.ToArray())
				{
					if (s is MonoBehaviour && ((MonoBehaviour)s).demarre && Actif((MonoBehaviour)s)) Appeler(s, "OnPostRender");
				}
			}
			while (aDetruire.Count > 0)
			{
				Object o = aDetruire[0];
				aDetruire.RemoveAt(0);
				if (o is GameObject) Detruire((GameObject)o);
				else if (!o.detruit) DetruireComposant((Component)o);
			}
			ChargerNiveauDemande();
			toucheFrame = null;
		}

		static void ChargerNiveauDemande()
		{
			if (niveauDemande == null) return;
			string nom = niveauDemande;
			niveauDemande = null;
			foreach (GameObject g in objets.ToArray())
			{
				if (g.transform.parent == null) Detruire(g);
			}
			routines.Clear();
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevelName = nom;
			Noter("LoadLevel " + nom);
			scenes[nom]();
		}

		/// With its children. OnDestroy is called on the scripts that have started, while the
		/// whole hierarchy is still there.
		static void Detruire(GameObject g)
		{
			if (g.detruit) return;
			AppelerOnDestroy(g);
			Effacer(g);
			g.transform.parent = null;
		}

		static void AppelerOnDestroy(GameObject g)
		{
			foreach (Component c in g.composants.ToArray()) if (c is MonoBehaviour && ((MonoBehaviour)c).demarre) Appeler(c, "OnDestroy");
			foreach (Transform enfant in g.transform.enfants.ToArray()) AppelerOnDestroy(enfant.gameObject);
		}

		static void Effacer(GameObject g)
		{
			foreach (Transform enfant in g.transform.enfants.ToArray()) Effacer(enfant.gameObject);
			foreach (Component c in g.composants) c.detruit = true;
			g.detruit = true;
			objets.Remove(g);
		}

		static void DetruireComposant(Component c)
		{
			if (c is MonoBehaviour && ((MonoBehaviour)c).demarre) Appeler(c, "OnDestroy");
			c.detruit = true;
			if (!(c is Transform)) c.gameObject.composants.Remove(c);
		}

		static bool Actif(MonoBehaviour b)
		{
			return !b.detruit && b.enabled && b.gameObject.activeInHierarchy;
		}

		static List<Component> Composants()
		{
			List<Component> tous = new List<Component>();
			foreach (GameObject g in objets.ToArray()) tous.AddRange(g.composants);
			return tous;
		}

		static List<MonoBehaviour> Scripts()
		{
			return Composants().FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c);
		}

		/// Calls a script's message by name, as Unity does; an exception is logged and the frame
		/// goes on.
		static void Appeler(Component cible, string message)
		{
			Type type = cible.GetType();
			string cle = type.FullName + "." + message;
			MethodInfo m;
			if (!methodes.TryGetValue(cle, out m))
			{
				m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methodes[cle] = m;
			}
			if (m == null) return;
			try { m.Invoke(cible, null); }
			catch (TargetInvocationException e) { Noter("Exception " + e.InnerException); }
		}
	}

	/// A GL line drawn.
	public struct LigneGL
	{
		public Color couleur;
		public Vector3 debut, fin;
	}
}
