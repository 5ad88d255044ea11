/*
 * Drives one RTS unit: Start registers it with the shared game state (score, team counts, depot,
 * formation slot), and Update runs a mode-based state machine roughly every 0.1 s to search for
 * targets, chase, attack, get unstuck and shuttle Peons between resources and a depot. Movement
 * switches each unit between a NavMeshAgent while travelling and a NavMeshObstacle while standing,
 * so stopped units become obstacles for others. On its first active frame a unit takes its
 * instance ID, renames itself "Player1"/"Player2" plus that ID and joins the GestionJeu team
 * registry; enemies later find it by that name. The static control_handlers list holds the
 * transforms of selectable units, which DetermineInMultiSelect tests against a screen rectangle
 * for box selection. OnDestroy, also called directly once vie drops below 0, reverses the Start
 * bookkeeping exactly once, guarded by actif.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlObjHandler : MonoBehaviour
{
	public GameObject explosion;

	/// <summary>
	/// Assigned in Start before allerVersAuto can use it; methods below enable and disable it
	/// directly as well as through activerAgent/desactiverAgent.
	/// </summary>
	private NavMeshAgent agent;
	/// <summary>
	/// Time spent nearly motionless in MoveToPosition; past 1 s the unit side-steps and enters
	/// Block, where it counts up again to leave Block after another second.
	/// </summary>
	private float lastMouvement = -1f;
	public float animationSpeed = 1f;
	/// <summary>
	/// dt sums frame time and is reset after each logic tick (above 0.1 s); dtAction adds each
	/// tick's dt and is reset by move orders, gating the 1 s and 3 s checks; lastCheckAnimation
	/// throttles animation updates to 0.1 s; lastAttackDonnee is the attack cooldown; lastFogOfWar
	/// spaces fog reveals by 0.5 s.
	/// </summary>
	private float dt, dtAction, lastDestination,lastCheckAnimation,lastAttackDonnee,lastAttackRecu,lastFogOfWar;
	/// <summary>
	/// When true at Start, the unit's transform joins control_handlers and can be box-selected.
	/// </summary>
	public bool activerSaisie = false;
	private bool active_target = false;
	private bool active_collision = false;
	private bool MovementToggle = false;
	private bool PositionReached = false;
	private GridGenerator.GridSquare destinationGridSquare;
	
	private bool deplacementUnite = false;
	private ControlObjObserverData observerData;
	private List<GridGenerator.GridSquare> pathTiles = new List<GridGenerator.GridSquare>();
	/// <summary>
	/// False while a Peon is inside a mine or chopping, and after OnDestroy; Update, attaquer1/2
	/// and the move orders do nothing normal while it is false.
	/// </summary>
	public bool actif = true;
	private int indexMovetoCount = 1;
	/// <summary>
	/// Carry bags shown when a Peon leaves a mine or tree and hidden again in EntrerSiege.
	/// </summary>
	public GameObject SacOr;
    public GameObject SacBois;
	

	private Transform cameraPrincipal;
	private Vector3 temp; // temporary storage for a calculation later :D
	private Vector3 tempTankPos;

	/// <summary>
	/// Compared before starting the run or idle clip so a clip that is already playing is not
	/// restarted every check.
	/// </summary>
	public int typeAnimation; // 0: idle, 1: move, 2: attack, 3: block
	private int typeAnimationDemande; // 0: idle, 1: move, 2: attack, 3: block

	public bool onlyDefend = false;
	/// <summary>
	/// True until the first Update frame registers the unit; it also lets that first frame run even
	/// when GestionJeu.fin is nonzero.
	/// </summary>
	public bool init = true;
	/// <summary>
	/// Team 1 units with this set are sent to the next formation slot from Start.
	/// </summary>
	public bool sorted = true;

	public LayerMask mask;

	/// <summary>
	/// Last requested destination; Start first sets it to a far sentinel and then overwrites it
	/// with the spawn position.
	/// </summary>
	private Vector3 positionDemande;
	public int typeObjet = 0; // 0: perso, 1: batiment, 2:ressource
	/// <summary>
	/// Stays -1 until the first active Update stores GetInstanceID(); it is the key used with the
	/// GestionJeu team registry and is part of the object's name.
	/// </summary>
	private int ID = -1;
	/// <summary>
	/// Lowered by attaquer1/attaquer2; a tick that finds it below 0 calls OnDestroy, so exactly 0
	/// still counts as alive.
	/// </summary>
	public int vie = 100;
	private int oldVie = 100;
	/// <summary>
	/// Set from outside; Start tests for 2 and treats anything else as the other side, while
	/// OnDestroy and Update test for 1.
	/// </summary>
	public int numeroEquipe = -1;
	
	/// <summary>
	/// Radius in which rechercheAdversaire accepts a found enemy; team 2 units raise it to 1000 to
	/// rush the map.
	/// </summary>
	public int rayDistance = 30;
	/// <summary>
	/// Base reach, grown by target size as rayAttack + rayAttack*taille/2: with 20 and taille 2 the
	/// unit attacks within 20 + 40/2 = 40.
	/// </summary>
	public int rayAttack = 20;
	/// <summary>
	/// Force pushed along the unit's forward axis into each Archer or Mage projectile.
	/// </summary>
	public int vitesseProjectile = 150;

	public Rigidbody projectile;
	private Transform myTransform;
	private Transform transformTank;

	private int numeroObj = -1;
	private float threadDistance = 99999f;
	private float threadDistanceTmp = 99999f;
	private Vector3 threadPosition;
	// Stockeur de position pour thread pour éviter d'avoir l'appel à une propriété
	private Vector3 threadVector;
	// Stockeur de vecteur pour thread pour éviter d'avoir l'appel à une propriété
	public Transform ObjRessource = null;
	public Vector3 ObjRessourcePosition = new Vector3(0,0,0); 
	public Transform hache = null;
	/// <summary>
	/// Set to -5 on entering a mine or tree and counted up by frame time while inactive; reaching
	/// 0, about 5 s later, makes the Peon come out.
	/// </summary>
	public float recupRessourceTime = -1;
	private bool isArbre = false;
	private bool isMine = false;

	// VALEURS GENERALES DE L'UNITE	
	public int degat = 0;
	
	/// <summary>
	/// Depot the Peon brings resources to; Start picks one of Depot1 to Depot3 for every unit
	/// outside team 2.
	/// </summary>
	private Vector3 positionSiege;
	/// <summary>
	/// gameObjectRTS is the current target and gameObjectRTS2 the last unit that hit this one (set
	/// by attaquer2); type 0 marks a unit, other values come from the building's typeObjet, and
	/// taille feeds the reach formula.
	/// </summary>
	public GameObjectRTS adversaire = new GameObjectRTS();
	/// <summary>
	/// Reset to 99999 at every logic tick, then set to the measured distance once a live target
	/// exists.
	/// </summary>
	private float adversaireDistance = 999999f; // ce qu'on se tape plus près
	private bool modeAttaque = false;

	public int nbAttackRecuParSec = 0;
	public float zoneAttack = 5f;
	public string nomAdversaire = "";
	private int nbAttackParAdversaire = 0;
	private SphereCollider sphereCollider;

	public TypePerso typePerso;
	/// <summary>
	/// Current state: Idle, MoveToPosition, MoveToRessource, WaitDevansMine, Block or Attack, read
	/// and switched by each logic tick in Update.
	/// </summary>
	public Mode mode;

	public int score = 0;

	/// <summary>
	/// Disables the obstacle before enabling the agent so the two components are never both enabled
	/// on this object while moving.
	/// </summary>
	void activerAgent()
	{
		gameObject.GetComponent<NavMeshObstacle>().enabled = false;
		gameObject.GetComponent<NavMeshAgent>().enabled = true;
	}
	
	/// <summary>
	/// Turns the unit back into a carved obstacle so moving units path around it while it stands
	/// still.
	/// </summary>
	void desactiverAgent()
	{
		gameObject.GetComponent<NavMeshObstacle>().enabled = true;
		gameObject.GetComponent<NavMeshAgent>().enabled = false;
	}

	/// <summary>
	/// Peon starts chopping: with actif false Update runs the inactive branch, which plays the
	/// swing clip and calls SortirArbre once recupRessourceTime climbs from -5 to 0. Unlike a mine,
	/// the model stays visible.
	/// </summary>
	public void AbattreArbre(){
		if (typePerso == TypePerso.Peon) {
			isArbre = true;
			isMine = false;
			agent.enabled=false;
			actif=false;
			recupRessourceTime = -5f;
			setActiveTarget(false);
		}
	}

	/// <summary>
	/// Peon goes inside the mine: nbDedans rises so other Peons wait in WaitDevansMine, the model,
	/// shadow, selection marker and hache are hidden, and the transform leaves control_handlers so
	/// it cannot be box-selected while inside. ObjRessource must carry a GestionMine.
	/// </summary>
	public void EntrerMine(){
		if (typePerso == TypePerso.Peon) {
			ObjRessource.GetComponent<GestionMine>().nbDedans++;
			isMine = true;
			isArbre = false;
			animation.enabled = false;
			desactiverAgent();
			agent.enabled = false;
			actif=false;
			recupRessourceTime = -5f;
			if(transform.FindChild("Orc006").renderer != null){
				transform.FindChild("Orc006").renderer.enabled = false;
			}

			if(transform.FindChild("SelectedIndicator") != null){
				transform.FindChild("SelectedIndicator").gameObject.SetActive(false);
			}
			if(transform.FindChild("Ombre") != null && typePerso != TypePerso.uniteVolante){
				transform.FindChild("Ombre").gameObject.SetActive(false);
			}
		
		
			hache.gameObject.SetActive(false);
			control_handlers.Remove(this.transform);
			setActiveTarget(false);
		}
	}

	/// <summary>
	/// Chooses a tree near ObjRessourcePosition, but each closer candidate is kept only on a coin
	/// flip (Random.Range(0,2) gives 0 or 1), so the pick is random among improving trees and not
	/// strictly the nearest. Trees at distances 10 then 5 give 5 with chance 1/2, 10 with 1/4 and
	/// none with 1/4.
	/// </summary>
	private void rechercherArbre(){
		float distance= 9999f;
		float tmp=0f;
		int i=-1;
		for(int k=0;k<GestionJeu.listArbres.Count;k++){
			tmp=Vector3.Distance(ObjRessourcePosition,GestionJeu.listArbres[k].position);
			if(tmp < distance && Random.Range(0,2) == 1){
				distance = tmp;
				i=k;
			}
		}

		// With an empty list or every flip lost, i stays -1 and ObjRessource is left as it was,
		// possibly null.
		if(i >= 0){
			ObjRessource = GestionJeu.listArbres[i];
		}
	}

	/// <summary>
	/// Deposit at the depot: hides both bags, adds 100 gold for a mine trip or 50 wood for a tree
	/// trip, and heads back in MoveToRessource. Only the tree trip looks for a new target when the
	/// old one is gone.
	/// </summary>
	public void EntrerSiege(){
		if (typePerso == TypePerso.Peon) {
			SacBois.SetActive(false);
            SacOr.SetActive(false);
			mode = Mode.MoveToRessource;
			if(isMine){
				SoundManager.playOr();
				recupRessourceTime = -1f;
				GestionJeu.ressourceOR += 100;
				if(ObjRessource != null){
					agent.SetDestination(ObjRessource.position);
				}
			}

			if(isArbre){
				SoundManager.playBois();
				recupRessourceTime = -1f;
				GestionJeu.ressourceBOIS += 50;
				if(ObjRessource != null){
					agent.SetDestination(ObjRessource.position);
				}else{
					rechercherArbre();
					Debug.Log("rechercherArbre2 pour "+gameObject.name);
					if(ObjRessource != null){
						agent.SetDestination(ObjRessource.position);
					}
				}
				
				
			}
		}
	}

	/// <summary>
	/// Reverse of EntrerMine: frees the mine slot, places the Peon at a fixed offset of (-9,0,-8)
	/// from the mine, shows it again, makes it selectable and sends it to its depot. Update calls
	/// it once recupRessourceTime reaches 0.
	/// </summary>
	public void sortirMine(){
		ObjRessource.GetComponent<GestionMine>().nbDedans--;
		recupRessourceTime = 0f;
		activerAgent();
		agent.enabled=true;
		mode = Mode.MoveToPosition;
		myTransform.position = ObjRessource.position + new Vector3(-9,0,-8);

		if(transform.FindChild("Orc006").renderer != null){
			transform.FindChild("Orc006").renderer.enabled = true;
		}
		if(transform.FindChild("Ombre") != null){
			transform.FindChild("Ombre").gameObject.SetActive(true);
		}
		hache.gameObject.SetActive(true);
		control_handlers.Add(this.transform);
		agent.SetDestination(positionSiege);
		actif=true;
	}

	/// <summary>
	/// End of chopping: the Peon was never hidden, so it only becomes active again and walks to its
	/// depot.
	/// </summary>
	public void SortirArbre(){
		recupRessourceTime = 0f;
		agent.enabled=true;
		mode = Mode.MoveToPosition;
		agent.SetDestination(positionSiege);
		actif=true;
	}

	// Use this for initialization
	void Start ()
	{
		// Cached before Update, whose animation culling compares against this transform.
		cameraPrincipal = Camera.main.transform;
		 
		actif = true;
		init = true;

		// Team 2 units count as attackers; the draw from 0 to 9999 makes about one in 10000 of
		// them stay defensive.
		if (numeroEquipe == 2) {
			modeAttaque = true;
			GestionJeu.nbPersoEquipe2++;
			if(Random.Range(0,10000) == 4565){
				onlyDefend = true;
			}
			
		}else{
			// Random.Range with int bounds excludes the upper bound, so numero is 1, 2 or 3.
			int numero = Random.Range(1,4);
			positionSiege = GameObject.Find("Depot"+numero).transform.position;
			modeAttaque = false;
			GestionJeu.nbPersoEquipe1++;
			// Per-type score credit; OnDestroy subtracts the same amounts, so both tables must
			// change together.
			switch(typePerso){
				case TypePerso.Peon:
					GestionJeu.score += 100;
				break;
				case TypePerso.Warrior:
					GestionJeu.score += 200;
				break;
				case TypePerso.Archer:
					GestionJeu.score += 160;
				break;
				case TypePerso.Brut:
					GestionJeu.score += 300;
				break;
				case TypePerso.Gort:
					GestionJeu.score += 400;
				break;
				case TypePerso.Tank:
					GestionJeu.score += 500;
				break;
				case TypePerso.Spy:
					GestionJeu.score += 225;
				break;
				case TypePerso.Mage:
					GestionJeu.score += 500;
				break;
				case TypePerso.Kaz:
					GestionJeu.score += 200;
				break;
				
			}
		}
		ID = -1;
		// Must be set before allerVersAuto further down, which calls SetDestination on it.
		agent = gameObject.GetComponent<NavMeshAgent>();
		dt = 0;
		dtAction = 0;
		recupRessourceTime = -1;
		mode = Mode.Idle;
		// Far sentinel positions until real values are written.
		threadVector = new Vector3(100000, 100000, 100000);
		threadPosition = new Vector3(100000, 100000, 100000);
		positionDemande = new Vector3(100000, 100000, 100000);
		adversaireDistance = 99999;


		if(transform.FindChild("SelectedIndicator") != null){
			transform.FindChild("SelectedIndicator").gameObject.SetActive(false);
		}
		if(transform.FindChild("Ombre") != null && typePerso != TypePerso.uniteVolante){
			transform.FindChild("Ombre").gameObject.SetActive(true);
		}
		if (activerSaisie)
		{
			control_handlers.Add(this.transform);
		}
		
		myTransform = transform;
		positionDemande = myTransform.position;
		
		// pour commencer en etant "IdlePetitGars"
		if(animation != null && typePerso != TypePerso.TankVehicule && typePerso != TypePerso.Helicoptere){
			animation.Play("Orc_Idle");
		}

		// Units present in the first 3 s of the level spawn silently; later ones play a creation
		// sound.
		if(Time.timeSinceLevelLoad > 3.0f){
			if(typePerso == TypePerso.Peon){
				SoundManager.playCreatePeon();
			}else{
				SoundManager.playCreate();
			}
		}

		if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
			gameObject.GetComponent<NavMeshAgent>().enabled = true;
		}
		// Formation slots: the unit goes to the current slot, then x advances by 7; past 125 it
		// resets to 65 and z drops by 5, wrapping to 61 below 15. With x at 120 the unit goes to x
		// 120 and the next to 127, after which x becomes 65 and z goes down 5.
		if(numeroEquipe == 1 && sorted){
			allerVersAuto(new Vector3(GestionJeu.posXPerso,0,GestionJeu.posZPerso));
			if(GestionJeu.posXPerso > 125){
				GestionJeu.posXPerso = 65;
				if(GestionJeu.posZPerso < 15){
					GestionJeu.posZPerso = 61;
				}else{
					GestionJeu.posZPerso -= 5;
				}
			}else{
				GestionJeu.posXPerso += 7;
			}
			
		}
		// Reveals fog at the spawn point; Update adds more points while the unit runs.
		if(numeroEquipe == 1){
			CreateFog.positionsPerso.Add(myTransform.position);
		}
	}

	/// <summary>
	/// Called by Unity on destruction and directly by Update when vie falls below 0; the actif
	/// checks make team counts, score, sounds and registry removal happen only on the first call,
	/// while the death clip and component shutdown repeat.
	/// </summary>
	void OnDestroy(){
		if(actif){
			if(numeroEquipe == 1){
				control_handlers.Remove(this.transform);
				GestionJeu.unitsLost++;
				GestionJeu.nbPersoEquipe1--;
				switch(typePerso){
				case TypePerso.Peon:
					GestionJeu.score -= 100;
					break;
				case TypePerso.Warrior:
					GestionJeu.score -= 200;
					break;
				case TypePerso.Archer:
					GestionJeu.score -= 160;
					break;
				case TypePerso.Brut:
					GestionJeu.score -= 300;
					break;
				case TypePerso.Gort:
					GestionJeu.score -= 400;
					break;
				case TypePerso.Tank:
					GestionJeu.score -= 500;
					break;
				case TypePerso.Spy:
					GestionJeu.score -= 225;
					break;
				case TypePerso.Mage:
					GestionJeu.score -= 500;
					break;
				case TypePerso.Kaz:
					GestionJeu.score -= 200;
					break;
				}
			}else{
				GestionJeu.unitsKilled++;
				GestionJeu.nbPersoEquipe2--;
			}
		}
		if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
			gameObject.GetComponent<NavMeshAgent>().enabled = false;
			gameObject.GetComponent<NavMeshObstacle>().enabled = false;
		}
		collider.enabled = false;
		if(transform.FindChild("Ombre") != null && typePerso != TypePerso.uniteVolante){
			transform.FindChild("Ombre").gameObject.SetActive(false);
		}
		if(transform.FindChild("SelectedIndicator") != null){
			transform.FindChild("SelectedIndicator").gameObject.SetActive(false);
		}
		if(typePerso != TypePerso.TankVehicule && typePerso != TypePerso.Helicoptere){
			animation.Play("Orc_Death");
		}
		if(actif){
			SoundManager.playDead();
			GestionJeu.supprimerDemandeDestination(ID);
			GestionJeu.gestionGameObject_disable(gameObject);
			GestionJeu.deleteFromTeam(numeroEquipe,ID,myTransform.position);
		}
		

		actif = false;
	}

	/// <summary>
	/// Stores the attacker in gameObjectRTS2 before applying damage; ignored while actif is false,
	/// such as inside a mine.
	/// </summary>
	public void attaquer2(int degat, GameObject attaquant){
		if(actif){
			adversaire.gameObjectRTS2 = attaquant;
			vie -= degat;
			SoundManager.playHit();
		}
	}
	/// <summary>
	/// Same damage as attaquer2 without recording who dealt it.
	/// </summary>
	public void attaquer1(int degat){
		if(actif){
			vie -= degat;
			SoundManager.playHit();
		}
	}
	
	/// <summary>
	/// A dead target, unit or building, also takes the attacker out of Attack mode. A building
	/// target is active while its actif holds.
	/// </summary>
	public bool checkIfAdversaireActif(){
		// Type 0 targets are assumed to carry ControlObjHandler; a non-unit target without
		// ControlBatimentHandler counts as alive.
		if(adversaire.type == 0){
			if(adversaire.gameObjectRTS.GetComponent<ControlObjHandler>().actif){
				return true;
			}else{
				if(mode == Mode.Attack){
					mode = Mode.Idle;
				}
				return false;
			}
		}else{
			if(adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>() != null){
				if(!adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().actif && mode == Mode.Attack){
					mode = Mode.Idle;
				}
				return adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().actif;
			}else{
				return true;
			}
		}
	}

	/// <summary>
	/// Automatic move: unlike allerVers it is not gated by actif, plays no sound and keeps the
	/// current targets; flying units only record positionDemande.
	/// </summary>
	public void allerVersAuto(Vector3 pos){
		mode = Mode.MoveToPosition;
		dtAction = 0;
		lastMouvement = 0;
		positionDemande = pos;
		if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
			activerAgent();
			if(agent.enabled)
				agent.SetDestination(pos);
		}
	}
	/// <summary>
	/// Player move order: clears both targets so the unit does not turn back to a fight on the way;
	/// flying units only record positionDemande.
	/// </summary>
	public void allerVers(Vector3 pos){
		if(actif){
			lastMouvement=0;
			mode = Mode.MoveToPosition;
			if(typePerso != TypePerso.Peon){
				SoundManager.playMove();
			}else{
				SoundManager.playMovePeon();
			}
			dtAction = 0;
			positionDemande = pos;
			if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
				activerAgent();
					adversaire.gameObjectRTS = null;
					adversaire.gameObjectRTS2 = null;
					if(agent.enabled)
						agent.SetDestination(pos);
				
			}
			
		}
	}
	/// <summary>
	/// Gather order: Update starts checking arrival 3 s after this, once the unit has almost
	/// stopped.
	/// </summary>
	public void allerSurObjet(Transform obj){
		if(actif){
			ObjRessource = obj;
			ObjRessourcePosition = ObjRessource.position;
			lastMouvement=0;
			mode = Mode.MoveToRessource;
			if(typePerso != TypePerso.Peon){
				SoundManager.playMove();
			}else{
				SoundManager.playMovePeon();
			}
			
			dtAction = 0;
			activerAgent();
			adversaire.gameObjectRTS = null;
			adversaire.gameObjectRTS2 = null;
			if(agent.enabled)
				agent.SetDestination(ObjRessource.position);
			
		}
	}
	/// <summary>
	/// Attack order: the unit walks toward obj in MoveToPosition, and the target block of Update
	/// switches it to Attack once within reach. Flying units only receive an x/z destination and no
	/// target.
	/// </summary>
	public void allerSurEnemy(GameObject obj){
		if(actif){
			lastMouvement=0;
			mode = Mode.MoveToPosition;
			if(typePerso != TypePerso.Peon){
				SoundManager.playMove();
			}else{
				SoundManager.playMovePeon();
			}
			
			dtAction = 0;
			if(obj != null){
				if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
					activerAgent();
					adversaire.gameObjectRTS = obj;
					if(obj.GetComponent<ControlObjHandler>() != null){
						adversaire.type = 0;
						adversaire.taille = 0;
					}else{
						adversaire.type = obj.GetComponent<ControlBatimentHandler>().typeObjet;
						adversaire.taille = obj.GetComponent<ControlBatimentHandler>().tailleObjet;
					}
					if(agent.enabled && obj)
						agent.SetDestination(obj.transform.position);
					
				}else{
					gameObject.GetComponent<deplacementUniteVolante>().destinationPosition.x = obj.transform.position.x;
					gameObject.GetComponent<deplacementUniteVolante>().destinationPosition.z = obj.transform.position.z;
				}
				
			}
			 
			adversaire.gameObjectRTS2 = null;
		}
	}
	
	/// <summary>
	/// Static, so shared by every unit; filled in Start and sortirMine, emptied in EntrerMine and
	/// OnDestroy, and may hold entries for destroyed objects, which compare equal to null.
	/// </summary>
	public static List<Transform> control_handlers = new List<Transform>();

	private void TestAllAnims()
	{
		int count = animation.GetClipCount();
		string[] allClips = new string[count];

		int i = 0;
		foreach (AnimationState state in animation)
		{
			allClips[i++] = state.name;
		}

		foreach(string clip in allClips)
		{
		}
	}

	private void LancerAttaqueGeneral()
	{
	}
	
	/// <summary>
	/// Refreshes this unit's registry position before searching, and only searches when no target
	/// is held. A hit is kept only within rayDistance and is resolved to a GameObject by the name
	/// the other team gave itself on its first frame.
	/// </summary>
	private void rechercheAdversaire(){
		
		GestionJeu.refreshTeam(numeroEquipe,ID,myTransform.position);
		if(adversaire.gameObjectRTS == null){
				
			Reponse reponse = GestionJeu.rechercheProximite(myTransform.position, numeroEquipe,ID);
			if(reponse != null){
				adversaireDistance = Vector3.Distance(reponse.position, myTransform.position);
				
				if(adversaireDistance < rayDistance){
					if(numeroEquipe == 1){
						SoundManager.playAttack();
					}


					if(numeroEquipe == 1){
						adversaire.gameObjectRTS = GameObject.Find("Player2"+reponse.numeroAdversaire);
						// If no object has that name the target stays null and the next Idle tick
						// searches again.
						if(adversaire.gameObjectRTS != null){
							if(adversaire.gameObjectRTS.GetComponent<ControlObjHandler>() != null){
								adversaire.type = 0;
								adversaire.taille = 0;
							}else{
								adversaire.type = adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().typeObjet;
								adversaire.taille = adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().tailleObjet;
							}
						}
						
					}else{
						adversaire.gameObjectRTS = GameObject.Find("Player1"+reponse.numeroAdversaire);
						if(adversaire.gameObjectRTS != null){
							if(adversaire.gameObjectRTS.GetComponent<ControlObjHandler>() != null){
								adversaire.type = 0;
								adversaire.taille = 0;
							}else{
								adversaire.type = adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().typeObjet;
								adversaire.taille = adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().tailleObjet;
							}
						}
					}
				}
			}else{
				// Counts searches that returned nothing.
				nbNull++;
				adversaire.gameObjectRTS = null;
				adversaire.gameObjectRTS2 = null;
			}
			
		}
	}

	private static uint nbNull = 0;
	
	void Update ()
	{
		// Runs normally until the game ends (fin nonzero); the else branch then halts movement and
		// plays idle.
		if(init || GestionJeu.fin == 0){
	
			dt += Time.deltaTime;
			if(actif){
				// OnDestroy here only runs the death bookkeeping and sets actif false; it does not
				// destroy the object.
				if(vie < 0){
					OnDestroy();
				}else{
					
					
					threadPosition = myTransform.position;

					// One-time registration; the name set here is what rechercheAdversaire on the
					// other team looks up with GameObject.Find.
					if(init){
						init = false;
						ID = GetInstanceID();
						if(numeroEquipe == 1){
							name = "Player1"+ID;
						}else{
							name = "Player2"+ID;
						}
						GestionJeu.addToTeam(numeroEquipe, ID,myTransform.position);
					}
					
					
					lastCheckAnimation += Time.deltaTime;

					// Units behind the camera by more than 3 on z or over 100 away have their
					// animation switched off; this also lets Archers and Mages fire without
					// waiting for clip time.
					if(lastCheckAnimation > 0.1f){
						lastCheckAnimation = 0;
						if(myTransform.position.z+3 < cameraPrincipal.position.z || Vector3.Distance(myTransform.position,cameraPrincipal.position) > 100){
							animation.enabled = false;
							
						}else{
							if(!animation.enabled && typePerso != TypePerso.TankVehicule && typePerso != TypePerso.Helicoptere){
								animation.enabled = true;
							}
							if(mode == Mode.Attack){
								if(typePerso == TypePerso.Archer || typePerso == TypePerso.uniteVolante){
									if(!animation.IsPlaying("Orc_Shoot")){
										animation.Play("Orc_Shoot");
										animation["Orc_Shoot"].speed = 1;
										// A negative value delays the next check by 0.6 s so the
										// attack clip is not restarted mid-play; Peons use 0 and
										// are checked again after 0.1 s.
										lastCheckAnimation = -0.5f;
									}
								}else if(typePerso == TypePerso.Mage){
									if(!animation.IsPlaying("Orc_Spellcast")){
										animation.Play("Orc_Spellcast");
										animation["Orc_Spellcast"].speed = 1;
										lastCheckAnimation = -0.5f;
									}
								}else if(typePerso != TypePerso.TankVehicule && typePerso != TypePerso.Helicoptere){
									if(!animation.IsPlaying("Orc_Attack01")){
										animation.Play("Orc_Attack01");
										animation["Orc_Attack01"].speed = 1;
										
										
										if(typePerso == TypePerso.Peon){
											lastCheckAnimation = 0f;
										}else{
											lastCheckAnimation = -0.5f;
										}

										
										
									}
								}
								
								typeAnimation = 2;
							}else if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.TankVehicule && typePerso != TypePerso.Helicoptere){
									// Runs while agent speed exceeds 1.5 times animationSpeed, for
									// example above 1.5 with a speed of 1, and idles otherwise.
									if (agent.velocity.magnitude > 1.5f* animationSpeed)
									{
										if (typeAnimation != 1)
										{
											animation.Play("Orc_Run");
											animation["Orc_Run"].speed = animationSpeed;
											typeAnimation = 1;
										}
									}
									else
									{
										if (typeAnimation != 0)
										{
											animation["Orc_Idle"].speed = 1;
											animation.Play("Orc_Idle");
											typeAnimation = 0;
										}
									}
								
							}
						}
					}

					lastFogOfWar+= Time.deltaTime;
					// Team 1 units add a fog reveal point every 0.5 s while typeAnimation is 1, so
					// only while the run clip is in use.
					if(lastFogOfWar > 0.5f && typeAnimation == 1 && numeroEquipe == 1){
						CreateFog.positionsPerso.Add(myTransform.position);
						lastFogOfWar = 0;
					}
					
					// Logic tick: everything below uses the dt summed since the last tick and
					// resets it at the end.
					if(dt > 0.1)
					{
						// Only hides shadows; nothing here shows them again when the setting
						// changes back.
						if(GestionJeu.ombre == false)
						{
							if(transform.FindChild("Ombre") != null && typePerso != TypePerso.uniteVolante){
								transform.FindChild("Ombre").gameObject.SetActive(false);
							}
						}
						
						dtAction += dt;
						lastDestination += dt;
						adversaireDistance = 99999;
						
						// pour attaque généralisé, modifier attackDistance
						
						if(numeroEquipe == 2 && !onlyDefend){
							if(GestionJeu.lancerAttaque){
								rayDistance = 1000;
							}else if(Random.Range(0,50000) == 15432 && Time.timeSinceLevelLoad > 60){
								if(typePerso == TypePerso.Warrior){
									rayDistance = 1000;
								}
							}
						}
						
						if(mode == Mode.Idle)
						{
							// A selected unit keeps its agent so it can take orders at once; an
							// unselected idle unit becomes an obstacle.
							if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
								if(transform.FindChild("SelectedIndicator").gameObject.activeSelf){
									activerAgent();
								}else if(agent.enabled){
									desactiverAgent();
								}
							}
							
							rechercheAdversaire();

							// A target found dead is dropped and one more search is made in the
							// same tick.
							if(adversaire.gameObjectRTS != null){
								nomAdversaire = adversaire.gameObjectRTS.name;

								if(adversaire.type == 0){
									if(!adversaire.gameObjectRTS.GetComponent<ControlObjHandler>().actif){
										adversaire.gameObjectRTS = null;
										rechercheAdversaire();
									}
								}else{
									if(!adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().actif){
										adversaire.gameObjectRTS = null;
										rechercheAdversaire();
									}
								}
							}
						}
						
						// Arrival counts once speed falls below a fifth of agent.speed, below 2
						// for a speed of 10, and at least 3 s after the order.
						if(mode == Mode.MoveToRessource && dtAction > 3){
							if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
								if(agent.velocity.magnitude < agent.speed / 5f){
									if(ObjRessource != null){
										
										if(ObjRessource.name.Equals("TriggerMine")){
											
											
											// The distance on the ground: x and z.
											if(Vector2.Distance(new Vector2(ObjRessource.position.x,ObjRessource.position.z),new Vector2(myTransform.position.x,myTransform.position.z)) < 8f){
												if(StoredData.tutorial == 3){
													StoredData.tutorial = 4;
												}

												if(ObjRessource.GetComponent<GestionMine>().nbDedans == 0){
													EntrerMine();
													mode = Mode.Idle;
												}else{
													mode = Mode.WaitDevansMine;
												}
												
											}
										}
									}else if(isArbre){
										
										rechercherArbre();
										if(ObjRessource != null){
											agent.SetDestination(ObjRessource.position);
										}

										// rechercher arbre plus proche Brute
										dtAction = 0;
									}
								}
							}
						}

						// dtAction was already above 3 when waiting began, so entry happens on the
						// first tick the mine is empty while within 8 units.
						if(mode == Mode.WaitDevansMine){
							if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
								if(agent.enabled){
									desactiverAgent();
								}
							}
							if(dtAction > 3 && Vector2.Distance(new Vector2(ObjRessource.position.x,ObjRessource.position.z),new Vector2(myTransform.position.x,myTransform.position.z)) < 8 && ObjRessource.GetComponent<GestionMine>().nbDedans==0){
								EntrerMine();
								mode = Mode.Idle;
							}
						}
						
						// While moving the registry gets the agent's nextPosition; after
						// re-enabling the agent it gets the current position.
						if(mode == Mode.MoveToPosition){
							if(typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
								if(!agent.enabled){
									GestionJeu.refreshTeam(numeroEquipe,ID,myTransform.position);
									activerAgent();
								}else{
									GestionJeu.refreshTeam(numeroEquipe,ID,agent.nextPosition);
								}
							}
							
							// After 1 s non-Peon ground units stop within 2 of the goal. Slowed
							// below 2 for over a second of ticks, they side-step 10 units to a
							// random side (right for draws 51 to 99), drop their target and enter
							// Block.
							if(dtAction > 1 && typePerso != TypePerso.Peon && typePerso != TypePerso.uniteVolante && typePerso != TypePerso.Helicoptere){
								if(agent.remainingDistance < 2){
									mode = Mode.Idle;
									lastMouvement = 0;
								}else if(agent.velocity.magnitude < 2){
									lastMouvement += dt;
									
									if(lastMouvement > 1){
										lastMouvement = 0;
										if(adversaire.gameObjectRTS2 != null){
											adversaire.gameObjectRTS = adversaire.gameObjectRTS2;
										}else{
											if(Random.Range(0,100) > 50){
												agent.SetDestination(myTransform.position - myTransform.forward*1 + myTransform.right*10);
											}else{
												agent.SetDestination(myTransform.position - myTransform.forward*1 - myTransform.right*10);
											}
										}
										
										mode = Mode.Block;
										
										adversaire.gameObjectRTS = null;
									}
								}else{
									lastMouvement = 0;
								}
							}
						}
						
						// lastMouvement was zeroed before entering Block, so the unit side-steps
						// for just over a second, then stops and goes Idle.
						if(mode == Mode.Block)
						{
							lastMouvement += dt;
							if(lastMouvement > 1){
								if(typePerso != TypePerso.uniteVolante){
									agent.Stop();
								}
								mode = Mode.Idle;
							}
						}

						// checkIfAdversaireActif may also switch an attacking unit to Idle when
						// the target is dead.
						if(adversaire.gameObjectRTS != null && checkIfAdversaireActif())
						{
							adversaireDistance = Vector3.Distance(adversaire.gameObjectRTS.transform.position, myTransform.position);
							
							// Melee types: inside reach they switch to Attack, outside it they
							// chase unless in Block, and drop a target whose object is inactive.
							if(typePerso == TypePerso.Warrior || typePerso == TypePerso.Brut || typePerso == TypePerso.Spy || typePerso == TypePerso.Tank || typePerso == TypePerso.Gort)
							{
								if(typePerso != TypePerso.uniteVolante){
									if(adversaireDistance < (rayAttack+(rayAttack*adversaire.taille / 2)))
									{
										mode = Mode.Attack;
									}
									else
									{
										if(mode != Mode.Block){
											mode = Mode.MoveToPosition;
											if(!agent.enabled){
												activerAgent();
											}
											agent.SetDestination(adversaire.gameObjectRTS.transform.position);
											if(!adversaire.gameObjectRTS.activeSelf){
												adversaire.gameObjectRTS = null;
											}
										}
										
									}
									
									// The attacker becomes an obstacle and faces the target;
									// lastAttackDonnee adds dt each tick, so a hit lands every
									// time it passes 1 s and the cooldown carries over between
									// targets.
									if(mode == Mode.Attack){	
										if(agent.enabled){
											desactiverAgent();
										}
										
										if(!adversaire.gameObjectRTS.activeInHierarchy){
											mode = Mode.Idle;
										}else{
											if(agent.enabled)
												agent.ResetPath();
											SoundManager.playAttackSword();
										
											
											lastAttackDonnee += dt;
											
											myTransform.LookAt(adversaire.gameObjectRTS.transform.position);
											
											if(lastAttackDonnee > 1)
											{
												lastAttackDonnee = 0;
												if(adversaire.type == 0){
													// Passing itself lets the target record it in
													// gameObjectRTS2.
													adversaire.gameObjectRTS.GetComponent<ControlObjHandler>().attaquer2(degat, this.gameObject);
												}else{
													adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().attaquer1(degat);
												}
											}
										}
										
									}
								}
								
							}

							// Kaz closes in like melee units but, on its first strike, deals
							// damage, spawns an explosion at ground level, enables a child
							// SphereCollider and sets vie to -10 so the next tick runs OnDestroy.
							if(typePerso == TypePerso.Kaz){
								if(adversaireDistance < (rayAttack+(rayAttack*adversaire.taille / 2))){
									mode = Mode.Attack;
								}
								else
								{
									if(mode != Mode.Block){
										mode = Mode.MoveToPosition;
										if(!agent.enabled){
											activerAgent();
										}
										agent.SetDestination(adversaire.gameObjectRTS.transform.position);
										if(!adversaire.gameObjectRTS.activeSelf){
											adversaire.gameObjectRTS = null;
										}
									}
									
								}
								
								if(mode == Mode.Attack){	
									if(agent.enabled){
										desactiverAgent();
									}
									
									if(!adversaire.gameObjectRTS.activeInHierarchy){
										mode = Mode.Idle;
									}else{
										if(agent.enabled)
											agent.ResetPath();
										SoundManager.playDead();
									
										
										lastAttackDonnee += dt;
										
										
										myTransform.LookAt(adversaire.gameObjectRTS.transform.position);
										
										if(lastAttackDonnee > 1)
										{
											lastAttackDonnee = 0;
											if(adversaire.type == 0){
												adversaire.gameObjectRTS.GetComponent<ControlObjHandler>().attaquer2(degat, this.gameObject);
											}else{
												adversaire.gameObjectRTS.GetComponent<ControlBatimentHandler>().attaquer1(degat);
											}
											Instantiate(explosion,new Vector3(transform.position.x,0.1f,transform.position.z),transform.rotation);
											GetComponentInChildren<SphereCollider>().enabled=true;	//degat de zone
											vie = -10;
										}
									}
									
								}
							}

							// Mage reach and chase work like the melee path; firing is gated
							// below.
							if(typePerso == TypePerso.Mage){
								if(adversaireDistance < (rayAttack+(rayAttack*adversaire.taille / 2))){
									mode = Mode.Attack;
								}
								else
								{
									if(mode != Mode.Block){
										mode = Mode.MoveToPosition;
										if(!agent.enabled){
											activerAgent();
										}
										agent.SetDestination(adversaire.gameObjectRTS.transform.position);
										if(!adversaire.gameObjectRTS.activeSelf){
											adversaire.gameObjectRTS = null;
										}
									}
									
								}
								
								if(mode == Mode.Attack){		
									if(agent.enabled){
										desactiverAgent();
									}
									
									if(!adversaire.gameObjectRTS.activeInHierarchy){
										mode = Mode.Idle;
									}else{
										
										
											if(agent.enabled)
											agent.ResetPath();
									
										
										lastAttackDonnee += dt;
										myTransform.LookAt(adversaire.gameObjectRTS.transform.position);
										// The Mage fires at most every 3 s, and only once its
										// spellcast clip has passed 2 s, so the projectile leaves
										// with the gesture; away from the camera, with its
										// animation off, it fires at once.
										if(lastAttackDonnee > 3 && (!animation.enabled || animation["Orc_Spellcast"].time > 2))
										{
											lastAttackDonnee = 0;
											
											// The projectile spawns at the unit's own position, is
											// pushed along the unit's forward axis, then is raised
											// by 1 on y.
											Rigidbody rocketClone = (Rigidbody) Instantiate(projectile, myTransform.position, myTransform.rotation);
											rocketClone.rigidbody.AddForce (myTransform.forward * vitesseProjectile);
											rocketClone.position = rocketClone.position + new Vector3(0,1,0);
											SoundManager.playBow();
										}
									}
									
								}
							}

							if(typePerso == TypePerso.Archer)
							{
								if(adversaireDistance < (rayAttack+(rayAttack*adversaire.taille / 2))){
									mode = Mode.Attack;
								}
								else
								{
									if(mode != Mode.Block){
										mode = Mode.MoveToPosition;
										if(!agent.enabled){
											activerAgent();
										}
										agent.SetDestination(adversaire.gameObjectRTS.transform.position);
										if(!adversaire.gameObjectRTS.activeSelf){
											adversaire.gameObjectRTS = null;
										}
									}
									
								}
								
								if(mode == Mode.Attack){		
									if(agent.enabled){
										desactiverAgent();
									}
									
									if(!adversaire.gameObjectRTS.activeInHierarchy){
										mode = Mode.Idle;
									}else{
										
										
											if(agent.enabled)
												agent.ResetPath();
									
										
										lastAttackDonnee += dt;
										myTransform.LookAt(adversaire.gameObjectRTS.transform.position);
										// Archers shoot at most once a second, and only once the
										// shoot clip has played past 1 s, or at once while their
										// animation is off away from the camera.
										if(lastAttackDonnee > 1 && (!animation.enabled || animation["Orc_Shoot"].time > 1))
										{
											lastAttackDonnee = 0;
											
											Rigidbody rocketClone = (Rigidbody) Instantiate(projectile, myTransform.position, myTransform.rotation);
											rocketClone.rigidbody.AddForce (myTransform.forward * vitesseProjectile);
											rocketClone.position = rocketClone.position + new Vector3(0,1,0);
											SoundManager.playBow();
										}
									}
									
								}
							}
						}
						
						if(oldVie != vie)
						{
							oldVie = vie;
						}
						// Zeroed only on ticks of the active branch.
						dt = 0;
					}
					
				}
			}else{
				// Inactive Peon inside a mine or at a tree: dt is not reset here, so after 0.1 s
				// this runs every frame and keeps the swing clip looping.
				if(typePerso == TypePerso.Peon){
					recupRessourceTime+= Time.deltaTime;
					
					if(dt > 0.1)
					{
						if(!animation.IsPlaying("Orc_Attack01")){
							animation.Play("Orc_Attack01");
							animation["Orc_Attack01"].speed = 1;
						}
						// Narrow clip-time window so the chop sound plays about once per swing.
						if(isArbre && animation["Orc_Attack01"].time > 0.5f && animation["Orc_Attack01"].time < 0.53f){
							SoundManager.playArbre();
						}
						typeAnimation = 2;
					}
					
					// About 5 s after recupRessourceTime was set to -5 the Peon comes out with the
					// matching bag shown.
					if(recupRessourceTime >= 0){
						if(isMine){
							sortirMine();
							SacOr.SetActive(true);
						}
						if(isArbre){
							SortirArbre();
							SacBois.SetActive(true);
						}
					}
				}
				
			}
		}else{
			// Game over: clears the destination list each frame, and once per unit stops the agent
			// and plays idle, guarded by typeAnimation.
			if(actif){
				GestionJeu.viderListDestination();
				if(animation != null && typeAnimation != 0)
				{
					if(typePerso != TypePerso.uniteVolante){
						agent.enabled=false;
					}
					
					
					animation["Orc_Idle"].speed = 1;
					animation.Play("Orc_Idle");
					typeAnimation = 0;
				}
			}
		}
	}

	void SetObserverData(ControlObjObserverData data)
	{
		observerData = data;
	}

	/// <summary>
	/// Returns the first clip that is playing, or an empty string when none is.
	/// </summary>
	private string GetCurrentPlayingAnimationClip()
	{
		foreach (AnimationState state in animation)
		{
			if(animation.IsPlaying(state.name))
			{
				return state.name;
			}
		}
		return string.Empty;
	}

	private void DisplayPath(GridGenerator gridGen)
	{
	}

	private bool isInFOV(Vector3 worldPos)
	{
		// Tests x and y against the screen size, inclusive at both ends; z is not checked.
		if ((worldPos.x >= 0f && worldPos.x <= Screen.width) &&
		    (worldPos.y >= 0f && worldPos.y <= Screen.height))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void SetPositionReached(bool val)
	{
		PositionReached = val;
	}

	// Used for multi select

	public static List<Transform> DetermineInMultiSelect(Vector2 init, Vector2 end)
	{
		// Box selection: each screen position has y flipped to top-origin GUI coordinates, then
		// the four tests accept it whichever corner the drag started from. With init (300,100) and
		// end (100,400), a point at (200,250) passes the third test.
		List<Transform> transformRets = new List<Transform>();
		
		for(int i = 0; i < control_handlers.Count; i++){
				if(control_handlers[i] != null){
					Transform h = control_handlers[i];
					
					Vector2 screenPosition = Camera.main.WorldToScreenPoint(h.position);
					screenPosition.y = Screen.height - screenPosition.y;
				
					if((screenPosition.x >= init.x && screenPosition.x <= end.x  && screenPosition.y >= init.y && screenPosition.y <= end.y)
						|| (screenPosition.x <= init.x && screenPosition.x >= end.x  && screenPosition.y <= init.y && screenPosition.y >= end.y)
						|| (screenPosition.x >= end.x && screenPosition.y <= end.y && screenPosition.x <= init.x && screenPosition.y >= init.y)
						|| (screenPosition.x >= init.x && screenPosition.y <= init.y && screenPosition.x <= end.x && screenPosition.y >= end.y))
					{
						// Skips a transform already added when control_handlers holds it more than
						// once.
						if(!transformRets.Contains(h))
						{
							transformRets.Add(h);
						}
					}
				}
		}
		return transformRets;
	}

	public bool isValidMovePathTileCount()
	{
		return false;
	}

	public GridGenerator.GridSquare getMovePathTile()
	{
		// Needs pathTiles to hold at least indexMovetoCount + 1 entries, two at the start value of
		// 1, or the indexer throws.
		return pathTiles[indexMovetoCount];
	}

	public bool Moveable
	{
		get
		{
			return MovementToggle;
		}
		set
		{
			MovementToggle = value;
		}
	}

	public bool isPositionReached
	{
		get
		{
			return PositionReached;
		}
	}
	
	public void setActiveTarget(bool val)
	{
		active_target = val;
	}
	
	public bool isActiveTarget()
	{
		return active_target;
	}

	public bool isActiveCollision()
	{
		return active_collision;
	}
	public ControlObjObserverData getObserverData()
	{
		return observerData;
	}
}
