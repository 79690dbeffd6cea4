using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LoopTests : Scene
{
	public class Probe : MonoBehaviour
	{
		public List<string> calls = new List<string>();
		void Awake() { calls.Add("Awake"); }
		void Start() { calls.Add("Start"); StartCoroutine(Tick()); }
		void Update() { calls.Add("Update"); }
		IEnumerator Tick()
		{
			calls.Add("tick");
			yield return new WaitForSeconds(0.5f);
			calls.Add("tock");
		}
	}

	[Fact]
	public void MonoBehaviourGetsAwakeStartUpdateAndCoroutines()
	{
		Probe p = new GameObject("probe").AddComponent<Probe>();
		Assert.Equal(new[] { "Awake" }, p.calls);
		Host.Step(0.25f);
		Assert.Equal(new[] { "Awake", "Start", "tick", "Update" }, p.calls);
		Host.Step(0.5f);
		Assert.Equal("tock", p.calls[p.calls.Count - 1]);
		Object.Destroy(p.gameObject);
		Host.Step(0.25f);
		Assert.True(p == null);
	}
}
