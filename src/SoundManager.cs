/*
 * Each static play method hands a field selector to jouer, which plays that clip once on the
 * AudioSource of the SoundManager whose Start ran last. Under Unity's ==, a destroyed SoundManager
 * compares equal to null. So the static reference left behind after a scene change keeps calls
 * silent until the next Start.
 */
using UnityEngine;

/// <summary>
/// The scene's sound effects, played once on its AudioSource while StoredData.sound is 1. With no
/// SoundManager in the scene a call does nothing.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioClip clic1;
	public AudioClip clic2;
	public AudioClip or;
	public AudioClip bois;
	public AudioClip createPeon;
	public AudioClip create;
	public AudioClip dead;
	public AudioClip hit;
	public AudioClip move;
	public AudioClip movePeon;
	public AudioClip attack;
	public AudioClip attackSword;
	public AudioClip bow;
	public AudioClip arbre;

	private static SoundManager instance;

	void Start () {
		// When several SoundManagers exist, the one started last is used.
		instance = this;
	}

	/// <summary>
	/// The clip field is read at play time, so a clip assigned later is the one that plays.
	/// </summary>
	private static void jouer(System.Func<SoundManager, AudioClip> clip){
		if(instance != null && StoredData.sound == 1){
			instance.audio.PlayOneShot(clip(instance));
		}
	}

	public static void playClic1(){ jouer(s => s.clic1); }
	public static void playClic2(){ jouer(s => s.clic2); }
	public static void playOr(){ jouer(s => s.or); }
	public static void playBois(){ jouer(s => s.bois); }
	public static void playCreatePeon(){ jouer(s => s.createPeon); }
	public static void playCreate(){ jouer(s => s.create); }
	public static void playDead(){ jouer(s => s.dead); }
	public static void playHit(){ jouer(s => s.hit); }
	public static void playMove(){ jouer(s => s.move); }
	public static void playMovePeon(){ jouer(s => s.movePeon); }
	public static void playAttack(){ jouer(s => s.attack); }
	public static void playAttackSword(){ jouer(s => s.attackSword); }
	public static void playBow(){ jouer(s => s.bow); }
	public static void playArbre(){ jouer(s => s.arbre); }
}
