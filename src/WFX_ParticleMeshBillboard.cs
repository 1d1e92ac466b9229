/*
 * Holds a ParticleSystem reference plus mesh and vertex array fields, and defines no methods.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {
	
	private Mesh mesh;
	private Vector3[] vertices;
	private Vector3[] rvertices;
	public ParticleSystem part;
}
