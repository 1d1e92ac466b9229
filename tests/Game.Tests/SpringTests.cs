using ReadySprings;
using UnityEngine;
using Xunit;

public class SpringTests
{
	[Fact]
	public void SpringSettlesOnItsTargetAfterAnImpulse()
	{
		Engine.Reset();
		// The car's position stabiliser: frequency 300, damping 0.6, pulling x back to 0.
		SpringFloat spring = new SpringFloat();
		spring.SetParams(new SpringParams(300, 0.6f));
		spring.desValue = 0f;
		float x = 2f;
		spring.AddImpulse(5f);
		for (int i = 0; i < 240; i++)
		{
			Engine.Frame();
			x += spring.Update(x);
		}
		Assert.Equal(0f, x, 3);
		Assert.Equal(0f, spring.currentVel, 3);
	}
}
