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

	public static GameObject Objet (string nom) {
		return GameObject.Find(nom);
	}
}
