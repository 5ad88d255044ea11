/*
 * Registers a builder for Boot, Menu and Niveau1 to Niveau10 with Moteur. When a scene loads, its
 * builder creates named GameObjects, adds the game's components and fills their public fields. The
 * helpers objet, clip and texte make a named object at (x, 0, z) under an optional parent, a
 * silent clip of a given length, and an object carrying a UI Text. Each level builder first fills
 * an inactive Prefabs object, because unite looks up that object's arrow and explosion children
 * when it builds the unit templates handed to GestionJeu.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// What the scene files are to Unity: each builder makes the objects that the scene's scripts look
/// for and sets what Unity's inspector would set. Art is left out. Prefabs are kept under an
/// inactive object, so they never run.
/// </summary>
public static class Scenes {

	public static void Enregistrer () {
		Moteur.EnregistrerScene("Boot", boot);
		Moteur.EnregistrerScene("Menu", menu);
		// All ten levels share one builder; the level number appears only in the scene name.
		for(int i = 1; i <= 10; i++){
			Moteur.EnregistrerScene("Niveau"+i, niveau);
		}
	}

	/// <summary>
	/// x and z are world coordinates, not offsets from the parent, so a child made with the
	/// defaults sits at the origin; callers needing a height set it afterwards.
	/// </summary>
	static GameObject objet (string nom, GameObject parent, float x = 0, float z = 0) {
		GameObject g = new GameObject(nom);
		g.transform.position = new Vector3(x, 0, z);
		if(parent != null){
			g.transform.parent = parent.transform;
		}
		return g;
	}

	static AudioClip clip (string nom, float secondes) {
		// Uses 44100 samples per second on one channel: 0.5 s gives 22050 samples, which is a
		// length of 0.5 s.
		return AudioClip.Create(nom, (int)(secondes * 44100), 1, 44100, false, false);
	}

	static GameObject texte (string nom, GameObject parent) {
		GameObject g = objet(nom, parent);
		g.AddComponent<Text>();
		return g;
	}

	static void boot () {
		// Only Boot's Loading has autoLoad set; Menu's Loading keeps the default.
		objet("Loading", null).AddComponent<Loading>().autoLoad = true;
	}

	static void menu () {
		// Tagged MainCamera so that Camera.main can find it.
		objet("Main Camera", null).AddComponent<Camera>().gameObject.tag = "MainCamera";
		GameObject g = objet("InitMenu", null);
		g.AddComponent<AudioSource>().clip = clip("clic", 0.3f);
		InitMenu init = g.AddComponent<InitMenu>();
		init.Menu = objet("Menu", null);
		init.Settings = objet("Settings", null);
		// The four sound and music toggles are children of Settings, so hiding Settings also hides
		// them.
		init.SoundON = objet("SoundON", init.Settings);
		init.SoundOFF = objet("SoundOFF", init.Settings);
		init.MusicON = objet("MusicON", init.Settings);
		init.MusicOFF = objet("MusicOFF", init.Settings);
		g = objet("Loading", null);
		g.AddComponent<AudioSource>().clip = clip("clic", 0.3f);
		g.AddComponent<Loading>();
		GameObject prefabs = objet("Prefabs", null);
		// Deactivated before Coin is handed over, so Coin is inactive in the hierarchy and is
		// reached only through PrefabCoins.
		prefabs.SetActive(false);
		objet("Coins", null).AddComponent<MenuCreerCoins>().PrefabCoins = objet("Coin", prefabs);
		sons();
	}

	static void sons () {
		GameObject g = objet("SoundManager", null);
		g.AddComponent<AudioSource>();
		SoundManager sons = g.AddComponent<SoundManager>();
		// Every public field of SoundManager is an AudioClip. Each gets a half-second clip named
		// after its field, so a played effect is recorded under that field name.
		foreach(FieldInfo f in typeof(SoundManager).GetFields()){
			f.SetValue(sons, clip(f.Name, 0.5f));
		}
		g = objet("GestionMusique", null);
		g.AddComponent<AudioSource>();
		GestionMusique musique = g.AddComponent<GestionMusique>();
		musique.musiqueMenu = clip("musiqueMenu", 60);
		musique.musiqueNiveau = clip("musiqueNiveau", 60);
	}

	static GameObject unite (string nom, TypePerso type, GameObject prefabs, int vie, int degat, int rayAttack) {
		GameObject g = objet(nom, prefabs);
		// Speed 8 replaces the NavMeshAgent default of 3.5.
		g.AddComponent<NavMeshAgent>().speed = 8;
		g.AddComponent<NavMeshObstacle>();
		Animation animation = g.AddComponent<Animation>();
		// These six names are each added with an empty clip, so Animation lookups by these names
		// find a state.
		foreach(string c in new string[] { "Orc_Idle", "Orc_Run", "Orc_Attack01", "Orc_Shoot", "Orc_Spellcast", "Orc_Death" }){
			animation.AddClip(new AnimationClip(), c);
		}
		g.AddComponent<Collider>();
		objet("Orc006", g).AddComponent<Renderer>();
		objet("SelectedIndicator", g);
		objet("Ombre", g);
		ControlObjHandler unite = g.AddComponent<ControlObjHandler>();
		unite.typePerso = type;
		unite.numeroEquipe = 1;
		unite.activerSaisie = true;
		unite.vie = vie;
		unite.degat = degat;
		unite.rayAttack = rayAttack;
		// The axe and both bags are children of the unit; both bags start hidden.
		unite.hache = objet("Hache", g).transform;
		unite.SacOr = objet("SacOr", g);
		unite.SacOr.SetActive(false);
		unite.SacBois = objet("SacBois", g);
		unite.SacBois.SetActive(false);
		// FindChild looks only at the direct children of prefabs, so Fleche and Explosion must
		// exist before any unit is built; niveau creates them first. Otherwise FindChild gives
		// null and the call chained onto it throws.
		unite.projectile = prefabs.transform.FindChild("Fleche").GetComponent<Rigidbody>();
		unite.explosion = prefabs.transform.FindChild("Explosion").gameObject;
		return g;
	}

	static GameObject batiment (string nom, int type, int equipe, int nbPerso, float x, float z) {
		ControlBatimentHandler b = objet(nom, null, x, z).AddComponent<ControlBatimentHandler>();
		b.typeObjet = type;
		b.numeroEquipe = equipe;
		b.nbPerso = nbPerso;
		// Type -1, the QG here, gets size 2 and 1000 life; every other type gets size 1 and 500
		// life.
		b.tailleObjet = type == -1 ? 2 : 1;
		b.vie = type == -1 ? 1000 : 500;
		return b.gameObject;
	}

	static void niveau () {
		GameObject prefabs = objet("Prefabs", null);
		objet("Fleche", prefabs).AddComponent<Rigidbody>();
		objet("Explosion", prefabs);
		// Deactivated after its children are added; they stay active themselves but are inactive
		// in the hierarchy through this object.
		prefabs.SetActive(false);

		GameObject camera = objet("Main Camera", null, 85, 3);
		// objet sets only x and z, so the height of 30 is set here.
		camera.transform.position = new Vector3(85, 30, 3);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The grid root sits at (60, 0, 0) with 20 rows and 20 columns.
		GridGenerator grille = objet("Grid", null, 60, 0).AddComponent<GridGenerator>();
		grille.Rows = 20;
		grille.Columns = 20;
		ObjectCreationGUIController creation = camera.AddComponent<ObjectCreationGUIController>();
		creation.MainGridGenerator = grille;
		creation.GridObjGridMaterial = new Material("");
		creation.GridObjGridMaterial.color = new Color(0, 1, 0);
		// Two objects to hand to the camera's GridObjectCreation, as the build system would: one
		// on the grid, one half off it.
		float[] fantomes = { 70, 10, 10, 61, 2.5f, 5 };
		// The values come in triples of x, z and size: Fantome at (70, 10) is 10 wide and long,
		// and FantomeHors at (61, 2.5) is 5 wide and long.
		for(int i = 0; i < fantomes.Length; i += 3){
			GridObject fantome = objet(i == 0 ? "Fantome" : "FantomeHors", null, fantomes[i], fantomes[i + 1]).AddComponent<GridObject>();
			fantome.Grid = grille;
			fantome.Width = fantome.Length = fantomes[i + 2];
		}

		GameObject g = objet("GestionJeu", null);
		g.AddComponent<GUIText>();
		GestionJeu jeu = g.AddComponent<GestionJeu>();
		jeu.afficherStat = true;
		// The numbers after prefabs are life, damage and attack range; for example, the Archer
		// gets 60, 10 and 40.
		jeu.peon = unite("Peon", TypePerso.Peon, prefabs, 50, 5, 20);
		jeu.warrior = unite("Warrior", TypePerso.Warrior, prefabs, 100, 20, 20);
		jeu.archer = unite("Archer", TypePerso.Archer, prefabs, 60, 10, 40);
		jeu.brut = unite("Brut", TypePerso.Brut, prefabs, 200, 30, 20);
		jeu.gort = unite("Gort", TypePerso.Gort, prefabs, 300, 40, 20);
		jeu.tank = unite("Tank", TypePerso.Tank, prefabs, 500, 50, 20);
		jeu.spy = unite("Spy", TypePerso.Spy, prefabs, 80, 15, 20);
		jeu.mage = unite("Mage", TypePerso.Mage, prefabs, 100, 40, 40);
		jeu.kaz = unite("Kaz", TypePerso.Kaz, prefabs, 50, 100, 20);
		// Only Kaz gets a child Zone, with a disabled sphere collider.
		objet("Zone", jeu.kaz).AddComponent<SphereCollider>().enabled = false;

		GameObject canvas = objet("Canvas", null);
		jeu.textCanvas = texte("Instruction", canvas);
		jeu.textFin = texte("TextFin", canvas);
		jeu.batiment_name = texte("BatimentName", canvas).GetComponent<Text>();
		jeu.BatimentCanvas = objet("BatimentCanvas", canvas);
		jeu.batiment_level = texte("BatimentLevel", jeu.BatimentCanvas).GetComponent<Text>();
		jeu.batiment_price = texte("BatimentPrice", jeu.BatimentCanvas).GetComponent<Text>();
		jeu.batiment_time = texte("BatimentTime", jeu.BatimentCanvas).GetComponent<Text>();
		jeu.QGCanvas = objet("QGCanvas", canvas);
		jeu.doigtMenuOrc = objet("DoigtMenuOrc", canvas);
		jeu.doigtMenuBatiment = objet("DoigtMenuBatiment", canvas);
		jeu.doigtPeon = objet("DoigtPeon", canvas);
		jeu.doigtHute = objet("DoigtHute", canvas);
		jeu.equipe1Tutorial = objet("Equipe1Tutorial", canvas);
		jeu.BoutonConstructionTutorial = objet("BoutonConstructionTutorial", canvas);
		// The tutorial pointers and panels start hidden.
		foreach(GameObject cache in new GameObject[] { jeu.doigtMenuOrc, jeu.doigtMenuBatiment, jeu.doigtPeon, jeu.doigtHute, jeu.equipe1Tutorial, jeu.BoutonConstructionTutorial }){
			cache.SetActive(false);
		}
		jeu.MenuPause = objet("MenuPause", canvas);
		jeu.menuOrc = objet("MenuOrc", canvas);
		jeu.menuConstruction = objet("MenuConstruction", canvas);
		jeu.menuWIN = texte("MenuWIN", canvas);
		jeu.menuWIN.GetComponent<Text>().text = "WIN";
		jeu.menuLOST = texte("MenuLOST", canvas);
		jeu.menuLOST.GetComponent<Text>().text = "LOST";
		jeu.fogwar = objet("Fogwar", null);
		jeu.fogwar.AddComponent<CreateFog>();

		// The arguments are type, team, nbPerso, x and z. The QG is type -1 and tagged BATCAMP;
		// the Hute is type 1 and the Sawmill type 2, and all three belong to team 1.
		batiment("QG", -1, 1, 5, 80, 30).tag = "BATCAMP";
		batiment("Hute", 1, 1, 5, 60, 40);
		batiment("Sawmill", 2, 1, 0, 95, 35);
		objet("Depot1", null, 70, 20);
		objet("Depot2", null, 90, 20);
		objet("Depot3", null, 110, 20);
		objet("TriggerMine", null, 120, 40).AddComponent<GestionMine>();
		// The values are x, z pairs: Arbre1 at (40, 50) through Arbre4 at (35, 65), all tagged
		// Arbres.
		float[] arbres = { 40, 50, 40, 60, 45, 70, 35, 65 };
		for(int i = 0; i < arbres.Length; i += 2){
			objet("Arbre"+(i / 2 + 1), null, arbres[i], arbres[i + 1]).tag = "Arbres";
		}
		// Three copies of the Warrior template are placed at (160, 40), (165, 40) and (160, 45),
		// set to team 2 with input off.
		float[] ennemis = { 160, 40, 165, 40, 160, 45 };
		for(int i = 0; i < ennemis.Length; i += 2){
			ControlObjHandler ennemi = ((GameObject)Object.Instantiate(jeu.warrior, new Vector3(ennemis[i], 0, ennemis[i + 1]), Quaternion.identity)).GetComponent<ControlObjHandler>();
			ennemi.numeroEquipe = 2;
			ennemi.activerSaisie = false;
		}
		// The sound objects come last, after the level's own objects.
		sons();
	}
}
