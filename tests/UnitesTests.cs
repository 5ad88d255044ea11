/*
 * xUnit tests of unit behaviour in level 1: targeting, orders, attacks, blocking, death,
 * gathering, box selection, the destination gate and grid drawing. Helpers start a fresh level,
 * keep its GestionJeu in jeu and place team 1 or team 2 units with Jeu.Unite. Time then advances
 * through Jeu.Faire, Attendre and AttendreQue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class UnitesTests {

	/// <summary>
	/// Set only by niveau. seul reads it, so in a test seul must come after unite or niveau.
	/// </summary>
	static GestionJeu jeu;

	static ControlObjHandler ennemi () {
		return Jeu.Tous<ControlObjHandler>().Find(u => u.numeroEquipe == 2);
	}

	static void niveau () {
		Jeu.Niveau1();
		jeu = Jeu.Partie();
	}

	// A team 1 unit in a new level 1, from one of its prefabs.
	static ControlObjHandler unite (System.Func<GestionJeu, GameObject> prefab, float x, float z) {
		niveau();
		return Jeu.Unite(prefab(jeu), 1, x, z);
	}

	// A lone enemy, away from the scene's ones.
	static ControlObjHandler seul (float x, float z) {
		return Jeu.Unite(jeu.warrior, 2, x, z);
	}

	[Fact]
	public void UneUniteProcheDUnEnnemiLePrendPourCible () {
		ControlObjHandler guerrier = unite(j => j.warrior, 90, 12);
		ControlObjHandler cible = seul(130, 20);
		// Walking toward (120,0,20) brings the warrior near the lone enemy at (130,20), which it
		// takes as its target within 10 s.
		Jeu.Faire("click "+guerrier.name+" allerVers 120,0,20");
		Assert.True(Jeu.AttendreQue(() => guerrier.adversaire.gameObjectRTS != null, 10));
		Assert.Same(cible.gameObject, guerrier.adversaire.gameObjectRTS);
		ControlObjHandler loin = Jeu.Unite(jeu.warrior, 1, 90, 12);
		int id = loin.GetInstanceID();
		// listReponse is locked because it is shared with the search thread. Once the far
		// warrior's answer is in, its target stays null.
		Assert.True(Jeu.AttendreQue(() => { lock(GestionJeu.listReponse) return GestionJeu.listReponse.Exists(r => r.ID == id); }));
		Jeu.Attendre(0.1f);
		Assert.Null(loin.adversaire.gameObjectRTS);
	}

	[Fact]
	public void LesOrdresMenentAUnPointAUnEnnemiOuAUneRessource () {
		ControlObjHandler guerrier = unite(j => j.warrior, 90, 12);
		Jeu.Faire("click "+guerrier.name+" allerVers 100,0,30", "wait 4");
		Assert.Equal(Mode.Idle, guerrier.mode);
		Assert.InRange(Vector3.Distance(guerrier.transform.position, new Vector3(100, 0, 30)), 0, 2);
		// A team 2 building placed by hand at (100,0,45): its health falls below 500 within 2.5 s,
		// and its death ends Attack mode.
		ControlBatimentHandler camp = new GameObject("Camp").AddComponent<ControlBatimentHandler>();
		camp.numeroEquipe = 2;
		camp.transform.position = new Vector3(100, 0, 45);
		Jeu.Attendre(0.034f);
		Jeu.Faire("click "+guerrier.name+" allerSurEnemy "+camp.name, "wait 2.5");
		Assert.True(camp.vie < 500);
		Assert.Equal(Mode.Attack, guerrier.mode);
		camp.vie = -1;
		Jeu.Attendre(0.5f);
		Assert.NotEqual(Mode.Attack, guerrier.mode);
		ControlObjHandler cible = ennemi();
		Jeu.Faire("click "+guerrier.name+" allerSurEnemy "+cible.name, "wait 9");
		Assert.Equal(Mode.Attack, guerrier.mode);
		Assert.True(cible.vie < 100);
		ControlObjHandler peon = Jeu.Unite(jeu.peon, 1, 90, 12);
		Jeu.Faire("click "+peon.name+" allerSurObjet Arbre1", "wait 0.1");
		Assert.Equal(Mode.MoveToRessource, peon.mode);
		Assert.Equal("Arbre1", peon.ObjRessource.name);
		// The peon has moved toward the tree: it is now nearer to (40,0,50) than its start at
		// (90,0,12) was.
		Assert.True(Vector3.Distance(peon.transform.position, new Vector3(40, 0, 50)) < Vector3.Distance(new Vector3(90, 0, 12), new Vector3(40, 0, 50)));
	}

	[Fact]
	public void LesUnitesFrappentTirentExplosentEtSEcartent () {
		ControlObjHandler guerrier = unite(j => j.warrior, 100, 70);
		ControlObjHandler cible = seul(100, 80);
		guerrier.allerSurEnemy(cible.gameObject);
		// Melee rhythm: after the first hit there is no damage for 0.5 s, then one 20-point hit by
		// 1.2 s.
		Assert.True(Jeu.AttendreQue(() => cible.vie < 100));
		int vie = cible.vie;
		Jeu.Attendre(0.5f);
		Assert.Equal(vie, cible.vie);
		Jeu.Attendre(0.7f);
		Assert.Equal(vie - 20, cible.vie);

		// The arrow appears only after 1 s of Orc_Shoot for the archer, or 2 s of Orc_Spellcast
		// for the mage.
		foreach(string clip in new string[] { "Orc_Shoot", "Orc_Spellcast" }){
			ControlObjHandler u = unite(j => clip == "Orc_Shoot" ? j.archer : j.mage, 100, 45);
			u.allerSurEnemy(seul(100, 80).gameObject);
			Assert.True(Jeu.AttendreQue(() => GameObject.Find("Fleche(Clone)") != null));
			Assert.True(u.animation[clip].time > (clip == "Orc_Shoot" ? 1 : 2));
		}
		// Behind the camera, with its animation off.
		ControlObjHandler cache = unite(j => j.archer, 100, -45);
		cache.allerSurEnemy(seul(100, -10).gameObject);
		Assert.True(Jeu.AttendreQue(() => GameObject.Find("Fleche(Clone)") != null));
		Assert.False(cache.animation.enabled);

		ControlObjHandler kaz = unite(j => j.kaz, 100, 70);
		kaz.allerSurEnemy(seul(100, 80).gameObject);
		Assert.True(Jeu.AttendreQue(() => GameObject.Find("Explosion(Clone)") != null));
		// The kaz's child sphere collider is on when the explosion appears, and the kaz itself is
		// inactive 0.1 s later.
		Assert.True(kaz.GetComponentInChildren<SphereCollider>().enabled);
		Jeu.Attendre(0.1f);
		Assert.False(kaz.actif);

		ControlObjHandler bloque = unite(j => j.warrior, 90, 12);
		bloque.allerVers(new Vector3(90, 0, 80));
		// After 2.5 s at speed 0 the unit enters Block. With speed restored, within 0.5 s it
		// leaves the line x = 90 while staying between 81 and 99.
		bloque.GetComponent<NavMeshAgent>().speed = 0;
		Jeu.Attendre(2.5f);
		Assert.Equal(Mode.Block, bloque.mode);
		bloque.GetComponent<NavMeshAgent>().speed = 8;
		Jeu.Attendre(0.5f);
		Assert.InRange(bloque.transform.position.x, 81, 99);
		Assert.NotInRange(bloque.transform.position.x, 89.5f, 90.5f);
	}

	[Fact]
	public void UneUniteMeurtUneFoisQuitteSonEquipePuisDisparait () {
		ControlObjHandler guerrier = unite(j => j.warrior, 90, 12);
		ControlObjHandler cible = ennemi();
		GestionJeu.demanderDestination(cible.GetInstanceID());
		// 101 exceeds the starting health of 100, so one hit kills. The ID registered just before
		// is then gone from listIDDestination.
		cible.attaquer2(101, guerrier.gameObject);
		Jeu.Attendre(0.1f);
		Assert.False(cible.actif);
		Assert.Equal(2, GestionJeu.nbPersoEquipe2);
		Assert.Equal(1, GestionJeu.unitsKilled);
		Assert.DoesNotContain(GestionJeu.Equipe2New, e => e.ID == cible.GetInstanceID());
		Assert.Empty(GestionJeu.listIDDestination);
		// The unit is inactive by 0.4 s and destroyed by 1.6 s; cible == null checks the
		// destruction.
		Jeu.Attendre(0.3f);
		Assert.False(cible.gameObject.activeSelf);
		Jeu.Attendre(1.2f);
		Assert.True(cible == null);
		guerrier.vie = -1;
		Jeu.Attendre(0.1f);
		Assert.Equal(0, GestionJeu.nbPersoEquipe1);
		Assert.Equal(1, GestionJeu.unitsLost);
		Assert.Equal(0, GestionJeu.score);
	}

	[Fact]
	public void UnPeonRapporteLOrDeLaMine () {
		niveau();
		ControlObjHandler peon = Jeu.Unite(jeu.peon, 1, 110, 30);
		ControlObjHandler second = Jeu.Unite(jeu.peon, 1, 110, 30);
		StoredData.tutorial = 3;
		// Two peons are sent to one mine. Only one gets in (nbDedans 1) while the other waits; 5 s
		// later they have swapped. Tutorial step 3 becomes 4.
		Jeu.Faire("click "+peon.name+" allerSurObjet TriggerMine", "click "+second.name+" allerSurObjet TriggerMine", "wait 3.5");
		Assert.Equal(1, GameObject.Find("TriggerMine").GetComponent<GestionMine>().nbDedans);
		Assert.Equal(4, StoredData.tutorial);
		Assert.False(peon.actif);
		Assert.Equal(Mode.WaitDevansMine, second.mode);
		Jeu.Attendre(5);
		Assert.True(peon.actif && peon.SacOr.activeSelf);
		Assert.False(second.actif);
		int or = GestionJeu.ressourceOR;
		// Delivering at EntrerSiege adds 100 gold, hides the bag and sends the peon back to its
		// resource.
		Jeu.Faire("click "+peon.name+" EntrerSiege", "wait 0.1");
		Assert.Equal(or + 100, GestionJeu.ressourceOR);
		Assert.False(peon.SacOr.activeSelf);
		Assert.Equal(Mode.MoveToRessource, peon.mode);
	}

	[Fact]
	public void UnPeonRapporteLeBoisEtChangeDArbre () {
		niveau();
		ControlObjHandler peon = Jeu.Unite(jeu.peon, 1, 40, 45);
		// Chopping fills the bag between 4.9 and 5.1 s. The first delivery adds 100 wood, the
		// second 50.
		Jeu.Faire("click "+peon.name+" allerSurObjet Arbre1", "wait 1", "click "+peon.name+" AbattreArbre", "wait 4.9");
		Assert.False(peon.SacBois.activeSelf);
		Jeu.Attendre(0.2f);
		Assert.True(peon.SacBois.activeSelf);
		Jeu.Faire("click "+peon.name+" EntrerSiege");
		Assert.Equal(100, GestionJeu.ressourceBOIS);
		// Arbre1 is removed from listArbres as well as destroyed. Random.seed makes the choice of
		// the next tree repeatable.
		GestionJeu.listArbres.Remove(GameObject.Find("Arbre1").transform);
		Object.Destroy(GameObject.Find("Arbre1"));
		Random.seed = 1;
		Jeu.Faire("wait 0.1", "click "+peon.name+" AbattreArbre", "wait 5.2", "click "+peon.name+" EntrerSiege");
		Assert.Equal(150, GestionJeu.ressourceBOIS);
		Assert.StartsWith("Arbre", peon.ObjRessource.name);
		Assert.NotEqual("Arbre1", peon.ObjRessource.name);
	}

	[Fact]
	public void LaSelectionRendLesUnitesDansLeCadreDansTousLesSens () {
		ControlObjHandler a = unite(j => j.warrior, 85, 3);
		ControlObjHandler b = Jeu.Unite(jeu.warrior, 1, 95, 13);
		Jeu.Unite(jeu.warrior, 2, 86, 4);
		a.transform.position = new Vector3(85, 0, 3);
		b.transform.position = new Vector3(95, 0, 13);
		// Screen (400, 240) for a, (410, 230) for b.
		Vector2[] coins = { new Vector2(395, 235), new Vector2(405, 245) };
		foreach(int[] sens in new int[][] { new int[] { 0, 1 }, new int[] { 1, 0 } }){
			// Both drag orders give only a. The team 2 warrior at (86,0,4), on screen at
			// (401,239), lies inside the box but is left out.
			List<Transform> choisis = ControlObjHandler.DetermineInMultiSelect(coins[sens[0]], coins[sens[1]]);
			Assert.Equal(new List<Transform> { a.transform }, choisis);
		}
		Assert.Equal(new List<Transform> { b.transform }, ControlObjHandler.DetermineInMultiSelect(new Vector2(405, 235), new Vector2(415, 225)));
		Assert.Equal(new List<Transform> { b.transform }, ControlObjHandler.DetermineInMultiSelect(new Vector2(415, 225), new Vector2(405, 235)));
	}

	[Fact]
	public void LaDestinationNePasseQuUneFoisQuandUpdateLaLaisse () {
		niveau();
		// The gate refuses at first, opens once after 5 s, then refuses again for the same ID.
		Assert.False(GestionJeu.demanderDestination(42));
		Assert.False(GestionJeu.demanderDestination(42));
		Jeu.Attendre(5);
		Assert.True(GestionJeu.demanderDestination(42));
		Assert.False(GestionJeu.demanderDestination(42));
	}

	[Fact]
	public void LaCameraDessineLesCasesSousLObjetPlace () {
		Jeu.Niveau1();
		GridObject objet = new GameObject("Hute fantome").AddComponent<GridObject>();
		objet.Grid = GameObject.Find("Grid").GetComponent<GridGenerator>();
		objet.Width = objet.Length = 10;
		objet.transform.position = new Vector3(70, 0, 10);
		GameObject.Find("Main Camera").GetComponent<GridObjectCreation>().setCurrentGridObject(objet);
		Jeu.Attendre(0.034f);
		// A 10 by 10 object at (70,0,10) gives 16 green lines, one running from x 65, z 5 to z 10.
		// A 5 by 5 object gives 4 red lines, so the list holds only the latest frame.
		Assert.Equal(16, Moteur.lignes.Count);
		Assert.All(Moteur.lignes, l => Assert.Equal(new Color(0, 1, 0), l.couleur));
		Assert.Contains(Moteur.lignes, l => l.debut.x == 65 && l.debut.z == 5 && l.fin.x == 65 && l.fin.z == 10);
		objet.Width = objet.Length = 5;
		objet.transform.position = new Vector3(61, 0, 2.5f);
		Jeu.Attendre(0.034f);
		Assert.Equal(4, Moteur.lignes.Count);
		Assert.All(Moteur.lignes, l => Assert.Equal(Color.red, l.couleur));
	}
}
