/*
 * Draws a beam from trans toward hit_point, which is set from outside. When hit_point is zero, the
 * beam runs straight ahead for MaxBeamLength instead. The optional impact marker is moved to the
 * beam's end, and Update redraws the beam every frame and can scroll its texture.
 */
using UnityEngine;


[RequireComponent(typeof(LineRenderer))]
public class F3DLightningEasy : MonoBehaviour
{
    public bool AnimateUV = false;
    public float UVTime;

    public UnityEngine.Transform rayImpact = null;
    public UnityEngine.Transform rayMuzzle = null;
    public float MaxBeamLength = 20.0f;
    public float beamScale = 1.0f;
    public UnityEngine.LineRenderer lineRenderer = null;
    public UnityEngine.Transform trans = null;
    RaycastHit hitPoint;
    float beamLength = 0;
    public Vector3 hit_point;
    
    public void Raycast()
    {
        lineRenderer.SetPosition(0, trans.position);
        // Texture tiling grows with beam length, so a 10 unit beam with beamScale 1 tiles once.
        float normalisedIntensity = MaxBeamLength * (beamScale / 10);
       
		if (hit_point != Vector3.zero)
        {
            beamLength = Vector3.Distance(trans.position, hit_point);

            //Trying to disable the beam if it is blocked by the body of the car
            Vector3 delta = (hit_point - trans.position);
            // Dropping x compares only the y and z direction with the car's forward. A close hit
            // outside that angle switches the line off, and this method does not switch it back
            // on.
            delta.x = 0;
            if (lineRenderer.enabled == true && beamLength < 5 && Vector3.Dot(CarController.I.mytrans.forward, delta.normalized) < CarController.maxShootAng)
            {
                lineRenderer.enabled = false;
            }
            lineRenderer.SetPosition(1, hit_point);

            normalisedIntensity = beamLength * (beamScale / 10);
            if (rayImpact)
            {
                // The marker sits half a unit short of the hit.
                rayImpact.position = hit_point - trans.forward * 0.5f;
            }
        }
        else
        {
            beamLength = MaxBeamLength;
            Vector3 pos = trans.position + (trans.forward * beamLength);
            lineRenderer.SetPosition(1, pos);
            if (rayImpact)
            {
                rayImpact.position = pos;
            }
        }

        lineRenderer.material.SetTextureScale("_MainTex", new Vector2(normalisedIntensity, 1));
    }

    void Update()
    {
        if (AnimateUV) lineRenderer.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat(Time.time * UVTime, 1), 0));
        Raycast();
    }

}
