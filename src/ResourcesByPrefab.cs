/*
 * Loads UI prefabs from a Resources path and returns the sprite or main texture of each prefab's
 * Image component. It logs an error and returns null when nothing loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcesByPrefab : MonoBehaviour
{
	public static Sprite[] LoadAllSpritesByPrefab(string path)
	{
		GameObject[] gos = Resources.LoadAll<GameObject>(path);

		if (gos != null)
		{
			int count = gos.Length;

			// An empty folder returns null, never an empty array, so callers must check for null.
			if (count > 0)
			{
				Sprite[] res = new Sprite[count];

				for (int i = 0; i < count; i++)
				{
					// Each prefab under the path must carry an Image component; array order
					// follows what Resources.LoadAll returns.
					res[i] = gos[i].GetComponent<Image>().sprite;
				}

				return res;
			}
		}

		Debug.LogError("resource is null!!!");

		return null;
	}

	public static Sprite LoadSpriteByPrefab(string path)
	{
		GameObject go = Resources.Load<GameObject>(path);

		if (go != null)
		{
			return go.GetComponent<Image>().sprite;
		}

		Debug.LogError("resource is null!!!");


		return null;
	}

	public static Texture[] LoadAllTextureByPrefab(string path)
	{
		GameObject[] gos = Resources.LoadAll<GameObject>(path);

		if (gos != null)
		{
			int count = gos.Length;

			if (count > 0)
			{
				Texture[] res = new Texture[count];

				for (int i = 0; i < count; i++)
				{
					res[i] = gos[i].GetComponent<Image>().mainTexture;
				}

				return res;
			}
		}

		Debug.LogError("resource is null!!!");


		return null;
	}

	public static Texture LoadTextureByPrefab(string path)
	{
		GameObject go = Resources.Load<GameObject>(path);

		if (go != null)
		{
			return go.GetComponent<Image>().mainTexture;
		}

		Debug.LogError("resource is null!!!");
		return null;
	}
}
