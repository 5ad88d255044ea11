/*
 * Runs one typed line against the running scene and writes any reply to sortie. Executer splits
 * the line into words and dispatches on the first one. click reaches a component method through
 * cliquer, which converts each text argument with argument and prints any return value with
 * decrire. key and wait step Moteur one frame at a time. show prints the level, resources, sounds
 * and GL lines recorded in Moteur, then the tree of active objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands: click OBJECT METHOD [ARG...], key NAME, wait SECONDS, show.
/// </summary>
public static class Commandes {

	/// <summary>
	/// One frame at 30 per second, the same 30 that wait uses to turn seconds into frames.
	/// </summary>
	public const float frame = 1f/30;

	public static void Executer (string ligne, TextWriter sortie) {
		// A name with spaces is written in quotes: "Main Camera".
		List<string> liste = new List<string>();
		// Group 1 succeeds only for a quoted run and gives its text without the quotes; otherwise
		// the whole run of non-spaces is taken. So click "Main Camera" Foo gives click, Main
		// Camera, Foo.
		foreach(Match m in Regex.Matches(ligne, "\"([^\"]*)\"|\\S+")){
			liste.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Value);
		}
		string[] mots = liste.ToArray();
		if(mots.Length == 0){
			return;
		}
		switch(mots[0]){
		case "click":
			cliquer(mots, sortie);
			break;
		case "key":
			// The key name must match a KeyCode exactly; an unknown or missing name throws out of
			// Executer.
			Moteur.AppuyerTouche((KeyCode)Enum.Parse(typeof(KeyCode), mots[1]));
			Moteur.Frame(frame);
			break;
		case "wait":
			// Seconds are read in the invariant culture and rounded to whole frames: wait 0.5
			// gives 15 frames, and wait 0.01 gives 0 frames, so nothing advances.
			int nb = (int)Math.Round(float.Parse(mots[1], CultureInfo.InvariantCulture) * 30);
			Stopwatch montre = Stopwatch.StartNew();
			for(int i = 0; i < nb && !Moteur.quitte; i++){
				Moteur.Frame(frame);
				// At most ten times faster than real time: GestionJeu's search worker answers in real time.
				TimeSpan reste = TimeSpan.FromSeconds((i + 1) * frame / 10) - montre.Elapsed;
				// After frame i+1, at least (i+1)/300 s must have passed; for example 30 frames
				// take at least 0.1 s, and the sleep makes up any shortfall.
				if(reste > TimeSpan.Zero){
					Thread.Sleep(reste);
				}
			}
			break;
		case "show":
			montrer(sortie);
			break;
		default:
			sortie.WriteLine("unknown command "+mots[0]);
			break;
		}
	}

	// As a UI button or a mouse click does: the first component of the object that has the method.
	static void cliquer (string[] mots, TextWriter sortie) {
		// A command without a method name is reported the same way as an unknown object; Find sees
		// only active objects.
		GameObject cible = mots.Length > 2 ? GameObject.Find(mots[1]) : null;
		if(cible == null){
			sortie.WriteLine("no active object "+(mots.Length > 1 ? mots[1] : ""));
			return;
		}
		foreach(Component c in cible.GetComponents<Component>()){
			// Methods may be public or private, instance or static. Only the first method whose
			// name and argument count match, in component order, is tried, so another overload
			// with the same count is never reached.
			foreach(MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)){
				ParameterInfo[] parametres = m.GetParameters();
				if(m.Name != mots[2] || parametres.Length != mots.Length - 3){
					continue;
				}
				object[] arguments = new object[parametres.Length];
				for(int i = 0; i < parametres.Length; i++){
					// A conversion error throws out of Executer; only exceptions raised inside the
					// invoked method are caught below.
					arguments[i] = argument(mots[i + 3], parametres[i].ParameterType);
				}
				try{
					object resultat = m.Invoke(m.IsStatic ? null : c, arguments);
					if(m.ReturnType != typeof(void)){
						sortie.WriteLine(mots[2]+" returned "+decrire(resultat));
					}
				}catch(TargetInvocationException e){
					sortie.WriteLine("Exception "+e.InnerException.Message);
				}
				return;
			}
		}
		sortie.WriteLine("no method "+mots[2]+" on "+mots[1]);
	}

	static object argument (string texte, Type type) {
		// Vectors are written without spaces as x,y[,z]: 1,0,2 gives Vector3(1, 0, 2), and too few
		// numbers throw.
		string[] n = texte.Split(',');
		Func<int, float> nombre = i => float.Parse(n[i], CultureInfo.InvariantCulture);
		if(type == typeof(Vector3)){
			return new Vector3(nombre(0), nombre(1), nombre(2));
		}
		if(type == typeof(Vector2)){
			return new Vector2(nombre(0), nombre(1));
		}
		if(type == typeof(GameObject)){
			return GameObject.Find(texte);
		}
		if(typeof(Component).IsAssignableFrom(type)){
			GameObject g = GameObject.Find(texte);
			return g == null ? null : g.GetComponent(type.Name);
		}
		// Other types go through Convert.ChangeType: numbers, bools and strings convert, while an
		// enum parameter throws.
		return Convert.ChangeType(texte, type, CultureInfo.InvariantCulture);
	}

	static string decrire (object resultat) {
		// A list of transforms prints as its names, for example [Peon Archer]; anything else
		// prints by ToString, and null as nothing.
		if(resultat is List<Transform>){
			return "["+string.Join(" ", ((List<Transform>)resultat).ConvertAll(t => t.name))+"]";
		}
		return ""+resultat;
	}

	static void montrer (TextWriter sortie) {
		sortie.WriteLine("level "+Application.loadedLevelName);
		if(Application.loadedLevelName.StartsWith("Niveau")){
			sortie.WriteLine("gold "+GestionJeu.ressourceOR+" wood "+GestionJeu.ressourceBOIS);
		}
		// The sounds played since the last show, each once with its count.
		List<string> sons = new List<string>();
		// Each sound keeps the order of its first appearance: a, b, a prints a x2 and then b x1.
		foreach(string s in Moteur.sons){
			if(!sons.Contains(s)){
				sons.Add(s);
			}
		}
		foreach(string s in sons){
			sortie.WriteLine("sound "+s+" x"+Moteur.sons.FindAll(x => x == s).Count);
		}
		Moteur.sons.Clear();
		// Unlike the sounds, the lines are not cleared here.
		foreach(LigneGL l in Moteur.lignes){
			sortie.WriteLine("line "+l.debut+" "+l.fin+" "+l.couleur);
		}
		foreach(GameObject g in Object.FindObjectsOfType(typeof(GameObject))){
			if(g.transform.parent == null){
				montrer(g.transform, "  ", sortie);
			}
		}
	}

	// Each active object, its children under it.
	static void montrer (Transform t, string marge, TextWriter sortie) {
		string ligne = marge+t.name;
		UnityEngine.UI.Text texte = t.GetComponent<UnityEngine.UI.Text>();
		if(texte != null){
			ligne += ": "+texte.text;
		}
		if(t.GetComponent<GUIText>() != null){
			ligne += ": "+t.GetComponent<GUIText>().text;
		}
		AudioSource source = t.GetComponent<AudioSource>();
		// Only a playing, looping source is shown; one-shot sounds appear in the sound list
		// instead.
		if(source != null && source.isPlaying && source.loop){
			ligne += " (plays "+source.clip.name+")";
		}
		sortie.WriteLine(ligne);
		for(int i = 0; i < t.childCount; i++){
			// An inactive child is skipped together with its whole subtree; each deeper level is
			// indented two more spaces.
			if(t.GetChild(i).gameObject.activeSelf){
				montrer(t.GetChild(i), marge+"  ", sortie);
			}
		}
	}
}
