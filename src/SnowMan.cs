/*
 * Plays a one-shot snowman break-up. On start it removes the collider, blasts the pieces'
 * rigidbodies away from a point and moves them to layer 0, then shrinks the listed transforms to
 * half their size over a third of a second before removing itself.
 */
using UnityEngine;

public class SnowMan : MonoBehaviour
{
    private float timer = 0f;

    public Transform[] trans;
    public GameObject smoke;
    public Collider col;
    public Rigidbody[] rigs;
    public DynamicObstacle[] dynamic_obstacles;
    public Transform expl_point;
    Vector3 expl_pos;
    /// <summary>
    /// Holds each transform's starting x scale; it needs at least as many entries as trans.
    /// </summary>
    public float[] start_scale = new float[3];
    public int force_min = 30;
    public int force_max = 250;
    private void Start()
    {
        if (col != null)
            Destroy(col);

        for (int i = 0; i < trans.Length; i++)
        {
            start_scale[i] = trans[i].localScale.x;
        }

        if(expl_point != null)
            expl_pos = expl_point.position;
        else
            expl_pos = transform.position - Vector3.forward * 0.7f + Vector3.up * 0.9f;

        foreach (Rigidbody rig in rigs)
        {
            // Integer Random.Range excludes the maximum, so the default forces run from 30 to 249.
            rig.AddExplosionForce(Random.Range(force_min, force_max), expl_pos, 100f);
            rig.gameObject.layer = 0;
        }

        if (smoke)
            smoke.SetActive(true);
    }

    void FixedUpdate()
    {
        timer += Time.deltaTime;

        for(int i = 0; i < trans.Length; i++)
        {
            float value = Mathf.Lerp(start_scale[i], start_scale[i] / 2f, timer * 3f);
            if (trans[i] != null) trans[i].localScale = new Vector3(value, value, value);
        }
        
        if (timer * 3f > 1f)
        {
            // Only this component is destroyed; the pieces keep their final half scale.
            Destroy(this);
        }
    }
}
