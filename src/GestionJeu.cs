/*
 * Runs one level of a real-time strategy game. It keeps the level's shared static state
 * (resources, unit counters, team rosters, work queues), answers UI buttons, and drives training,
 * construction, tutorial prompts and the win/loss check from Update. A background thread answers
 * nearest-enemy queries. Units post one Demande per ID through rechercheProximite and read back
 * the last Reponse. ThreadFunction takes the oldest Demande, scans the opposing roster kept by
 * addToTeam, refreshTeam and deleteFromTeam, and writes the Reponse. Start launches that thread
 * and OnDestroy stops it; because most state is static it outlives the component, and ResetPartie
 * puts it back to starting values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Threading;

public class GestionJeu : MonoBehaviour {

	/// <summary>
	/// When true, the once-per-second block writes FPS, roster sizes and list counts into guiText.
	/// </summary>
	public bool 		afficherStat=false;
	
	/// <summary>
	/// Seconds accumulated toward the once-per-second block in Update; that block subtracts 1
	/// instead of zeroing, so the remainder carries over.
	/// </summary>
	private static float 			 	dt = 0.0F;
	/// <summary>
	/// Seconds since the last 0.2 s tick in Update; it is set back to zero on each tick.
	/// </summary>
	private static float 			 	ralentir = 0.0F;
	private Transform		 	myCamera;
	
	/// <summary>
	/// Prefabs spawned when a training entry finishes; typePerso 1 to 9 map in this order: peon,
	/// warrior, archer, brut, gort, tank, spy, mage, kaz.
	/// </summary>
	public GameObject		 	peon;
	public GameObject		 	warrior;
	public GameObject		 	archer;
	public GameObject		 	brut;
	public GameObject		 	gort;
	public GameObject		 	tank;
	public GameObject		 	spy;
	public GameObject		 	mage;
	public GameObject		 	kaz;
	public GameObject		 	textCanvas;
	public GameObject		 	textFin;
	public GameObject        BatimentCanvas;
	public GameObject        QGCanvas;
	
	/// <summary>
	/// Tutorial pointers; the 0.2 s tick flips their active state, which makes them blink.
	/// </summary>
	public GameObject 		 	doigtMenuOrc;
	public GameObject 		 	doigtMenuBatiment;
	public GameObject 		 	doigtPeon;
	public GameObject 		 	doigtHute;
	public GameObject 		 	equipe1Tutorial;
	public GameObject 		 	BoutonConstructionTutorial;
	
	public GameObject 		 	MenuPause;
		
	/// <summary>
	/// Building whose panel is shown; Update reads its ControlBatimentHandler.typeObjet to pick the
	/// panel, and deleteBatiment destroys it.
	/// </summary>
	public static Transform  	BatimentActif;
	public Transform		 	QG;
	
	public GameObject    menuOrc;
	public GameObject    menuConstruction;
	/// <summary>
	/// Set by inverserMenuConstruction when the camera is far from the village; while true, Update
	/// calls returnVillage every frame.
	/// </summary>
	private 	  bool	  	 isReturnToVillage=false;

	public GameObject    menuWIN;
	public GameObject    menuLOST;
	
	
	
	/// <summary>
	/// Divisor for training times, using integer division (15/2 gives 7); it must not be 0.
	/// </summary>
	public int           accelerer 						= 1;
	/// <summary>
	/// construireSawMill, construireForge and construireChaudron only build while the matching
	/// count is below 1.
	/// </summary>
	public static int         sawmill						= 0;
	public static int         forge							= 0;
	public static int         chaudron						= 0;
	
	/// <summary>
	/// While true, the 0.2 s tick opens the panel that matches BatimentActif; while false it hides
	/// both building panels.
	/// </summary>
	public static bool   	 AfficherInfoBatiment			= false;
	/// <summary>
	/// Kept static so Start can restore the menus to their last open state.
	/// </summary>
	public static bool   	 menuOrcActif				= false;
	public static bool   	 menuConstructionActif		= false;
	
	public static int		 recupFPS(){return fps;}

	/// <summary>
	/// Registered units of each team with ID, position and actif flag. The search thread reads
	/// these lists, so changes here lock the list object.
	/// </summary>
	public static List<Equipe>	Equipe1New			= new List<Equipe> ();
	public static List<Equipe>	Equipe2New			= new List<Equipe> ();
	/// <summary>
	/// Pending proximity requests, one entry per ID, because rechercheProximite updates an existing
	/// entry instead of adding another; the thread serves index 0.
	/// </summary>
	public static List<Demande>	listDemande 		= new List<Demande> ();
	/// <summary>
	/// Latest answer per ID; answers are overwritten, never removed, until ResetPartie or the
	/// thread's first loop clears the list.
	/// </summary>
	public static List<Reponse>	listReponse			= new List<Reponse> ();
	/// <summary>
	/// Objects queued for deactivation, one per 0.2 s tick; each is then moved to
	/// listGameObjetASupprimer, which destroys one per second.
	/// </summary>
	public static List<GameObject> listGameObjetADesactiver		= new List<GameObject> ();
	public static List<GameObject> listGameObjetASupprimer		= new List<GameObject> ();
	/// <summary>
	/// Throttle for destination requests; see demanderDestination and the grant loop in Update.
	/// </summary>
	public static List<GestionDestination> listIDDestination	= new List<GestionDestination> ();
	/// <summary>
	/// Tree transforms gathered by tag in Start.
	/// </summary>
	public static List<Transform> listArbres    	= new List<Transform> ();

	public static bool       ombre						= true;
	public  GameObject       fogwar;

	/// <summary>
	/// Frames per second, measured in the once-per-second block.
	/// </summary>
	public static int 	fps								= 0;
	public static float scale							= 1;
	public static int 	width							= 1;
	public static int 	height							= 1;
	
	/// <summary>
	/// Lowest FPS seen; it starts at 1000 so the first measurement replaces it.
	/// </summary>
	private static int lowFPS 							= 1000;
	private static float moyFPS							= 0;
	/// <summary>
	/// -1 until the first once-per-second snapshot of the roster size.
	/// </summary>
	private static int nbEquipe1 						= -1;
	public static int nbEquipe2 						= -1;
	/// <summary>
	/// Live unit and building counts per team. Team 2 reaching zero of both sets fin to 1, team 1
	/// reaching zero sets it to -1. Training only counts down while nbPersoEquipe1 is below
	/// nbPersoMaxi.
	/// </summary>
	public static int nbPersoEquipe1					= 0;
	public static int nbPersoEquipe2					= 0;
	public static int nbBatimentEquipe1					= 0;
	public static int nbBatimentEquipe2					= 0;
	public static int nbPersoMaxi						= 0;
	
	/// <summary>
	/// Position of the target the thread chose for the current request, or the zero vector if none
	/// was chosen.
	/// </summary>
	static Vector3 threadVector							= new Vector3 ();
	static double nbDemande 							= 0;
	
	public static int nbAgent							= 0;
	/// <summary>
	/// ID of the target the thread chose, or -1 if none.
	/// </summary>
	static int numeroObj 								= -1;

	
	static double nbBoucleThread 						= 0;
	static double nbThreadTraite 						= 0;
	
    private static Thread threadRecherche;
	
	/// <summary>
	/// 99999 means no target yet; a unit at that distance or farther is never chosen.
	/// </summary>
	static float threadDistance     					= 99999;
	static float threadDistance2    					= 99999;
	static float threadDistance3    					= 99999;
	
	static float threadDistanceTmp  					= 99999;
 	static double nbDemandeTotal						= 0;
	
	static int numeroEquipe						 		= -1;
	
	/// <summary>
	/// 0 while playing, 1 for a win, -1 for a loss. Update turns 1 into 99 and -1 into 98 once the
	/// result menu is shown, so the menu opens only once. The menu toggles only act while fin is 0.
	/// </summary>
	public  static int fin								= 0;
	private static int nbTotal							= 0;
	
	/// <summary>
	/// Milliseconds the thread sleeps after serving a request; 0 skips the sleep.
	/// </summary>
	private static int threadTiming						= 3;
	/// <summary>
	/// Count of once-per-second ticks; FPS statistics start after the fourth.
	/// </summary>
	private static int nbFPS							= 0;
	
	private 	int 	iDest								= 0;
	public static bool      forgeTerminer				= false;
	public static bool      sawMillTerminer				= false;
	public static bool      chaudronTerminer			= false;
	
	/// <summary>
	/// Set by checkIfTimeToAttack once level time passes the level's threshold; Start clears it.
	/// </summary>
	public static bool	lancerAttaque					= false;
	public static int	gfxLevel				       	= 1;

	/// <summary>
	/// Type of the building paid for in construire, from 1 to 5.
	/// </summary>
	public static int       BuildBat                    = 0;
	
	/// <summary>
	/// Training queue; only the head counts down, one unit per 0.2 s tick.
	/// </summary>
	public static List<Entrainement>  listEntraintement			= new List<Entrainement> ();
	public static List<Construction>  listConstruction			= new List<Construction> ();
	
	/// <summary>
	/// Player stock; ResetPartie and Start set 450 gold and 50 wood, or 99999 of each in debug
	/// mode.
	/// </summary>
	public static int 		ressourceOR							= 0;
	public static int 		ressourceBOIS						= 0;
	public static int 		ressourceFER						= 0;
	public static int 		ressourcePIERRE						= 0;
	
	public static int		score								= 0;
	public static int		unitsLost							= 0;
	public static int		unitsKilled							= 0;

	public static int		nbPeon								= 0;
	public static int		nbWarrior							= 0;
	public static int		nbArcher							= 0;
	public static int		nbBrut								= 0;
	public static int		nbGort								= 0;
	public static int		nbTank								= 0;
	public static int		nbSpy								= 0;
	public static int		nbMage								= 0;
	public static int		nbKaz								= 0;

	
	/// <summary>
	/// Level number; it selects the attack delay, and any level above 1 skips the tutorial.
	/// </summary>
	public static int		niveau								= 1;
	
	public static int		posXPerso							= 0;
	public static int		posZPerso							= 0;

	public static int		langue								= 0;
		
	/// <summary>
	/// Restores the static state to starting values, including the frame and tick timers and every
	/// shared queue. niveau, langue, BuildBat, lancerAttaque, AfficherInfoBatiment and the
	/// *Terminer flags keep their values.
	/// </summary>
	public static void  ResetPartie() 
	{
		Debug.Log ("ResetPartie");
		ControlObjHandler.control_handlers.Clear();
		
		dt 									=0.0F ;
		sawmill								= 0;
		forge								= 0;
		chaudron							= 0;
		nbPersoMaxi							= 0;

		ralentir =0.0F ;
		frameCount =0.0F ;

		fps 								= 0;
		
		lowFPS 								= 1000;
		moyFPS								= 0;
		nbEquipe1 							= -1;
		nbEquipe2 							= -1;
		nbTotal								= 0;
		
		threadTiming						= 3;
		nbFPS								= 0;
		
		nbPersoEquipe1						= 0;
		nbPersoEquipe2						= 0;
		nbBatimentEquipe1					= 0;
		nbBatimentEquipe2					= 0;
		fin									= 0;
		
		menuOrcActif				= false;
		menuConstructionActif		= false;
		
		score					   		= 0;
		unitsLost						= 0;
		unitsKilled						= 0;


		Equipe1New.Clear();
		Equipe2New.Clear();
		listDemande.Clear();
		listReponse.Clear();
		listGameObjetADesactiver.Clear();
		listGameObjetASupprimer.Clear();
		listIDDestination.Clear();
		listArbres.Clear();

		nbDemande 							= 0;
		nbAgent								= 0;
		numeroObj 							= -1;
		
		threadDistance     					= 99999;
		threadDistance2    					= 99999;
		threadDistance3    					= 99999;
		
		threadDistanceTmp  					= 99999;
		
		nbBoucleThread 						= 0;
		nbThreadTraite 						= 0;
		
		nbDemandeTotal						= 0;
		
		numeroEquipe						= -1;
		
		listEntraintement.Clear();
		listConstruction.Clear();
		
		ressourceOR							= 450;
		ressourceBOIS						= 50;
		ressourceFER						= 0;
		ressourcePIERRE						= 0;
		if (StoredData.debug) {
			ressourceOR							= 99999;
			ressourceBOIS						= 99999;
			ressourceFER						= 0;
			ressourcePIERRE						= 0;
		}
		
		nbPeon								= 0;
		nbWarrior							= 0;
		nbArcher							= 0;
		nbBrut								= 0;
		nbGort								= 0;
		nbTank								= 0;
		nbSpy								= 0;
		nbMage								= 0;
		nbKaz								= 0;
	}
	
	/// <summary>
	/// Appends an active entry for the unit without checking for an existing ID; team numbers other
	/// than 1 and 2 are ignored.
	/// </summary>
	public static void addToTeam(int numEquipe, int ID, Vector3 position){
		if (numEquipe == 1) {
			Equipe temp 		= new Equipe ();
			temp.ID				= ID;
			temp.position		= position;
			temp.actif			= true;
			// Locked because the search thread iterates this list.
			lock(Equipe1New) {
				Equipe1New.Add (temp);
			}
		} else if (numEquipe == 2) {
			Equipe temp 		= new Equipe ();
			temp.ID				= ID;
			temp.position		= position;
			temp.actif			= true;
			lock(Equipe2New) {
				Equipe2New.Add (temp);
			}
		}
	}
	
	
	/// <summary>
	/// Moves the first entry with this ID to the new position, and the thread uses it on its next
	/// scan; an unknown ID changes nothing.
	/// </summary>
	public static void refreshTeam(int numEquipe, int ID, Vector3 position){
		
		if (numEquipe == 1) {
			lock(Equipe1New) {
				for (int i=0; i<Equipe1New.Count; i++) {
					if (Equipe1New [i].ID == ID) {
						Equipe1New [i].position	= position;
						break;
					}
				}
			}
		} else if (numEquipe == 2) {
			lock(Equipe2New) {
				for (int i=0; i<Equipe2New.Count; i++) {
					if (Equipe2New [i].ID == ID) {
						Equipe2New [i].position	= position;
						break;
					}
				}
			}
		}
		
	}

	public void GestionOmbre(){
		ombre = !ombre;
	}


	/// <summary>
	/// Called once per second from Update. The delays are 180 s for level 1, 500 for level 2, 600
	/// for level 3, 700 for level 4, 800 for level 5 and 1000 above that. A level of 0 or less
	/// never attacks.
	/// </summary>
	public void checkIfTimeToAttack(){
		if(niveau == 1){
			if(Time.timeSinceLevelLoad > 60*3){
				lancerAttaque=true;
			}
		}
		
		if(niveau == 2){
			if(Time.timeSinceLevelLoad > 500){
				lancerAttaque=true;
			}
		}
		
		if(niveau == 3){
			if(Time.timeSinceLevelLoad > 60*10){
				lancerAttaque=true;
			}
		}
		
		if(niveau == 4){
			if(Time.timeSinceLevelLoad > 700){
				lancerAttaque=true;
			}
		}
		
		if(niveau == 5){
			if(Time.timeSinceLevelLoad > 800){
				lancerAttaque=true;
			}
		}
		
		if(niveau > 5){
			if(Time.timeSinceLevelLoad > 1000){
				lancerAttaque=true;
			}
		}
	}
	
	/// <summary>
	/// Removes the first entry with this ID. If the ID is missing, the loop leaves i equal to
	/// Count, RemoveAt throws, and the catch turns that into a no-op; with 3 entries, i is 3.
	/// </summary>
	public static void deleteFromTeam(int numEquipe, int ID, Vector3 position){
		int i = 0;
		if (numEquipe == 1) {
			lock(Equipe1New) {
				for (i=0; i<Equipe1New.Count; i++) {
					if (Equipe1New [i].ID == ID) {
						break;
					}
				}
				try{
					Equipe1New.RemoveAt(i);
				}
				catch (System.Exception Ex){
					
				}
			}
		} else if (numEquipe == 2) {
			lock(Equipe2New) {
				for (i=0; i<Equipe2New.Count; i++) {
					if (Equipe2New [i].ID == ID) {
						break;
					}
				}
				try{
					Equipe2New.RemoveAt(i);
				}
				catch (System.Exception Ex){
					
				}
			}
			
		}
		
	}
	
	public static int recupNbEquipe1(){return nbEquipe1;}
	public static int recupNbEquipe2(){return nbEquipe2;}

	
	/// <summary>
	/// A timeScale of 0 makes Time.deltaTime 0, so dt and ralentir stop growing and the timed
	/// blocks in Update stop.
	/// </summary>
	public void Pause (){
		MenuPause.SetActive (true);
		Time.timeScale =.0f;
	}
	public void ExitMenuPause (){
		MenuPause.SetActive (false);
		Time.timeScale =1f;
	}
	public void ReturnToMenu (){
		
		// Restored first because WaitForSeconds uses scaled time; at a scale of 0 the coroutine
		// would never resume.
		Time.timeScale = 1.0f;
		StartCoroutine (playSoundThenLoadMenu());
		}
	
	/// <summary>
	/// Costs in gold and wood: 1 hute 180/50, 2 sawmill 205/50, 3 tower 250/60, 4 forge 205/50, 5
	/// chaudron 300/150. On success it pays, records BuildBat and toggles the construction menu. If
	/// the player can't pay, or the type is unknown, nothing changes and the menu stays as it was.
	/// </summary>
	private void construire(int type){
		switch(type){
		case 1:
			if (ressourceOR>=180 && ressourceBOIS>=50){
				ressourceOR-=180;
				ressourceBOIS-=50;
                BuildBat = type;
				
				inverserMenuConstruction();
			}
			
			break;
		case 2:
			if (ressourceOR>=205 && ressourceBOIS>=50){
				ressourceOR-=205;
				ressourceBOIS-=50;
                BuildBat = type;
				
				inverserMenuConstruction();
			}
			break;
		case 3:
			if (ressourceOR>=250 && ressourceBOIS>=60){
				ressourceOR-=250;
				ressourceBOIS-=60;
                BuildBat = type;
				
				inverserMenuConstruction();
			}
			break;
		case 4:
			if (ressourceOR>=205 && ressourceBOIS>=50){
				ressourceOR-=205;
				ressourceBOIS-=50;
                BuildBat = type;
				
				inverserMenuConstruction();
			}
			break;
		case 5:
			if (ressourceOR>=300 && ressourceBOIS>=150){
				ressourceOR-=300;
				ressourceBOIS-=150;
                BuildBat = type;
				
				inverserMenuConstruction();
			}
			break;
		}
	}
	
	/// <summary>
	/// typeObjet -1 is the headquarters (Update names it "QG"), so it can't be deleted.
	/// </summary>
	public void deleteBatiment(){
		if (BatimentActif.GetComponent<ControlBatimentHandler> ().typeObjet != -1) {
			Destroy (BatimentActif.gameObject);
			AfficherInfoBatiment = false;
			SoundManager.playClic2();
		}
	}
	
	/// <summary>
	/// The click plays even when the player can't pay. Costs and times: peon 75 gold, 15; warrior
	/// 200, 30; archer 135+20 wood, 30; brut 400+20, 45; gort 1000+100, 60; tank 2250+100, 120; spy
	/// 225, 30; mage 3500+40, 480; kaz 100, 120. Times count 0.2 s ticks, so a peon takes 3 s when
	/// accelerer is 1. Each nbX counts units queued but not yet spawned.
	/// </summary>
	private void entrainer(int type){
		
		SoundManager.playClic1();
		switch(type){
		case 1:
			if (ressourceOR>=75){
				ressourceOR-=75;
				Entrainement temp 				= new Entrainement();
				nbPeon++;
				temp.tempsEntraintementMax		= (15/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
				// Queuing a peon advances tutorial step 0 to 1 and step 4 to 5.
				if(StoredData.tutorial == 0){
					StoredData.tutorial=1;
				}
				if(StoredData.tutorial == 4){
					StoredData.tutorial=5;
				}
			}
			
			break;
		case 2:
			if (ressourceOR>=200){
				ressourceOR-=200;
				Entrainement temp 				= new Entrainement();
				nbWarrior++;
				temp.tempsEntraintementMax		= (30/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
			}
			break;
		case 3:
			if (ressourceOR>=135 && ressourceBOIS>=20){
				ressourceOR-=135;
				ressourceBOIS-=20;
				Entrainement temp 				= new Entrainement();
				nbArcher++;
				temp.tempsEntraintementMax		= (30/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
			}
			break;
		case 4:
			if (ressourceOR>=400 && ressourceBOIS>=20){
				ressourceOR-=400;
				ressourceBOIS-=20;
				Entrainement temp 				= new Entrainement();
				nbBrut++;
				temp.tempsEntraintementMax		= (45/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
			}
			break;
		case 5:
			if (ressourceOR>=1000 && ressourceBOIS>=100){
				ressourceOR-=1000;
				ressourceBOIS-=100;
				Entrainement temp 				= new Entrainement();
				nbGort++;
				temp.tempsEntraintementMax		= (60/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
			}
			break;
		case 6:
			if (ressourceOR>=2250 && ressourceBOIS>=100){
				ressourceOR-=2250;
				ressourceBOIS-=100;
				Entrainement temp 				= new Entrainement();
				nbTank++;
				temp.tempsEntraintementMax		= (120/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
			}
			break;
		case 7:
			if (ressourceOR>=225){
				ressourceOR-=225;
				Entrainement temp 				= new Entrainement();
				nbSpy++;
				temp.tempsEntraintementMax		= (30/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
			}
			break;
		case 8:
			if (ressourceOR>=3500 && ressourceBOIS>=40){
				ressourceOR-=3500;
				ressourceBOIS-=40;
				Entrainement temp 				= new Entrainement();
				nbMage++;
				temp.tempsEntraintementMax		= (480/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
			}
			break;
		case 9:
			if (ressourceOR>=100){
				ressourceOR-=100;
				Entrainement temp 				= new Entrainement();
				nbKaz++;
				temp.tempsEntraintementMax		= (120/accelerer);
				temp.tempsEntraintement			= temp.tempsEntraintementMax;
				temp.typePerso=type;
				listEntraintement.Add(temp);
			}
			break;
		}
	}

	public void FermerInfoBatiment(){
		AfficherInfoBatiment = false;
		SoundManager.playClic2();
	}

	public void FermerWIN(){
		menuWIN.SetActive (false);
		SoundManager.playClic2();
	}

	public void FermerLOST(){
		menuLOST.SetActive (false);
		SoundManager.playClic2();
	}

	public void construireHute(){
		SoundManager.playClic2();
		// Step 9 becomes 10 before the payment is checked, so it advances even if the hute can't
		// be paid for.
		if(StoredData.tutorial == 9){
			StoredData.tutorial=10;
		}
		construire(1);
	}

	public void construireSawMill(){
		if(sawmill < 1){
			SoundManager.playClic2();
			construire(2);
		}
	}

	public void construireTower(){
		SoundManager.playClic2();
		construire(3);
	}

	public void construireForge(){
		if(forge < 1){
			SoundManager.playClic2();
			construire(4);
		}
	}

	public void construireChaudron(){
		if(chaudron < 1){
			SoundManager.playClic2();
			construire(5);
		}
	}

	public void ajouterEntraintementPeon(){
		entrainer(1);
	}

	public void ajouterEntraintementWarrior(){
		entrainer(2);
	}

	public void ajouterEntraintementArcher(){
		entrainer(3);
	}

	public void ajouterEntraintementBrut(){
		entrainer(4);
	}

	public void ajouterEntraintementGort(){
		entrainer(5);
	}

	public void ajouterEntraintementTank(){
		entrainer(6);
	}

	public void ajouterEntraintementSpy(){
		entrainer(7);
	}

	public void ajouterEntraintementMage(){
		entrainer(8);
	}

	public void ajouterEntraintementKaz(){
		entrainer(9);
	}

	private  Text 		instruction;
	private  Text 		finPartie;
	
	public static void viderListDestination() {
		listIDDestination.Clear ();
	}
	
	/// <summary>
	/// Removes the entries with this ID from the destination throttle.
	/// </summary>
	public static void supprimerDemandeDestination(int ID)
	{
		
		for (int i=0; i<listIDDestination.Count; i++) {
			if(listIDDestination[i].ID == ID){
				listIDDestination.RemoveAt (i);
			}
		}
		
	}
	
	/// <summary>
	/// Grants destination requests through a handshake. The first call for an ID adds an inactive
	/// entry and returns false. Update then marks up to min(fps/2, 30) entries active each frame.
	/// The next call that finds its entry active removes it and returns true; an entry that is
	/// still inactive returns false.
	/// </summary>
	public static bool demanderDestination(int ID)
	{
		bool temp	= false;
		for (int i=0; i<listIDDestination.Count; i++) {
			if(listIDDestination[i].ID == ID){
				temp=true;
				if(listIDDestination[i].actif == true){
					listIDDestination.RemoveAt (i);
					return true;
				} else {
					return false;
				}
			}
		}
		
		if(!temp){
			GestionDestination newD = new GestionDestination();
			newD.ID 	= ID;
			newD.actif	= false;
			listIDDestination.Add(newD);
		} else {
			DebugConsole.Log("Pas possible :"+listIDDestination.Count+" "+ID);
		}
		
		return false;
	}
	
	public  Text 		batiment_name;
	public 	Text 		batiment_level;
	public 	Text 		batiment_price;
	public 	Text 		batiment_time;
	
	private Transform 	myTransform;

	/// <summary>
	/// Prepares the level: UI state, tutorial text, collision rules, resources, headquarters and
	/// trees, then starts the search thread last.
	/// </summary>
	private void Start () {
		isReturnToVillage=false;
		GestionMusique.askMusique = 2;
		lancerAttaque		= false;
	

		if(myCamera == null ){
			myCamera =GameObject.Find("Main Camera").transform;
		}
		
		height			= Screen.height;
		width			= Screen.width;
		
		instruction=textCanvas.GetComponent<Text>();
		
		if (StoredData.tutorial == 0) {
			instruction.text="Create a Peon";
		}

		// Step 100 matches no case in the Update tutorial switch, so levels above 1 show no
		// prompts.
		if(niveau > 1){
			StoredData.tutorial=100;
		}

		// Past step 8 the prompt is hidden, and on level 1 the team and build button that steps 6
		// and 9 would reveal are shown at once.
		if(StoredData.tutorial > 8){
			textCanvas.SetActive(false);
			if(niveau == 1){
				equipe1Tutorial.SetActive(true);
				BoutonConstructionTutorial.SetActive(true);
			}
		}

		finPartie=textFin.GetComponent<Text>();
		textFin.SetActive(false);
		
		menuOrc.SetActive (menuOrcActif);
		menuConstruction.SetActive (menuConstructionActif);
		BatimentCanvas.SetActive (false);
		QGCanvas.SetActive (false);
		AfficherInfoBatiment	= false;

		menuLOST.SetActive (false);
		menuWIN.SetActive (false);

		
		MenuPause.SetActive (false);

		// Turns off physics contacts between these layer pairs, including inside layers 0, 10 and
		// 11.
		Physics.IgnoreLayerCollision (0,0,true);
		Physics.IgnoreLayerCollision (2,0,true);
		Physics.IgnoreLayerCollision (0,2,true);
		Physics.IgnoreLayerCollision (10,0,true);
		Physics.IgnoreLayerCollision (11,0,true);
		Physics.IgnoreLayerCollision (8,10,true);
		Physics.IgnoreLayerCollision (9,0,true);
		Physics.IgnoreLayerCollision (0,9,true);
		Physics.IgnoreLayerCollision (10,8,true);
		Physics.IgnoreLayerCollision (9,11,true);
		Physics.IgnoreLayerCollision (11,9,true);
		Physics.IgnoreLayerCollision (10,10,true);
		Physics.IgnoreLayerCollision (11,11,true);
		Physics.IgnoreLayerCollision (10,11,true);
		
		// A very high target lets the frame rate run uncapped.
		Application.targetFrameRate=10000;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		myTransform 									= transform;
		// Legacy GUIText on this object, with the font scaled to screen width: 1280 px gives size
		// 32.
		guiText.enabled									= true;
		guiText.fontSize								= Screen.width/40;
		
		// Emptied so only units that register after the load are in the rosters.
		Equipe1New.Clear();
		Equipe2New.Clear();


		posXPerso = 65;
		posZPerso = 61;
		ressourceOR							= 450;
		ressourceBOIS						= 50;
		ressourceFER						= 0;
		ressourcePIERRE						= 0;
		if (StoredData.debug) {
			ressourceOR							= 99999;
			ressourceBOIS						= 99999;
			ressourceFER						= 0;
			ressourcePIERRE						= 0;
		}
		fogwar.SetActive(true);
		// Training spawns units at an offset from this tagged object; Start fails here if no
		// object has the tag.
		QG = GameObject.FindWithTag ("BATCAMP").transform;
		
		// Appended without clearing; ResetPartie is what empties listArbres.
		GameObject[] tempArray=GameObject.FindGameObjectsWithTag ("Arbres");
		
		for (int i=0; i < tempArray.Length; i++) {
			listArbres.Add(tempArray[i].transform);
		}

        threadRecherche = new Thread(new ThreadStart(ThreadFunction));
        // As a background thread it doesn't keep the process alive.
        threadRecherche.IsBackground = true;
        threadRecherche.Start();
	}

	// A level load or the end of the game stops this level's search worker before the next one starts.
	void OnDestroy(){
		// Join waits until the loop sees the flag, which can be up to one sleep (50 ms idle) plus
		// the current scan.
		threadActif = false;
		threadRecherche.Join();
	}
	
	/// <summary>
	/// Queues an object once; a repeat request is ignored.
	/// </summary>
	public static void gestionGameObject_disable(GameObject tmp){
		if (!listGameObjetADesactiver.Contains(tmp)) {
			listGameObjetADesactiver.Add(tmp);
		}
	} 

	/// <summary>
	/// Updates or adds this ID's request, then returns the stored answer for the ID. The answer
	/// comes from an earlier thread pass, and the first call gets a blank new Reponse. It returns
	/// null only if an exception is caught.
	/// </summary>
	public static Reponse rechercheProximite(Vector3 positionObj, int equipeObj, int ID){
		
		bool trouver		= false;
		Reponse tempReturn = new Reponse();
		nbDemande++;
		nbDemandeTotal++;

		try{
			lock(listDemande) {
				
				trouver		= false;
				for (int i=0; i<listDemande.Count; i++) {
					if(listDemande[i].ID ==ID){
						listDemande[i].position=positionObj;
						listDemande[i].ID 					= ID;
						listDemande[i].numEquipe			= equipeObj;
						trouver		= true;
						break;
					}
				}
				
				
				if(!trouver){
					Demande temp= new Demande();
					temp.position							= positionObj;
					temp.ID 						= ID;
					temp.numEquipe							= equipeObj;
					listDemande.Add(temp);
				}
				
				
				
			}
			lock(listReponse) {
				trouver		= false;
				for (int i=0; i<listReponse.Count; i++) {
					if(listReponse[i].ID ==ID){
						trouver		= true;
						tempReturn		= listReponse[i];
						break;
					}
				}
				// This is the list's own object, so later writes by the thread show through the
				// caller's reference.
				return tempReturn; 
			}
		} catch (System.Exception ex){
			DebugConsole.Log(ex.Message);
		}
		
		return null;
	}
	
	/// <summary>
	/// Toggles the unit menu, forces the construction menu closed and hides both building panels;
	/// it is ignored once the game has ended.
	/// </summary>
	public void inverserMenuOrc(){
		if (fin == 0) {
			SoundManager.playClic2();
			menuOrcActif = !menuOrcActif;
			menuOrc.SetActive (menuOrcActif);
			menuConstructionActif=false;
			menuConstruction.SetActive (menuConstructionActif);
			AfficherInfoBatiment		= false;
			QGCanvas.SetActive (false);
			BatimentCanvas.SetActive (false);
		}
	}
	
	private IEnumerator playSoundThenLoadMenu () {
		SoundManager.playClic2();
		// The short delay lets the click sound start before the scene changes.
		yield return new WaitForSeconds (0.1F);
		Application.LoadLevel("Menu");
		
	}
	
	/// <summary>
	/// Moves the camera part of the way toward (85, y, 3) each frame, keeps its height at 30, and
	/// stops once x &lt; 86 and z &lt; 4.
	/// </summary>
	public void returnVillage(){
		myCamera.position=Vector3.Slerp(myCamera.position,new Vector3(85,29,3),.1f);
		myCamera.position=new Vector3(myCamera.position.x,30,myCamera.position.z);
		
		if (myCamera.position.x < 86) {
			if(myCamera.position.z < 4) {
				isReturnToVillage=false;
			}

		}
	}
	
	public void inverserMenuConstruction(){
		if (fin == 0) {
			SoundManager.playClic2();
			menuConstructionActif = !menuConstructionActif;
			menuConstruction.SetActive (menuConstructionActif);
			menuOrcActif=false;
			menuOrc.SetActive (menuOrcActif);
			QGCanvas.SetActive (false);
			AfficherInfoBatiment		= false;
			BatimentCanvas.SetActive (false);
			
			// Opening the menu while the camera is past x 175 or z 83 starts the glide back to the
			// village.
			if(menuConstructionActif==true){
				if(myCamera.position.x > 175 || myCamera.position.z > 83){
					isReturnToVillage = true;
				}
			}
		}
	}


	/// <summary>
	/// Text and stack trace of the last exception caught in the search thread.
	/// </summary>
	private System.String message = System.String.Empty;

	/// <summary>
	/// The first loop of the thread empties both queues, dropping requests from an earlier level.
	/// </summary>
	private bool init		= true;
	/// <summary>
	/// Volatile so the worker sees the write made in OnDestroy.
	/// </summary>
	private volatile bool threadActif = true;

	/// <summary>
	/// Background worker. It serves the oldest proximity request, writes or overwrites the reply
	/// for that ID, then dequeues it. It sleeps threadTiming ms after work and 50 ms when idle. The
	/// loop runs until OnDestroy, and exceptions are kept in message so the thread keeps running.
	/// </summary>
	private void ThreadFunction()
	{

		System.Random rnd = new System.Random();
	  while (threadActif)
	  {
		
		try{
		
		  if(init == true){
				init = false;
				lock(listDemande) {
					listDemande.Clear();
				}
				lock(listReponse) {
					listReponse.Clear();
				}
			}
			nbBoucleThread ++;
			
			if(listDemande.Count>0){
				Demande demande;
				lock(listDemande) {
					// The head is only read here; it stays queued until its answer is written.
					demande = listDemande[0];
				}
				numeroObj = -1;
				nbThreadTraite++;
				nbDemande--;
				threadDistance     = 99999;
				threadDistanceTmp  = 99999;
				
				threadVector	= new Vector3();
				// Team 1 units search team 2; any other team number searches team 1.
				if(demande.numEquipe == 1){
					lock(Equipe2New) {
						for (int i=0; i<Equipe2New.Count; i++) {
							if(Equipe2New[i].actif==true){
								threadDistanceTmp = Vector3.Distance(Equipe2New[i].position,demande.position);
								// A closer unit is kept only on a 50% draw, so the answer need not
								// be the nearest. With distances 10, 5, 8 in that order, 10 may be
								// kept, 5 lost on the draw and 8 kept, which gives 8. If no draw
								// succeeds, the answer is ID -1 at the zero vector.
								if (threadDistanceTmp < threadDistance && rnd.Next(0, 100)<50) {
									threadDistance = threadDistanceTmp;
									threadVector					  = Equipe2New[i].position;
									numeroObj = Equipe2New[i].ID;
								}
							}
						
						
						}
					}
				} else {
					lock(Equipe1New) {
						for (int i=0; i<Equipe1New.Count; i++) {
							if(Equipe1New[i].actif==true){
								threadDistanceTmp = Vector3.Distance(Equipe1New[i].position,demande.position);
								if (threadDistanceTmp < threadDistance && rnd.Next(0, 100)<50) {
									threadDistance = threadDistanceTmp;
									threadVector					  = Equipe1New[i].position;
									numeroObj = Equipe1New[i].ID;
								}
							}
						
						
						}
					}
				}
				
				
				
				// Overwrites this ID's answer, or adds one if the ID has none.
				int indice 				= -1;
				lock(listReponse) {
					for (int i=0; i<listReponse.Count; i++) {
						if(listReponse[i].ID ==demande.ID){
							indice  = i;
							break;
						}
					}
					
					
					if(indice >-1){
						listReponse[indice].numeroAdversaire		= numeroObj;	
						listReponse[indice].position				= threadVector;
						listReponse[indice].ID				= demande.ID;
					} else {
						Reponse temp				= new Reponse();
						temp.numeroAdversaire		= numeroObj;	
						temp.position				= threadVector;
						temp.ID				= demande.ID;
						listReponse.Add(temp);
					}
				}
				
				lock(listDemande) {
					listDemande.Remove(demande);
				}
				
				if(threadTiming>0){
					Thread.Sleep(threadTiming);
				}
			} else {
				
				Thread.Sleep(50);
				
			}
		
		}
		catch (System.Exception Ex){
			// The exception is stored and the loop goes on.
			message=Ex.Message+"***"+Ex.StackTrace;
		}
       
	  }
	}

	/// <summary>
	/// Frames since the last once-per-second block.
	/// </summary>
	static float frameCount 							= 0.0F;

	void Update()
	{
		// Escape loads the menu at once, without the delay ReturnToMenu uses.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Time.timeScale = 1.0f;
			Application.LoadLevel("Menu");
		}
		
		if(isReturnToVillage==true){
			returnVillage();
		}
		
		frameCount		+= 1;
		dt 				+= Time.deltaTime;
		ralentir		+= Time.deltaTime;
		// Grants destination requests each frame to the first min(fps/2, 30) entries; at 40 FPS
		// that is 20. While fps is 0, which lasts until the fourth measurement after a reset, no
		// request is granted.
		iDest=0;
		while(iDest < listIDDestination.Count){
			if(iDest<fps/2 && iDest < 30){
				listIDDestination[iDest].actif=true;
			}
			iDest++;
		}
			
		// 0.2 s tick for UI, queues and the tutorial.
		if(ralentir > 0.2f){
			
			if(AfficherInfoBatiment == true){
				// The panel opens only while both panels are hidden, so the sound plays once per
				// opening.
				if (BatimentCanvas.activeSelf == false && QGCanvas.activeSelf == false) {
					SoundManager.playClic2();
					switch (BatimentActif.GetComponent<ControlBatimentHandler> ().typeObjet) {

					case -1:
						batiment_name.text					= "QG";
						QGCanvas.SetActive (true);
						break;
					case 1:
						batiment_name.text					= "HUTE";
						BatimentCanvas.SetActive (true);
						break;
					case 2:
						batiment_name.text					= "SAWMILL";
						BatimentCanvas.SetActive (true);
						break;
					case 3:
						batiment_name.text					= "TOWER";
						BatimentCanvas.SetActive (true);
						break;
					case 4:
						batiment_name.text					= "FORGE";
						BatimentCanvas.SetActive (true);
						break;
					case 5:
						batiment_name.text					= "CHAUDRON";
						BatimentCanvas.SetActive (true);
						break;
						
					}
				}
			} else {
				BatimentCanvas.SetActive (false);
				QGCanvas.SetActive (false);
			}
			
			if(listGameObjetADesactiver.Count >0){
				// Unity's bool check skips objects already destroyed; the head is dequeued either
				// way.
				if(listGameObjetADesactiver[0]){
					
					listGameObjetADesactiver[0].SetActive(false);
					if(!listGameObjetASupprimer.Contains(listGameObjetADesactiver[0])){
						listGameObjetASupprimer.Add (listGameObjetADesactiver[0]);
					}
				}
				listGameObjetADesactiver.RemoveAt (0);
			}
			
			
			// Resetting to 0 drops any overshoot, so ticks are at least 0.2 s apart.
			ralentir = 0.0F ;
			
			if(listEntraintement.Count > 0){
				// The head stays paused while the population is at the cap.
				if(nbPersoEquipe1 < nbPersoMaxi){
					listEntraintement[0].tempsEntraintement--;
					if(listEntraintement[0].tempsEntraintement==0){
						switch(listEntraintement[0].typePerso){
						case 1:
							// Spawns at the headquarters, offset by (10, 0, -18), with this
							// object's rotation.
							Instantiate (peon,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbPeon--;
							break;
						case 2:
							Instantiate (warrior,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbWarrior--;
							break;
						case 3:
							Instantiate (archer,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbArcher--;
							break;
						case 4:
							Instantiate (brut,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbBrut--;
							break;
						case 5:
							Instantiate (gort,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbGort--;
							break;
						case 6:
							Instantiate (tank,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbTank--;
							break;
						case 7:
							Instantiate (spy,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbSpy--;
							break;
						case 8:
							Instantiate (mage,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbMage--;
							break;
						case 9:
							Instantiate (kaz,QG.position+new Vector3(10f,0f,-18f),myTransform.rotation);
							nbKaz--;
							break;
							
						}
						listEntraintement.RemoveAt(0);
					}
				}
			}
			
			if(listConstruction.Count > 0){
				listConstruction[0].tempsEntraintement--;
				if(listConstruction[0].tempsEntraintement==0){
					listConstruction.RemoveAt(0);
				}
			}
			// Prompts for each step. Steps 0, 4 and 9 blink a pointer at the menu button, or at
			// the item once the menu is open. Step 12 saves and jumps to 21, which has no case.
			switch(StoredData.tutorial){
				
				case 0:
					instruction.text="Create a Peon";
					
					if(menuOrc.activeSelf){
						doigtMenuOrc.SetActive (false);
						doigtPeon.SetActive (!doigtPeon.activeSelf);
					} else {
						doigtMenuOrc.SetActive (!doigtMenuOrc.activeSelf);
						doigtPeon.SetActive (false);
					}
					break;
				case 1: 
					instruction.text="Tap on the Peon to select it";
					doigtPeon.SetActive (false);
					doigtMenuOrc.SetActive (false);
					break;
				case 2: 
					instruction.text="Double clic on Map to select the destination";
					break;
				case 3: 
					instruction.text="Find a Mine with your Peon";
					break;
				case 4: 
					instruction.text="Create a new Peon";
					
					if(menuOrc.activeSelf){
						doigtMenuOrc.SetActive (false);
						doigtPeon.SetActive (!doigtPeon.activeSelf);
					} else {
						doigtMenuOrc.SetActive (!doigtMenuOrc.activeSelf);
						doigtPeon.SetActive (false);
					}
					break;
				case 5: 
					instruction.text="Select it and double clic on a Tree";
					doigtPeon.SetActive (false);
					doigtMenuOrc.SetActive (false);
					break;
				case 6: 
					instruction.text="Touch the screen until a green square appear";
					equipe1Tutorial.SetActive (true);
					break;
				case 7: 
					instruction.text="Select multiple units";
					break;
				case 8: 
					instruction.text="Double clic on Map to select the destination";
					break;
				case 9: 
					instruction.text="Build a new Hute";
					BoutonConstructionTutorial.SetActive (true);
					
					if(menuConstruction.activeSelf){
						doigtMenuBatiment.SetActive (false);
						doigtHute.SetActive (!doigtHute.activeSelf);
					} else {
						doigtMenuBatiment.SetActive (!doigtMenuBatiment.activeSelf);
						doigtHute.SetActive (false);
					}
					break;
				case 10: 
					instruction.text="Double clic on Map to place your Hute";
					doigtHute.SetActive (false);
					doigtMenuBatiment.SetActive (false);
					break;
				case 11: 
					instruction.text="Protect your Village";
					break;
				case 12: 
					instruction.text="";
					StoredData.save();
					StoredData.tutorial=21;
					break;
			}
			
			if(fin==1){
				// Ending the game at step 11 moves the tutorial to 12, so the next tick saves it.
				if(StoredData.tutorial == 11){
					StoredData.tutorial=12;
				}
				fin=99;
				menuWIN.SetActive (true);
			}
			if(fin==-1){
				if(StoredData.tutorial == 11){
					StoredData.tutorial=12;
				}
				fin=98;
				menuLOST.SetActive (true);
			}
		}
		// Once-per-second block. Because dt drops by only 1, a 2.5 s hitch runs it on two frames
		// in a row.
		if(dt > 1){
			// The win is checked first, so if both sides reach zero in the same second the result
			// is a win.
			if(nbBatimentEquipe2==0 && nbPersoEquipe2==0 && fin==0){
				fin=1;
			}
			if(nbBatimentEquipe1==0 && nbPersoEquipe1==0 && fin==0){
				fin=-1;
			}
			// One object is destroyed per second.
			if(listGameObjetASupprimer.Count > 0){

				Destroy(listGameObjetASupprimer[0]);
				listGameObjetASupprimer.RemoveAt(0);
			}
			
			
			checkIfTimeToAttack();

			nbFPS++;
			if(nbFPS > 3){
				// Frames over elapsed time: 61 frames in 1.02 s gives 59. The first measured value
				// seeds the mean, and each later one is folded in with weight 1/nbFPS.
				fps						= (int)(frameCount / dt);
				if (lowFPS>fps){
					lowFPS=fps;
				}
				if (moyFPS==0){
					moyFPS=fps;
				}
				moyFPS					=((moyFPS*(nbFPS-1))+fps)/nbFPS;
			}
			frameCount		= 0.0F;
			dt--;
			try{
				// Snapshot read by recupNbEquipe1 and recupNbEquipe2.
				nbEquipe1 					= Equipe1New.Count;
				nbEquipe2 					= Equipe2New.Count;
			} catch (System.Exception Ex){
				DebugConsole.Log(Ex.Message+Ex.StackTrace);
			}
			
			if (afficherStat){
				guiText.text ="FPS:"+fps+" Low:"+lowFPS+" Moy:"+Mathf.Round(moyFPS)+" /Equipe1:"+nbEquipe1+"Equipe2:"+nbEquipe2+" /listDest:"+listIDDestination.Count+"listFog:"+CreateFog.positionsPerso.Count+"tutorial:"+StoredData.tutorial+"arbres:"+listArbres.Count;
			}
		}

	}
	
}
