/*
 * Keeps a physics prop dormant until it is on screen, then lets it kill zombies it hits fast
 * enough. OnEnable puts props not on layer 9 to sleep with their collider off, OnBecameVisible
 * turns the collider back on, and OnBecameInvisible removes props that leave the view while still
 * moving.
 */
using UnityEngine;

public class DynamicObstacle : MonoBehaviour
{
    private Rigidbody rig;
    public bool isWakeUpOnVisible = false;
	/// <summary>
	/// Shared by every obstacle. It holds the last zombie collider hit so that the same collider is
	/// not reported twice in a row.
	/// </summary>
	static private UnityEngine.Collider last_trigger_collider;

	void OnEnable()
    {
        Collider col = GetComponent<Collider>();
        if (col == null)
        {
            Destroy(gameObject);
            return;
        }

        rig = GetComponent<Rigidbody>();
        if (gameObject.layer == 9)
        {
            gameObject.layer = 14;
        }
        else
        {
            if (rig != null)
            {
                rig.Sleep();
            }

            col.enabled = false;
        }
    }

    void OnBecameVisible()
    {
        enabled = true;

        Collider col = GetComponent<Collider>();
        if (col != null)
        {
            col.enabled = true;
        }

        if (isWakeUpOnVisible)
        {
            rig.WakeUp();
        }
    }

    void OnBecameInvisible()
    {
        if (rig != null && !rig.IsSleeping())
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // An sqrMagnitude above 9 means a speed above 3 units per second.
        if (rig != null && rig.velocity.sqrMagnitude > 9f && other.gameObject.tag == "zombie")
        {
            // The zombie's collider is switched off so it cannot trigger again.
            other.enabled = false;

            switch (gameObject.tag)
            {
                case "barrel":
                    if(CarController.I != null)
                        CarController.I.KillBarrel(DamageType.DynamicObject, gameObject, transform);
                    break;
                case "wood_box":
                case "metal_box":
                    Destroy(gameObject);
                    break;
                case "snow_man":
                case "ice_crystal":
                    rig.AddForce(Vector3.right * -rig.mass * 4f, ForceMode.Impulse);
                    break;
            }
            if (CarController.I != null && last_trigger_collider != other)
            {
                CarController.I.KillZombie(DamageType.DynamicObject, other.gameObject);
            }
            last_trigger_collider = other;
        }
    }
}
