/*
 * Pushes the listed ramps back along world z according to a RazlomDifficulty.
 */
using UnityEngine;

public class SpecialRandomPart : MonoBehaviour
{
    public Transform[] tramplins_for_move;
    public Collider[] zombies_respawn_area;

    /// <summary>
    /// easy leaves the ramps unchanged, normal moves each one 4 units toward -z, and big moves each
    /// 7; null entries are skipped. Each ramp is deactivated while it is moved and reactivated
    /// afterwards.
    /// </summary>
    public void MoveTramplins(RazlomDifficulty difficulty)
    {
        foreach (Transform item in tramplins_for_move)
        {
            if (item != null && difficulty != RazlomDifficulty.easy)
            {
                item.gameObject.SetActive(false);
                Vector3 pos = item.position;

                switch (difficulty)
                {
                    case RazlomDifficulty.normal:
                        pos.z -= 4f;
                        break;
                    case RazlomDifficulty.big:
                        pos.z -= 7f;
                        break;
                }

                item.position = pos;
                item.gameObject.SetActive(true);
            }
        }
    }
}
