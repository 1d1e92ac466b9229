/*
 * Nests sealed subclasses of the ReadySprings spring types, adding nothing but [Serializable], so
 * Unity can store them in inspector fields.
 */
using UnityEngine;
using System;

public sealed class SerializableSprings : MonoBehaviour {

	[Serializable]
	public sealed class SpringFloat : ReadySprings.SpringFloat {
		
	}

	[Serializable]
	public sealed class SpringVec3 : ReadySprings.SpringVec3 {
		
	}

	[Serializable]
	public sealed class SpringAngVec3 : ReadySprings.SpringAngVec3 {
		
	}

	[Serializable]
	public sealed class SpringDirVec3 : ReadySprings.SpringDirVec3 {
		
	}
}
