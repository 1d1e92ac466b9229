/*
 * Concrete springs that give Spring<T> the add, subtract and scale operations for float and
 * Vector3 values. Two Vector3 variants also change how the difference between the desired and
 * current value is measured.
 */
using UnityEngine;

namespace ReadySprings
{
	public class SpringAngVec3 : SpringVec3
	{
		public bool	radianOutput;

		protected override Vector3 GetDelta(Vector3 desValue, Vector3 curValue)
		{
			// Each axis uses the shortest signed angle, so going from 350 to 10 degrees gives 20
			// rather than -340.
			Vector3 delta = new Vector3(Mathf.DeltaAngle(curValue.x, desValue.x),
										Mathf.DeltaAngle(curValue.y, desValue.y),
										Mathf.DeltaAngle(curValue.z, desValue.z));
			// When radianOutput is set, the degree difference is converted to radians.
			if (radianOutput)
				return delta * Mathf.Deg2Rad;
			else
				return delta;
		}
	}

	public class SpringDirVec3 : SpringVec3
	{
		protected override Vector3 GetDelta(Vector3 desValue, Vector3 curValue)
		{
			// The cross product of current and desired directions; its length grows with the sine
			// of the angle between them and it is zero when they are parallel.
			return Vector3.Cross(curValue, desValue);
		}
	}

	//class with Float value
	public class SpringFloat : Spring<float>
	{
		protected override float Add(float a, float b) 
		{
			return a + b;
		}
		protected override float Sub(float a, float b) 
		{
			return a - b;
		}
		protected override float Mul(float a, float b) 
		{
			return a * b;
		}
	}

		//class with 3DVector value
	public class SpringVec3 : Spring<Vector3>
	{
		protected override Vector3 Add(Vector3 a, Vector3 b) 
		{
			return a + b;
		}
		protected override Vector3 Sub(Vector3 a, Vector3 b) 
		{
			return a - b;
		}
		protected override Vector3 Mul(Vector3 a, float b) 
		{
			return a * b;
		}
	}

}
