/*
 * Polls the keyboard every frame and turns keys into events on GameEvent_Master and Player_Master:
 * Tab toggles the menu, W, A, S and D raise start and end movement events on press and release,
 * Left Shift switches sprint, Return respawns the player or submits the score, and 1 to 4 pick a
 * weapon. References come from gameEventObject and this object in OnEnable, so gameEventObject
 * must be assigned before the component is enabled. The FPS component on this object is switched
 * by the menu toggle and turned back on at game start and on respawn.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
   public GameObject gameEventObject;
   private GameEvent_Master gameEventMaster;
   private Player_Master playerMaster;
   
   private DataInserter dataInserter;

   private bool walkingEventHasBeenSent;
   private bool notWalkingEventHasBeenSent;
   /// <summary>
   /// These two flags make Left Shift send at most one sprint-on event per hold and one sprint-off
   /// event per release.
   /// </summary>
   private bool sprintInputHasBeenSent;
   private bool notSprintInputHasBeenSent;
   private float dataSendTimer;
   private float dataSendThreshold = 5.0f;
   
   /// <summary>
   /// Set once score submission starts; from then on Return does nothing, since the respawn check
   /// requires it to be false, and dataSendTimer starts counting.
   /// </summary>
   private bool shouldSendData = false;

   // Start is called before the first frame update
   void Start()
   {

   }

   // Update is called once per frame
   void Update()
   {
      if (shouldSendData == true)
      {
         dataSendTimer += Time.deltaTime;
      }

      if (Input.GetKeyDown(KeyCode.Tab))
      {
         if (gameEventMaster.isPlayerAlive == true)
         {
            // isMenuOn still holds the state before the toggle, so an open menu is being closed
            // here and the FPS component and both fire permissions are restored before the toggle
            // event is raised.
            if (gameEventMaster.isMenuOn == true)
            {
               GetComponent<FPS>().enabled = true;
               playerMaster.canFire1 = true;
               playerMaster.canFire2 = true;
            }
            else
            {
               GetComponent<FPS>().enabled = false;
               playerMaster.canFire1 = false;
               playerMaster.canFire2 = false;
            }
            
            gameEventMaster.CallPlayerInputMenuToggleEvent(); 
         }
      }
      
      if(Input.GetKeyDown(KeyCode.W))
      { 
         gameEventMaster.CallPlayerInputForwardEvent();
      }
      
      if(Input.GetKeyUp(KeyCode.W))
      { 
         gameEventMaster.CallPlayerInputForwardEndEvent();
      }
      
      if(Input.GetKeyDown(KeyCode.A))
      { 
         gameEventMaster.CallPlayerInputLeftEvent();
      }
      
      if(Input.GetKeyUp(KeyCode.A))
      { 
         gameEventMaster.CallPlayerInputLeftEndEvent();
      }
      
      if(Input.GetKeyDown(KeyCode.D))
      { 
         gameEventMaster.CallPlayerInputRightEvent();
      }
      
      if(Input.GetKeyUp(KeyCode.D))
      { 
         gameEventMaster.CallPlayerInputRightEndEvent();
      }
      
      if(Input.GetKeyDown(KeyCode.S))
      { 
         gameEventMaster.CallPlayerInputBackwardEvent();
      }
      
      if(Input.GetKeyUp(KeyCode.S))
      { 
         gameEventMaster.CallPlayerInputBackwardEndEvent();
      }

      if (Input.GetKey(KeyCode.LeftShift))
      {
         // Checked on every frame the key is held, so holding Shift while standing sends sprint-on
         // once movement starts.
         if (sprintInputHasBeenSent == false && playerMaster.isMoving)
         {
            playerMaster.CallPlayerSprintToggleOnEvent();
            sprintInputHasBeenSent = true;
            notSprintInputHasBeenSent = false;
         }
      }
      
      if (Input.GetKeyUp(KeyCode.LeftShift))
      {
         // A first release sends sprint-off even if sprint never turned on; after that, another
         // off is sent only after a new sprint-on clears this flag.
         if (notSprintInputHasBeenSent == false)
         {
            playerMaster.CallPlayerSprintToggleOffEvent();
            sprintInputHasBeenSent = false;
            notSprintInputHasBeenSent = true;
         }
      }

      //Respawn Input
      if (Input.GetKeyDown(KeyCode.Return) && gameEventMaster.isPlayerAlive == false && shouldSendData == false)
      {
         // With a current spawn point the player respawns, that spawn point is passed to the
         // destroy event, and the attack component matching playerClass is re-enabled; any other
         // class enables none.
         if (gameEventMaster.playerSpawnPositionCurrent != null)
         {
            gameEventMaster.CallPlayerRespawnEvent();
            gameEventMaster.CallDestroySpawnPointEvent(gameEventMaster.playerSpawnPositionCurrent);
            GetComponent<FPS>().enabled = true;

            switch (playerMaster.playerClass)
            {
               case "Caster":
                  GetComponentInChildren<Shoot>().enabled = true;
                  break;
               case "Fighter":
                  GetComponentInChildren<Punch>().enabled = true;
                  break;
               case "Hunter":
                  GetComponentInChildren<Hunt>().enabled = true;
                  break;
            }
         }
         else
         {
            // Without a spawn point, Return instead submits the name, class code, score and time
            // through DataInserter's CreateUser coroutine.
            shouldSendData = true;
            dataInserter.name = gameEventMaster.playerName;
            // Classes map to codes 1, 2 and 3; any other class leaves className as it was.
            if (gameEventMaster.playerClass == "Fighter")
            {
               dataInserter.className = "1";
            }
            else if (gameEventMaster.playerClass == "Caster")
            {
               dataInserter.className = "2";
            }
            else if (gameEventMaster.playerClass == "Hunter")
            {
               dataInserter.className = "3";
            }

            dataInserter.score = gameEventMaster.playerScore.ToString();
            dataInserter.timeScore = gameEventMaster.playerTime.ToString();
            StartCoroutine(dataInserter.CreateUser(dataInserter.name, dataInserter.className, dataInserter.score, dataInserter.timeScore));
         }
      }
      
      if(Input.GetKeyDown(KeyCode.Alpha1))
      {
         // Keys 1 to 4 select zero-based weapon slots 0 to 3.
         playerMaster.CallPlayerChangeEquippedWeapon(0);
      }
      
      if(Input.GetKeyDown(KeyCode.Alpha2))
      {
         playerMaster.CallPlayerChangeEquippedWeapon(1);
      }
      
      if(Input.GetKeyDown(KeyCode.Alpha3))
      {
         playerMaster.CallPlayerChangeEquippedWeapon(2);
      }
      
      if(Input.GetKeyDown(KeyCode.Alpha4))
      {
         playerMaster.CallPlayerChangeEquippedWeapon(3);
      }
   }

   //Whenever this scripts object is enabled
   private void OnEnable()
   {
      SetInitialReferences();
      gameEventMaster.GameInitializedEvent += OnGameStart;
   }

   //Whenever this scripts object is disabled
   private void OnDisable()
   {
      gameEventMaster.GameInitializedEvent -= OnGameStart;
   }

   //Sets the initial references 
   private void SetInitialReferences()
   {
      gameEventMaster = gameEventObject.GetComponent<GameEvent_Master>();
      dataInserter = gameEventObject.GetComponent<DataInserter>();
      playerMaster = GetComponent<Player_Master>();
   }

   private void OnGameStart()
   {
      GetComponent<FPS>().enabled = true;
   }

   public void CallBlastFullChargeEvent()
   {
      playerMaster.CallPlayerFire2AnimationEvent();
   }
}
