using UnityEngine;

//The Caster's Weapon; PlayerInput Switches It On At Respawn
public class Shoot : MonoBehaviour
{
}
