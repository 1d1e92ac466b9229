using UnityEngine;

/// <summary>
/// A pack in the shop window. id is the store product id ("donate_pack_N"); DisableItem marks a pack
/// that is bought (or made needless by another) so it can no longer be tapped.
/// </summary>
public class DonateItem : MonoBehaviour
{
	public string id;

	public void DisableItem()
	{
		foreach (Collider col in GetComponentsInChildren<Collider>(true))
		{
			col.enabled = false;
		}
	}
}
