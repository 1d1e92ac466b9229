using UnityEngine;

public class AirBalloon : MonoBehaviour
{
    Transform trans;

    public Animator anim;
    public Transform door_trans; // дверка аэроплана
    public ParticleEmitter emit; // партиклы у фонарика
    public bool is_animate;
    public bool is_move_up;
    public GameObject collider_kostyl; // коллайдер стена над этой дверью - он спрашивает разрешения уничтожиться, когда аэроплан улетит подальше

    void Start()
    {
        trans = transform;
    }

    public void Activate()
    {
        is_animate = true;
        // Non-zero particle sizes make the lamp visible.
        emit.minSize = 1.5f; // включение фонарика
        emit.maxSize = 2.5f; // включение фонарика
    }

    void Update()
    {
        if (!is_animate) return;

        if (!is_move_up)
        {
            // The balloon first descends at 3 units per second until it is at or below y 2.5, then
            // rises at 1 unit per second with no upper limit.
            if (trans.position.y > 2.5f)
            {
                trans.Translate(-Vector3.up * Time.deltaTime * 3f);
            }
            else
            {
                is_move_up = true;
            }
        }

        if (is_move_up)
        {
            trans.Translate(Vector3.up * Time.deltaTime * 1f);
        }

        // дверка
        if (door_trans.eulerAngles.z > 1 && door_trans.eulerAngles.z < 100)
        {
            door_trans.Rotate(trans.forward * Time.deltaTime * 50);

            // если перепригнул - объект-кракозяба для невозможности перепрыжки аэроплана
            if (collider_kostyl && !collider_kostyl.activeSelf) collider_kostyl.SetActive(true);
        }
    }
}
