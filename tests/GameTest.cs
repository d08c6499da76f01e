using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine stand-in starts empty, and the game must have logged no error.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		StandIn.Output = null;
		StandIn.Reset();
	}

	public void Dispose()
	{
		Assert.Equal(0, StandIn.Errors);
		StandIn.Reset();
	}
}
