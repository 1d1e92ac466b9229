/*
 * Activates only the object in gos whose index equals the difficulty value and deactivates every
 * other one.
 */
using UnityEngine;

public class RazlomRoadBombs : MonoBehaviour 
{
    public GameObject[] gos;
    public void RespawnBombs(RazlomDifficulty difficulty)
    {
        for (int i = 0; i < gos.Length; i++)
        {
            gos[i].SetActive(i == (int)difficulty);
        }
    }
}
