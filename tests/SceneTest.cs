using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty world and builds its scene from GameObjects.</summary>
public abstract class SceneTest
{
	protected SceneTest() => Host.Reset();

	protected static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " vs " + actual);

	protected static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		GameObject g = new GameObject(name);
		if (parent)
			g.transform.parent = parent.transform;
		return g.AddComponent<T>();
	}
}
