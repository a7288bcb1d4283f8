/*
 * Moves a snare orb. The orb stays attached until CallShoot detaches it, makes its Rigidbody
 * dynamic and applies one impulse along originTransform, then schedules removal after 10 seconds.
 * Hitting an enemy snares it with snareDamage for snareTime, and hitting an enemy or the
 * environment destroys the orb at once.
 */
using UnityEngine;

public class HunterSnare : MonoBehaviour
{
    public Vector3 originTransform;
    private Rigidbody myRigidbody;

    private float moveSpeed = 40f;
    private Vector3 moveDirection = Vector3.forward;
	public int snareDamage = 5;
    private int snareTime = 4;

    void SetInitialReferences()
    {
        myRigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        SetInitialReferences();
        transform.rotation = Quaternion.Euler(-200, -109f, -7.8f);
    }

    void OnDisable()
    {
    }

    public void CallShoot()
    {
        transform.parent = null;
        myRigidbody.isKinematic = false;
        // originTransform is used as a direction, so the impulse equals its length times 40. Hunt
        // passes a unit forward vector, which gives 40.
        myRigidbody.AddForce(originTransform * moveSpeed, ForceMode.Impulse); 
        Destroy(gameObject, 10f);
    }

	void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.tag == "Player")
		{
			// Ignores further contact with the player's collider so the orb passes through the
			// player.
			Physics.IgnoreCollision(GetComponent<Collider>(), collision.collider);
		}

		if (collision.transform.tag == "Enemy")
		{
			collision.transform.GetComponentInParent<Enemy_Master>().CallEnemySnareEvent(snareDamage, snareTime);
			Destroy(gameObject);
		}

		if (collision.transform.tag == "Environment")
		{
			Destroy(gameObject);
		}
	}
}
