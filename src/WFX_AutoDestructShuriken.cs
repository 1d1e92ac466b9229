/*
 * Removes a particle effect once its system's duration has passed. With OnlyDeactivate set it only
 * deactivates the object, so PlayParticle can reset the timer and start it again; otherwise the
 * object is destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour {
	public Transform trans;
	public ParticleSystem particle_system;
	public bool OnlyDeactivate;
	
	float curTime;
	
	float timeToDestruct;
	
	void Start () {
		// Falls back to the ParticleSystem on this object when the field is not assigned.
		if(particle_system == null) {
			particle_system = gameObject.GetComponent<ParticleSystem>();
		}

		timeToDestruct = particle_system.duration;
	}

	public void PlayParticle () {
		curTime = 0;
		timeToDestruct = particle_system.duration;
		gameObject.SetActive (true);
		particle_system.Play(true);
	}
	
	void Update ()
	{
		curTime+=Time.deltaTime;
		if(curTime>timeToDestruct)
		{
			if (OnlyDeactivate) {
				gameObject.SetActive(false);
			} else {
				Destroy(gameObject);
			}
		}
	}
}
