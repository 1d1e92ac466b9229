/*
 * Holds inspector links from a zombie model to its zombie, root object, part type, spawn pivot,
 * blood offset and barrel fire.
 */
using UnityEngine;

public class ZombiePartsAccessor : MonoBehaviour {

	public Zombie zombie;
	public GameObject root_obj;
	public ZombieTypeParts parts_type;
	public Transform parts_spawn_pivot;
	public Vector3 blood_delta_pos;
	public GameObject barrel_fire;
}
