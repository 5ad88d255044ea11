/*
 * Loads scenes by number. Each loadLevelN button plays the click sound if sound is 1, saves
 * StoredData, and writes its number to both niveau and GestionJeu.niveau. It then starts
 * playSoundThenLoad, which calls GestionJeu.ResetPartie, waits 0.1 seconds and loads the scene.
 * When autoLoad is set, Start first initializes StoredData and records the screen size, then loads
 * whatever niveau already holds.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	/// <summary>
	/// Static, so a value set before a scene change survives into the next scene. Its default of 0
	/// makes an autoLoad start open "Menu".
	/// </summary>
	public static int niveau = 0;
	public bool autoLoad = false;

	/// <summary>
	/// Per-instance flags that start false, so both clicks must land on the same loaded instance.
	/// </summary>
	private bool debug1 = false;
	private bool debug2 = false;

	void Start () {
		if(autoLoad){
			StoredData.init();
			GestionJeu.width = Screen.width;
			GestionJeu.height = Screen.height;
			StartCoroutine(playSoundThenLoad());
		}
	}
	
	IEnumerator playSoundThenLoad(){

		GestionJeu.ResetPartie();
		yield return new WaitForSeconds(0.1f);

		// 0 loads "Menu" and 1 to 10 load "Niveau" plus the number, so 3 loads "Niveau3". Any
		// other value matches no case and loads nothing.
		switch(niveau){
			case 0:
				Application.LoadLevel("Menu");
			break;
			case 1:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 2:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 3:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 4:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 5:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 6:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 7:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 8:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 9:
				Application.LoadLevel("Niveau"+niveau);
			break;
			case 10:
				Application.LoadLevel("Niveau"+niveau);
			break;
		}
	}

	/// <summary>
	/// The ten loadLevelN methods differ only in their number. Saving happens before niveau
	/// changes.
	/// </summary>
	public void loadLevel1() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 1;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel2() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 2;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel3() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 3;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel4() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 4;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel5() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 5;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel6() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 6;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel7() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 7;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel8() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 8;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel9() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 9;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	public void loadLevel10() {
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
		niveau = 10;
		GestionJeu.niveau = niveau;
		StartCoroutine(playSoundThenLoad());
	}

	/// <summary>
	/// Leaves GestionJeu.niveau at the last level chosen.
	/// </summary>
	public void loadMenu() {
		StoredData.save();
		niveau = 0;
		StartCoroutine(playSoundThenLoad());
	}

	/*********************************************************
	clics pour debloquer tous les niveaux
	*********************************************************/
	public void clicDebug1() {
		Debug.Log("clicDebug1");
		debug1 = true;
		// The unlock runs only once both buttons have been clicked, in either order. It raises
		// maxLevel to 99, sets the debug flag and saves.
		if(debug2) {
			StoredData.maxLevel = 99;
			StoredData.debug = true;
			StoredData.save();
		}
	}
	
	public void clicDebug2() {
		debug2 = true;
		Debug.Log("clicDebug2");
		if(debug1) {
			StoredData.maxLevel = 99;
			StoredData.debug = true;
			StoredData.save();
		}
	}
	
}
