// What every test shares: the engine is static, so tests run one at a time, each on a fresh demo scene.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
	protected SceneTest()
	{
		DemoScene.Start();
	}

	// Runs n frames holding the keys, then releases them.
	protected static void Frames(int n, params KeyCode[] keys)
	{
		Host.SetKeys(keys);
		Host.Step(n);
		Host.Release();
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
