// Stand-in for Colorful FX (camera image effects): components that hold their settings and draw nothing.
using UnityEngine;

namespace Colorful
{
	public enum InstragramFilter
	{
		None,
		F1977,
		Hudson,
		Nashville,
		Valencia
	}

	public class VintageFast : MonoBehaviour
	{
		public InstragramFilter Filter = InstragramFilter.None;
		public float Amount = 1.0f;
	}
}
