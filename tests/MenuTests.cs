/*
 * xUnit tests for the boot scene and main menu. Each test starts a game with Jeu.Demarrer or
 * Jeu.Menu and feeds Jeu.Faire lines such as "wait", "click <object> <method>" and "key". It then
 * checks the loaded level, the active objects, StoredData, the sounds and log kept in Moteur, and
 * the saved preferences text.
 */
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MenuTests {

	static AudioSource musique () { return GameObject.Find("GestionMusique").GetComponent<AudioSource>(); }

	[Fact]
	public void BootLitLesReglagesEtChargeLeMenuApres01s () {
		File.WriteAllText(Jeu.preferences, "sound=0");
		Jeu.Demarrer(false);
		// At 0.067 s the level is still Boot and at 0.134 s it is Menu, so the switch falls
		// between the two, around the 0.1 s of the test name.
		Jeu.Faire("wait 0.067");
		Assert.Equal("Boot", Application.loadedLevelName);
		Assert.Equal(0, StoredData.sound);
		Jeu.Faire("wait 0.067");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LeMenuMontreLesReglagesEnregistresEtJoueSaMusique () {
		File.WriteAllText(Jeu.preferences, "sound=0\nmusic=1");
		Jeu.Demarrer(false);
		Jeu.Faire("wait 0.2", "click InitMenu inverserSettings");
		Assert.True(Jeu.Actif("SoundOFF") && !Jeu.Actif("SoundON") && Jeu.Actif("MusicON") && !Jeu.Actif("MusicOFF"));
		Assert.True(musique().isPlaying && musique().loop);
		Assert.Equal("musiqueMenu", musique().clip.name);
	}

	[Fact]
	public void LesReglagesSOuvrentEtSeFermentAvecUnClic () {
		Jeu.Menu();
		Assert.True(Jeu.Actif("Menu") && !Jeu.Actif("Settings"));
		Jeu.Faire("click InitMenu inverserSettings");
		Assert.True(!Jeu.Actif("Menu") && Jeu.Actif("Settings"));
		Assert.Contains("InitMenu:clic", Moteur.sons);
		// Close, reopen, then fermerSettings: the panel ends closed.
		Jeu.Faire("click InitMenu inverserSettings", "click InitMenu inverserSettings", "click InitMenu fermerSettings");
		Assert.True(Jeu.Actif("Menu") && !Jeu.Actif("Settings"));
	}

	[Fact]
	public void LeSonSInverseSEnregistreEtSeTaitPartout () {
		Jeu.Menu();
		SoundManager.playClic1();
		Assert.Contains("SoundManager:clic1", Moteur.sons);
		Jeu.Faire("click InitMenu inverserSound", "click InitMenu inverserSettings");
		Assert.True(Jeu.Actif("SoundOFF") && !Jeu.Actif("SoundON"));
		// Only the inverserSound click made a sound; the later inverserSettings click, made with
		// sound off, adds none.
		Assert.Single(Moteur.sons, "InitMenu:clic");
		Moteur.sons.Clear();
		SoundManager.playClic1();
		Assert.Empty(Moteur.sons);
		// A fresh start rereads the preferences, so sound still being 0 shows it was saved.
		Jeu.Demarrer(false);
		Jeu.Faire("wait 0.2");
		Assert.Equal(0, StoredData.sound);
	}

	[Fact]
	public void LaMusiqueSArreteEtReprendAvecSonReglage () {
		Jeu.Menu();
		Jeu.Faire("click InitMenu inverserMusic", "wait 0.1", "click InitMenu inverserSettings");
		Assert.False(musique().isPlaying);
		Assert.True(Jeu.Actif("MusicOFF") && !Jeu.Actif("MusicON"));
		Assert.Contains("music=0", File.ReadAllText(Jeu.preferences));
		Jeu.Faire("click InitMenu inverserMusic", "wait 0.1");
		Assert.True(musique().isPlaying);
	}

	[Fact]
	public void LesLiensSOuvrentApresLeClicOuToutDeSuiteSansSon () {
		Jeu.Menu();
		// With sound on, the link waits for the click sound: nothing is logged at 0.2 s and the
		// URL is logged by 0.4 s. With sound off, the second link opens at once.
		Jeu.Faire("click InitMenu ClickFacebook", "wait 0.2");
		Assert.DoesNotContain(Moteur.journal, l => l.StartsWith("OpenURL"));
		Jeu.Faire("wait 0.2");
		Assert.Contains("OpenURL https://www.facebook.com/examplegamestudio", Moteur.journal);
		Jeu.Faire("click InitMenu inverserSound", "click InitMenu ClickContact");
		Assert.Contains(Moteur.journal, l => l.StartsWith("OpenURL mailto:"));
	}

	[Fact]
	public void EchapQuitteLeMenu () {
		Jeu.Menu();
		Assert.False(Moteur.quitte);
		Jeu.Faire("key Escape");
		Assert.True(Moteur.quitte);
	}

	[Fact]
	public void ChaqueNiveauSeChargeEtLeMenuGardeLeNiveau () {
		for(int n = 1; n <= 10; n++){
			Jeu.Menu();
			StoredData.maxLevel = 5;
			// Levels above maxLevel 5 still load, and the file keeps maxLevel=5. GestionJeu.niveau
			// changes at the click, but the scene changes only after the second wait.
			Jeu.Faire("click Loading loadLevel"+n, "wait 0.067");
			Assert.Equal(n, GestionJeu.niveau);
			Assert.Contains("maxLevel=5", File.ReadAllText(Jeu.preferences));
			Assert.Equal("Menu", Application.loadedLevelName);
			Jeu.Faire("wait 0.067");
			Assert.Equal("Niveau"+n, Application.loadedLevelName);
		}
		Jeu.Menu();
		Jeu.Faire("click Loading loadMenu", "wait 0.2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(10, GestionJeu.niveau);
	}

	[Fact]
	public void LesDeuxClicsDebugDebloquentEtDonnentLesRessources () {
		Jeu.Menu();
		// Order matters: clicDebug2 alone unlocks nothing. clicDebug1 after it gives maxLevel 99,
		// saves debug=1 and grants 99999 gold and wood in the next level.
		Jeu.Faire("click Loading clicDebug2");
		Assert.False(StoredData.debug);
		Jeu.Faire("click Loading clicDebug1");
		Assert.Equal(99, StoredData.maxLevel);
		Assert.Contains("debug=1", File.ReadAllText(Jeu.preferences));
		Jeu.Faire("click Loading loadLevel2", "wait 0.2");
		Assert.Equal(99999, GestionJeu.ressourceOR);
		Assert.Equal(99999, GestionJeu.ressourceBOIS);
	}

	[Fact]
	public void LeMenuFaitTomberUnePieceToutesLesDemiSecondes () {
		Jeu.Menu();
		Jeu.Faire("wait 5");
		// Pieces are all GameObjects minus 7. Over 5 s at one piece every 0.5 s there are at most
		// 10, hence the range 8 to 10.
		int pieces = Object.FindObjectsOfType(typeof(GameObject)).Length - 7;
		Assert.InRange(pieces, 8, 10);
	}
}
