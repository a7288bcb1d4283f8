using UnityEngine;

public class PickUp_Tracker : MonoBehaviour
{
    //The Level's Collectables; PlayerPickUp Counts Them
    public GameObject[] collectables;
}
