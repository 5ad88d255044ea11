using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, from Boot, with saved settings of its own.
/// </summary>
public static class Jeu {

	public static readonly string preferences = Path.Combine(Path.GetTempPath(), "tests-PlayerPrefs.txt");

	public static void Demarrer (bool effacer = true) {
		Moteur.fichierPreferences = preferences;
		if(effacer){
			File.Delete(preferences);
		}
		Moteur.Reinitialiser();
		Loading.niveau = 0;
		GestionJeu.ombre = true;
		Scenes.Enregistrer();
		Moteur.Charger("Boot");
	}

	public static void Menu () {
		Demarrer();
		Faire("wait 0.2");
	}

	public static void Niveau1 () {
		Menu();
		Faire("click Loading loadLevel1", "wait 0.2");
	}

	public static void Faire (params string[] commandes) {
		foreach(string c in commandes){
			Commandes.Executer(c, TextWriter.Null);
		}
	}

	public static void Attendre (float secondes) {
		Faire("wait "+secondes.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public static bool Actif (string nom) {
		return GameObject.Find(nom) != null;
	}

	public static string Texte (string nom) {
		return GameObject.Find(nom).GetComponent<UnityEngine.UI.Text>().text;
	}

	public static GestionJeu Partie () {
		return GameObject.Find("GestionJeu").GetComponent<GestionJeu>();
	}

	public static List<T> Tous<T> () where T : Component {
		return new List<UnityEngine.Object>(UnityEngine.Object.FindObjectsOfType(typeof(T))).ConvertAll(o => (T)o);
	}

	public static ControlBatimentHandler Batiment (int type) {
		return Tous<ControlBatimentHandler>().Find(b => b.typeObjet == type);
	}

	/// A unit as GestionJeu or the scene makes one, started and in its team after one frame.
	public static ControlObjHandler Unite (GameObject prefab, int equipe, float x, float z) {
		ControlObjHandler u = ((GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity)).GetComponent<ControlObjHandler>();
		u.numeroEquipe = equipe;
		u.activerSaisie = equipe == 1;
		Faire("wait 0.034");
		return u;
	}

	/// Runs frames until the condition holds, for at most that many real seconds: GestionJeu's
	/// search worker answers in real time.
	public static bool AttendreQue (Func<bool> condition, float secondes = 5) {
		Stopwatch montre = Stopwatch.StartNew();
		while(!condition()){
			if(montre.Elapsed.TotalSeconds > secondes){
				return false;
			}
			Faire("wait 0.034");
		}
		return true;
	}
}
