/*
 * Handles collectable pickups: touching an object tagged Collectable deactivates it, reports its
 * Item through GameEvent_Master and adds 10 points. maxCollectables is read at Start from
 * PickUp_Tracker's collectables array, and curCollectables is reset to zero on each respawn.
 */
using UnityEngine;
public class PlayerPickUp : MonoBehaviour
{
    private int curCollectables;
    private int maxCollectables;
    public GameObject gameEventObject;
    private GameEvent_Master gameEventMaster;
    
    private void SetInitialReferences()
    {
        gameEventMaster = gameEventObject.GetComponent<GameEvent_Master>();
    }

    private void OnEnable()
    {
        SetInitialReferences();
        gameEventMaster.PlayerRespawnEvent += OnPlayerRespawn;
    }

    private void OnDisable()
    {
        gameEventMaster.PlayerRespawnEvent -= OnPlayerRespawn;
    }

    void Start()
    {
        // Start runs after OnEnable, so gameEventObject is already resolved; the tracker must sit
        // on that same object.
        maxCollectables = gameEventObject.GetComponent<PickUp_Tracker>().collectables.Length;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnPlayerDeath()
    {
    }

    private void OnPlayerRespawn()
    {
        curCollectables = 0;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Collectable")
        {
            collision.gameObject.SetActive(false);
            gameEventMaster.CallPlayerGainsCollectableEvent(collision.gameObject.GetComponent<Item>());
            gameEventMaster.CallPlayerAddScore(10);
        }
    }  
}
