using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using Xunit;

public class MiscTests : Scene
{
	[Fact]
	public void ArrowKeysSpinTheWheelAndItsMotionAmountIsClamped()
	{
		GameObject go = new GameObject("wheel");
		Rigidbody body = go.AddComponent<Rigidbody>();
		ExampleWheelController wheel = go.AddComponent<ExampleWheelController>();
		wheel.acceleration = 50;
		wheel.motionVectorRenderer = new GameObject("blur").AddComponent<Renderer>();
		wheel.motionVectorRenderer.material = new Material(null);
		int id = Shader.PropertyToID("_MotionAmount");
		Input.Press(KeyCode.UpArrow);
		Frames(0.1f, 0.05f);
		Assert.Equal(-5, body.angularVelocity.x, 3);
		Assert.Equal(0.05f, wheel.motionVectorRenderer.material.GetFloat(id), 3);
		Frames(3, 0.05f);
		Assert.Equal(100, body.angularVelocity.magnitude, 3);
		Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(id), 3);
		Input.Release(KeyCode.UpArrow);
		Input.Press(KeyCode.DownArrow);
		Frames(3, 0.05f);
		Assert.Equal(-0.25f, wheel.motionVectorRenderer.material.GetFloat(id), 3);
		wheel.motionVectorRenderer = null;
		Host.Step();
	}

	[Fact]
	public void NmtestSetsTimeScaleAndSendsItsAgentToTheTarget()
	{
		GameObject go = new GameObject("walker");
		NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
		NMTEST test = go.AddComponent<NMTEST>();
		test.speed = 2;
		test.timePlayback = 2;
		test.target = new GameObject("target").transform;
		test.target.position = new Vector3(10, 0, 0);
		Host.Step(0.5f);
		Assert.Equal(2, Time.timeScale);
		Assert.Equal(2, agent.speed);
		Assert.Equal(new Vector3(1, 0, 0), go.transform.position);
		Host.Step(0.5f);
		Assert.Equal(new Vector3(3, 0, 0), go.transform.position);
		Frames(2.5f, 0.5f);
		Assert.Equal(test.target.position, go.transform.position);
	}

	[Fact]
	public void MaterialFactoryCachesOneMaterialPerShaderUntilDisposed()
	{
		Shader bloom = new Shader("Hidden/Post FX/Bloom");
		MaterialFactory factory = new MaterialFactory();
		Material m = factory.Get("Hidden/Post FX/Bloom");
		Assert.Equal("PostFX - Bloom", m.name);
		Assert.Equal(HideFlags.DontSave, m.hideFlags);
		Assert.Same(bloom, m.shader);
		Assert.Same(m, factory.Get("Hidden/Post FX/Bloom"));
		Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

		factory.Dispose();
		Host.Step();
		Assert.True(m == null);
		Material again = factory.Get("Hidden/Post FX/Bloom");
		Assert.NotSame(m, again);
		Assert.True(again != null);
	}
}
