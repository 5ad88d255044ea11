using System;
using UnityEngine.StandIn;

/// <summary>
/// Loads Boot, then runs the typed commands, one a line, until the input ends or the game quits.
/// </summary>
public static class Program {

	public static void Main () {
		Scenes.Enregistrer();
		Moteur.Charger("Boot");
		string ligne;
		while(!Moteur.quitte && (ligne = Console.ReadLine()) != null){
			Console.WriteLine("> "+ligne);
			Commandes.Executer(ligne, Console.Out);
		}
	}
}
