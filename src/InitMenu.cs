/*
 * Runs the main menu screen. Start shows the menu panel and hides settings, sets
 * GestionMusique.askMusique to 1, stores the screen size in GestionJeu, and sets each ON/OFF icon
 * pair to match StoredData.sound and StoredData.music. Button handlers swap the panels, flip the
 * stored flags and persist them with StoredData.save, playing the attached click sound when sound
 * is 1. Pressing Escape quits.
 */
using UnityEngine;
using System.Collections;

public class InitMenu : MonoBehaviour {

	public GameObject Settings;
	public GameObject Menu;
	public GameObject SoundON;
	public GameObject SoundOFF;
	public GameObject MusicON;
	public GameObject MusicOFF;

	void Start () {
		Menu.SetActive(true);
		Settings.SetActive(false);

		GestionMusique.askMusique = 1;
		GestionJeu.width = Screen.width;
		GestionJeu.height = Screen.height;

		// A value of 1 means on; any other value shows the OFF icon.
		if(StoredData.sound == 1){
			SoundON.SetActive(true);
			SoundOFF.SetActive(false);
		}else{
			SoundOFF.SetActive(true);
			SoundON.SetActive(false);
		}
		if(StoredData.music == 1){
			MusicON.SetActive(true);
			MusicOFF.SetActive(false);
		}else{
			MusicOFF.SetActive(true);
			MusicON.SetActive(false);
		}
		
	}
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
	}

	public void fermerSettings(){
		Settings.SetActive(false);
		Menu.SetActive(true);
	}

	/// <summary>
	/// Each call shows exactly one of the two panels: whichever is hidden becomes visible and the
	/// other is hidden.
	/// </summary>
	public void inverserSettings(){
		if(Settings.activeSelf){
			Menu.SetActive(true);
			Settings.SetActive(false);
		}else{
			Menu.SetActive(false);
			Settings.SetActive(true);
		}
		if(StoredData.sound == 1){
			audio.Play();
		}
	}

	/// <summary>
	/// With sound on, the coroutine waits the clip's full length so the click is heard before the
	/// link opens. With sound off it opens the link at once.
	/// </summary>
	IEnumerator playSoundThenLoadFaceBook(){
		if(StoredData.sound == 1){
			audio.Play();
			yield return new WaitForSeconds(audio.clip.length);
		}
		Application.OpenURL("https://www.facebook.com/examplegamestudio");
	}

	IEnumerator playSoundThenLoadContact(){
		if(StoredData.sound == 1){
			audio.Play();
			yield return new WaitForSeconds(audio.clip.length);
		}
		Application.OpenURL("mailto:contact@studio.example?subject=OrcWar&body=Email from game");
	}

	public void ClickFacebook(){
		StartCoroutine(playSoundThenLoadFaceBook());
	}	

	public void ClickContact(){
		StartCoroutine(playSoundThenLoadContact());
	}

	/// <summary>
	/// Flips the flag: 1 becomes 0, and any other value becomes 1. It swaps the icons and saves the
	/// change.
	/// </summary>
	public void inverserSound(){
		if(StoredData.sound == 1){
			StoredData.sound = 0;
			SoundON.SetActive(false);
			SoundOFF.SetActive(true);

		}else{
			StoredData.sound = 1;
			SoundOFF.SetActive(false);
			SoundON.SetActive(true);
		}
		audio.Play();
		StoredData.save();
	}

	public void inverserMusic(){
		if(StoredData.music == 1){
			StoredData.music = 0;
			MusicON.SetActive(false);
			MusicOFF.SetActive(true);
		}else{
			StoredData.music = 1;
			MusicOFF.SetActive(false);
			MusicON.SetActive(true);
		}
		if(StoredData.sound == 1){
			audio.Play();
		}
		StoredData.save();
	}
}
