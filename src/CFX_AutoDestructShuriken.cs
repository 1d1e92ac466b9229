/*
 * Removes a particle object once its system's duration has passed since it was enabled, either
 * destroying it or only deactivating it.
 */
using UnityEngine;

/// <summary>
/// Auto destruct shuriken.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	public ParticleSystem particle_system;
	public bool OnlyDeactivate;

	private float curTime;
	private float timeToDestruct;
	
	void OnEnable () {
		if(particle_system == null)
			particle_system = gameObject.GetComponent<ParticleSystem>();
		// The timer restarts on every enable, so an object that was only deactivated counts its
		// full duration again when reused.
		curTime = 0;
		timeToDestruct = particle_system.duration;
	}
	
	void Update () {
		curTime += Time.deltaTime;
		if(curTime > timeToDestruct)
		{
			if(OnlyDeactivate)
				gameObject.SetActive(false);
			else
				GameObject.Destroy(gameObject);
		}
	}
}
