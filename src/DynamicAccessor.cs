using UnityEngine;

/// <summary>
/// What happens when this object is smashed (CarController.ActivateSelfEffect): the explosion to show
/// and where (obj_type, obj_type_delta_pos), a part to detach (trans), an object to switch on (obj),
/// bodies to blow apart with force, an object to destroy, whether the object itself goes, and, for
/// a bomb, whether the car may be revived after it.
/// </summary>
public class DynamicAccessor : MonoBehaviour
{
	public ObjectPullType obj_type = ObjectPullType.None;
	public Vector3 obj_type_delta_pos;
	public Transform trans;
	public GameObject obj;
	public Rigidbody[] rigs = new Rigidbody[0];
	public float force = 1f;
	public GameObject destroy_additional_obj;
	public bool is_destroy_self;
	public bool is_can_revive;
}
