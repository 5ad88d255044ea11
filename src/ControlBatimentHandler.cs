using UnityEngine;

/// <summary>
/// A building. typeObjet: -1 QG, 1 hute, 2 sawmill, 3 tower, 4 forge, 5 chaudron. A team 1
/// building gives nbPerso places to the unit cap. Like a unit, it joins its team on its first
/// Update under the name "Player" + numeroEquipe + its instance ID, so that enemies find it.
/// </summary>
public class ControlBatimentHandler : MonoBehaviour {

	public int typeObjet = 1;
	public int tailleObjet = 1;
	public int numeroEquipe = 1;
	public int vie = 500;
	public int nbPerso = 5;
	public bool actif = true;

	private bool init = true;

	void Start () {
		if(numeroEquipe == 1){
			GestionJeu.nbBatimentEquipe1++;
			GestionJeu.nbPersoMaxi += nbPerso;
			compterType(1);
		}else{
			GestionJeu.nbBatimentEquipe2++;
		}
	}

	// Sawmill, forge and chaudron are limited to one each by these counts.
	private void compterType(int sens){
		if(typeObjet == 2){
			GestionJeu.sawmill += sens;
		}else if(typeObjet == 4){
			GestionJeu.forge += sens;
		}else if(typeObjet == 5){
			GestionJeu.chaudron += sens;
		}
	}

	void Update () {
		if(init){
			init = false;
			name = "Player"+numeroEquipe+GetInstanceID();
			GestionJeu.addToTeam(numeroEquipe, GetInstanceID(), transform.position);
		}
		if(vie < 0){
			detruire();
		}
	}

	public void attaquer1(int degat){
		if(actif){
			vie -= degat;
			SoundManager.playHit();
		}
	}

	void OnDestroy(){
		detruire();
	}

	// Once: the counts go back and the building leaves its team, then it is hidden and destroyed.
	private void detruire(){
		if(actif){
			actif = false;
			if(numeroEquipe == 1){
				GestionJeu.nbBatimentEquipe1--;
				GestionJeu.nbPersoMaxi -= nbPerso;
				compterType(-1);
			}else{
				GestionJeu.nbBatimentEquipe2--;
			}
			GestionJeu.deleteFromTeam(numeroEquipe, GetInstanceID(), transform.position);
			GestionJeu.gestionGameObject_disable(gameObject);
		}
	}

	void OnMouseDown(){
		if(numeroEquipe == 1){
			GestionJeu.BatimentActif = transform;
			GestionJeu.AfficherInfoBatiment = true;
		}
	}
}
