using UnityEngine;

//The Fighter's Weapon; PlayerInput Switches It On At Respawn
public class Punch : MonoBehaviour
{
}
