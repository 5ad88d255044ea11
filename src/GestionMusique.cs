using UnityEngine;

/// <summary>
/// Plays the music asked for (1: menu, 2: level), looped, while StoredData.music is 1.
/// </summary>
public class GestionMusique : MonoBehaviour {

	public static int askMusique = 0;
	public AudioClip musiqueMenu;
	public AudioClip musiqueNiveau;

	void Update () {
		AudioClip demande = null;
		if(askMusique == 1){
			demande = musiqueMenu;
		}else if(askMusique == 2){
			demande = musiqueNiveau;
		}
		if(StoredData.music == 1 && demande != null){
			if(audio.clip != demande || !audio.isPlaying){
				audio.clip = demande;
				audio.loop = true;
				audio.Play();
			}
		}else if(audio.isPlaying){
			audio.Stop();
		}
	}
}
