/*
 * xUnit tests of level 1. Jeu.Niveau1 starts the level, Jeu.Faire and Jeu.Attendre advance time
 * and call game methods by name, and the asserts read the static fields of GestionJeu and
 * StoredData, active objects, texts and the preferences file. One test reads the private static
 * field threadRecherche by reflection to check that the search thread ends when the level is left.
 */
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class NiveauTests {

	[Fact]
	public void LeNiveauDemarreAvecSesRessourcesSonTutorielEtSonChercheur () {
		Jeu.Niveau1();
		Assert.Equal(450, GestionJeu.ressourceOR);
		Assert.Equal(50, GestionJeu.ressourceBOIS);
		foreach(string menu in new string[] { "MenuOrc", "MenuConstruction", "BatimentCanvas", "QGCanvas", "MenuWIN", "MenuLOST", "MenuPause", "TextFin" }){
			Assert.False(Jeu.Actif(menu), menu);
		}
		Assert.Equal(4, GestionJeu.listArbres.Count);
		// The QG carries type -1, the value Jeu.Batiment(-1) uses below to find it.
		Assert.Equal(-1, Jeu.Partie().QG.GetComponent<ControlBatimentHandler>().typeObjet);
		Assert.Equal("Create a Peon", Jeu.Texte("Instruction"));
		Assert.Equal(2, GestionMusique.askMusique);
		int qg = Jeu.Batiment(-1).GetInstanceID();
		// The result may take several frames, so AttendreQue polls until the point (80,0,40)
		// resolves to the QG's instance ID.
		Assert.True(Jeu.AttendreQue(() => GestionJeu.rechercheProximite(new Vector3(80, 0, 40), 2, 7).numeroAdversaire == qg));
		Jeu.Menu();
		Jeu.Faire("click Loading loadLevel2", "wait 0.2");
		Assert.Equal(100, StoredData.tutorial);
		Assert.False(Jeu.Actif("Instruction"));
	}

	[Fact]
	public void LEntrainementPrendLeCoutEtAttendLaPlaceSousLePlafond () {
		Jeu.Niveau1();
		Assert.Equal(10, GestionJeu.nbPersoMaxi);
		// The Gort is refused here: gold stays 450 and the queue stays empty. The archer then
		// costs 135 gold and 20 wood (450 to 315, 50 to 30).
		Jeu.Faire("click GestionJeu ajouterEntraintementGort");
		Assert.Equal(450, GestionJeu.ressourceOR);
		Assert.Empty(GestionJeu.listEntraintement);
		Jeu.Faire("click GestionJeu ajouterEntraintementArcher");
		Assert.Equal(315, GestionJeu.ressourceOR);
		Assert.Equal(30, GestionJeu.ressourceBOIS);
		// With the cap at 0 the archer waits: after 3 s its training time is still 30.
		GestionJeu.nbPersoMaxi = 0;
		Jeu.Attendre(3);
		Assert.Equal(30, GestionJeu.listEntraintement[0].tempsEntraintement);
		GestionJeu.nbPersoMaxi = 10;
		// Once the cap is back at 10, the archer appears 6 to 7.5 s later, within 0.5 of
		// (90,0,12).
		float debut = Time.timeSinceLevelLoad;
		Assert.True(Jeu.AttendreQue(() => Jeu.Tous<ControlObjHandler>().Count > 3));
		Assert.InRange(Time.timeSinceLevelLoad - debut, 6, 7.5f);
		ControlObjHandler archer = Jeu.Tous<ControlObjHandler>().Find(u => u.numeroEquipe == 1);
		Assert.Equal(TypePerso.Archer, archer.typePerso);
		Assert.InRange(Vector3.Distance(archer.transform.position, new Vector3(90, 0, 12)), 0, 0.5f);
	}

	[Fact]
	public void UneNouvelleUniteRejointSonEquipeEtSonRang () {
		Jeu.Niveau1();
		Jeu.Faire("click GestionJeu ajouterEntraintementPeon", "wait 3.7");
		ControlObjHandler peon = Jeu.Tous<ControlObjHandler>().Find(u => u.numeroEquipe == 1);
		Assert.Equal("Player1"+peon.GetInstanceID(), peon.name);
		Assert.Contains(GestionJeu.Equipe1New, e => e.ID == peon.GetInstanceID());
		Assert.Equal(100, GestionJeu.score);
		Assert.Equal(1, GestionJeu.nbPersoEquipe1);
		Jeu.Attendre(8);
		Assert.InRange(Vector3.Distance(peon.transform.position, new Vector3(65, 0, 61)), 0, 0.1f);
		Assert.Equal(72, GestionJeu.posXPerso);
	}

	[Fact]
	public void ConstruireCouteEtUnSeulSawmillForgeOuChaudron () {
		Jeu.Niveau1();
		// A hut costs 180 gold and 50 wood (450 to 270, 50 to 0) and closes the menu. The tower is
		// then refused with wood at 0, leaving gold and the open menu unchanged.
		Jeu.Faire("click GestionJeu inverserMenuConstruction", "click GestionJeu construireHute");
		Assert.Equal(270, GestionJeu.ressourceOR);
		Assert.Equal(0, GestionJeu.ressourceBOIS);
		Assert.Equal(1, GestionJeu.BuildBat);
		Assert.False(Jeu.Actif("MenuConstruction"));
		Jeu.Faire("click GestionJeu inverserMenuConstruction", "click GestionJeu construireTower");
		Assert.Equal(270, GestionJeu.ressourceOR);
		Assert.True(Jeu.Actif("MenuConstruction"));
		GestionJeu.ressourceOR = GestionJeu.ressourceBOIS = 1000;
		// Even with 1000 of each, the sawmill is refused while Batiment(2), a SAWMILL, exists. The
		// forge costs 205 gold.
		Jeu.Faire("click GestionJeu construireSawMill");
		Assert.Equal(1000, GestionJeu.ressourceOR);
		Jeu.Faire("click GestionJeu construireForge");
		Assert.Equal(795, GestionJeu.ressourceOR);
		Assert.Equal(4, GestionJeu.BuildBat);
		Jeu.Faire("click "+Jeu.Batiment(2).name+" OnMouseDown", "wait 0.3");
		Assert.Equal("SAWMILL", Jeu.Texte("BatimentName"));
		// Once the sawmill is deleted, a new one is accepted for 205 gold, taking gold from 795 to
		// 590.
		Jeu.Faire("click GestionJeu deleteBatiment", "wait 0.1", "click GestionJeu construireSawMill");
		Assert.Equal(590, GestionJeu.ressourceOR);
		Assert.Equal(2, GestionJeu.BuildBat);
	}

	[Fact]
	public void LePanneauDuBatimentSOuvreSeFermeEtLeDetruit () {
		Jeu.Niveau1();
		Jeu.Faire("wait 0.1", "click "+Jeu.Batiment(-1).name+" OnMouseDown", "wait 0.3");
		Assert.True(Jeu.Actif("QGCanvas"));
		Assert.Equal("QG", Jeu.Texte("BatimentName"));
		// Delete on the QG panel leaves 3 buildings. Deleting the hut removes it and drops the
		// building count to 2 and the unit cap to 5.
		Jeu.Faire("click GestionJeu deleteBatiment", "click GestionJeu FermerInfoBatiment", "wait 0.3");
		Assert.False(Jeu.Actif("QGCanvas"));
		Assert.Equal(3, GestionJeu.nbBatimentEquipe1);
		Jeu.Faire("click "+Jeu.Batiment(1).name+" OnMouseDown", "wait 0.3");
		Assert.True(Jeu.Actif("BatimentCanvas"));
		Assert.Equal("HUTE", Jeu.Texte("BatimentName"));
		Jeu.Faire("click GestionJeu deleteBatiment", "wait 0.1");
		Assert.Null(Jeu.Batiment(1));
		Assert.Equal(2, GestionJeu.nbBatimentEquipe1);
		Assert.Equal(5, GestionJeu.nbPersoMaxi);
		Assert.Equal(2, GestionJeu.Equipe1New.Count);
	}

	[Fact]
	public void ChaqueMenuFermeLAutreEtRameneLaCamera () {
		Jeu.Niveau1();
		GestionJeu.AfficherInfoBatiment = true;
		Jeu.Faire("click GestionJeu inverserMenuOrc");
		Assert.True(Jeu.Actif("MenuOrc"));
		Assert.False(GestionJeu.AfficherInfoBatiment);
		Jeu.Faire("click GestionJeu inverserMenuConstruction");
		Assert.True(Jeu.Actif("MenuConstruction") && !Jeu.Actif("MenuOrc"));
		Transform camera = GameObject.Find("Main Camera").transform;
		// With both menus closed again, the camera moved to (200,30,100) is brought back within 3
		// s to x below 86 and z below 4.
		camera.position = new Vector3(200, 30, 100);
		Jeu.Faire("click GestionJeu inverserMenuOrc", "click GestionJeu inverserMenuConstruction", "wait 3");
		Assert.True(camera.position.x < 86 && camera.position.z < 4);
	}

	[Fact]
	public void LaPauseArreteLeTempsEtRameneAuMenu () {
		Jeu.Niveau1();
		Jeu.Faire("click GestionJeu Pause");
		// While paused, 1 s of waiting leaves timeSinceLevelLoad unchanged; time runs again after
		// ExitMenuPause.
		float temps = Time.timeSinceLevelLoad;
		Jeu.Attendre(1);
		Assert.True(Jeu.Actif("MenuPause"));
		Assert.Equal(temps, Time.timeSinceLevelLoad);
		Jeu.Faire("click GestionJeu ExitMenuPause", "wait 0.1");
		Assert.False(Jeu.Actif("MenuPause"));
		Assert.True(Time.timeSinceLevelLoad > temps);
		// The field is read before ReturnToMenu, so the check sees the thread that was running in
		// this level.
		Thread chercheur = (Thread)typeof(GestionJeu).GetField("threadRecherche", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Jeu.Faire("click GestionJeu Pause", "click GestionJeu ReturnToMenu", "wait 0.2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(chercheur.IsAlive);
		Jeu.Faire("click Loading loadLevel1", "wait 0.2", "click GestionJeu Pause", "key Escape");
		Assert.Equal("Menu", Application.loadedLevelName);
		Jeu.Faire("wait 0.2", "click Loading loadLevel1", "wait 0.2");
		Assert.Equal("Niveau1", Application.loadedLevelName);
	}

	[Fact]
	public void LeTutorielAvanceEtFaitClignoterSonDoigt () {
		Jeu.Niveau1();
		bool doigt = Jeu.Actif("DoigtMenuOrc");
		// The finger blinks: its active state flips within 0.2 s.
		Jeu.Attendre(0.2f);
		Assert.NotEqual(doigt, Jeu.Actif("DoigtMenuOrc"));
		Jeu.Faire("click GestionJeu ajouterEntraintementPeon", "wait 0.2");
		Assert.Equal("Tap on the Peon to select it", Jeu.Texte("Instruction"));
		// Each step is set by hand, then the matching action advances it by one: a peon takes 4 to
		// 5, and a hut takes 9 to 10.
		StoredData.tutorial = 4;
		Jeu.Faire("click GestionJeu ajouterEntraintementPeon");
		Assert.Equal(5, StoredData.tutorial);
		StoredData.tutorial = 9;
		Jeu.Faire("click GestionJeu construireHute");
		Assert.Equal(10, StoredData.tutorial);
		StoredData.tutorial = 11;
		// With fin = 1 at step 11, the step reaches 21 within 0.5 s while the file still holds
		// tutorial=12.
		GestionJeu.fin = 1;
		Jeu.Attendre(0.5f);
		Assert.Equal(21, StoredData.tutorial);
		Assert.Contains("tutorial=12", File.ReadAllText(Jeu.preferences));
	}

	[Fact]
	public void LaPartieSeGagneOuSePerdEtLesUnitesSArretent () {
		Jeu.Niveau1();
		ControlObjHandler peon = Jeu.Unite(Jeu.Partie().peon, 1, 90, 12);
		foreach(ControlObjHandler u in Jeu.Tous<ControlObjHandler>().FindAll(u => u.numeroEquipe == 2)){
			// Enemies with vie -1 give victory within 1.3 s. The player's units then play the idle
			// clip and have their NavMeshAgent off.
			u.vie = -1;
		}
		Jeu.Attendre(1.3f);
		Assert.True(Jeu.Actif("MenuWIN"));
		Assert.False(Jeu.Actif("MenuLOST"));
		Assert.True(peon.animation.IsPlaying("Orc_Idle"));
		Assert.False(peon.GetComponent<NavMeshAgent>().enabled);
		Jeu.Faire("click GestionJeu FermerWIN");
		Assert.False(Jeu.Actif("MenuWIN"));
		Jeu.Niveau1();
		// Setting every building's vie to -1, on both teams, gives defeat instead.
		Jeu.Tous<ControlBatimentHandler>().ForEach(b => b.vie = -1);
		Jeu.Attendre(1.3f);
		Assert.True(Jeu.Actif("MenuLOST"));
		Jeu.Faire("click GestionJeu FermerLOST");
		Assert.False(Jeu.Actif("MenuLOST"));
	}

	[Fact]
	public void LEnnemiAttaqueApresLeTempsDuNiveau () {
		Jeu.Niveau1();
		// The attack starts between 179 and 181 s into the level. After that an enemy's
		// rayDistance is 1000, and it targets a Player1 unit.
		Jeu.Attendre(179);
		Assert.False(GestionJeu.lancerAttaque);
		Jeu.Attendre(2);
		Assert.True(GestionJeu.lancerAttaque);
		ControlObjHandler ennemi = Jeu.Tous<ControlObjHandler>().Find(u => u.numeroEquipe == 2);
		Assert.Equal(1000, ennemi.rayDistance);
		Assert.True(Jeu.AttendreQue(() => ennemi.adversaire.gameObjectRTS != null));
		Assert.StartsWith("Player1", ennemi.adversaire.gameObjectRTS.name);
	}

	[Fact]
	public void LesStatistiquesSAffichentEtLesOmbresSeCachent () {
		Jeu.Niveau1();
		ControlObjHandler peon = Jeu.Unite(Jeu.Partie().peon, 1, 90, 12);
		Jeu.Attendre(5);
		// The regex is anchored at the start and ends on a space, so further text may follow.
		Assert.Matches("^FPS:29 Low:29 Moy:29 /Equipe1:4Equipe2:3 ", GameObject.Find("GestionJeu").GetComponent<GUIText>().text);
		Assert.True(peon.transform.FindChild("Ombre").gameObject.activeSelf);
		Jeu.Faire("click GestionJeu GestionOmbre", "wait 0.2");
		Assert.False(peon.transform.FindChild("Ombre").gameObject.activeSelf);
	}
}
