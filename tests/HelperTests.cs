/*
 * Xunit tests of the game's helper scripts. Each test starts from the fresh engine that Play.Empty
 * builds, changes objects directly, and steps it with Engine.Frame before checking what the script
 * did.
 */
using UnityEngine;
using Xunit;

public class HelperTests
{
	/// <summary>
	/// The cases read angles as signed around zero. 350 counts as -10 and is left alone, 300 counts
	/// as -60 and is clamped to -20, which comes back as 340, and 30 is clamped to 20.
	/// </summary>
	[Theory]
	[InlineData(350, -20, 20, 350)]
	[InlineData(300, -20, 20, 340)]
	[InlineData(30, 0, 20, 20)]
	public void ClampAngleWrapsNearZero(float angle, float min, float max, float expected)
	{
		Assert.Equal(expected, HelperController.ClampAngle(angle, min, max), 3);
	}

	[Fact]
	public void SetLayerRecursivelyReachesEveryChild()
	{
		Play.Empty();
		GameObject root = new GameObject("root");
		GameObject child = new GameObject("child");
		GameObject grandchild = new GameObject("grandchild");
		child.transform.parent = root.transform;
		grandchild.transform.parent = child.transform;
		// The inactive middle object shows that the layer still reaches objects that are switched
		// off, and what lies below them.
		child.SetActive(false);
		HelperController.SetLayerRecursively(root, 8);
		Assert.Equal(new[] { 8, 8, 8 }, new[] { root.layer, child.layer, grandchild.layer });
	}

	[Fact]
	public void DisableAllRigidBodiesMakesChildBodiesKinematic()
	{
		Play.Empty();
		GameObject root = new GameObject("display");
		GameObject model = new GameObject("model");
		model.transform.parent = root.transform;
		Rigidbody body = model.AddComponent<Rigidbody>();
		root.AddComponent<DisableAllRigidBodies>();
		Engine.Frame();
		Assert.True(body.isKinematic);
		// A second frame checks that the body now stays put: Physics.Simulate adds gravity only to
		// bodies that are not kinematic.
		Engine.Frame();
		Assert.Equal(0, model.transform.position.y);
	}

	[Fact]
	public void OnBecameVisibleHelperReportsVisibility()
	{
		Play.Empty();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().farClipPlane = 100;
		GameObject car = new GameObject("car");
		car.AddComponent<Renderer>();
		OnBecameVisibleHelper helper = car.AddComponent<OnBecameVisibleHelper>();
		// With no rotation, the camera at the origin looks along +z with a far plane of 100. So -5
		// lies behind it, 50 lies in view and 150 lies past the far plane.
		car.transform.position = new Vector3(0, 0, -5);
		Engine.Frame();
		Assert.False(helper._WasVisible);
		car.transform.position = new Vector3(0, 0, 50);
		Engine.Frame();
		Assert.True(helper._WasVisible && helper.IsVisible());
		car.transform.position = new Vector3(0, 0, 150);
		Engine.Frame();
		// The flag keeps its last seen state after the car leaves view, while IsVisible reports
		// the current one.
		Assert.True(helper._WasVisible);
		Assert.False(helper.IsVisible());
		// Deactivating and reactivating the car clears the stored flag without any frame in
		// between.
		car.SetActive(false);
		car.SetActive(true);
		Assert.False(helper._WasVisible);
	}

	[Fact]
	public void DontDestroyKeepsTheObjectAcrossLevels()
	{
		Play.Empty();
		GameObject kept = new GameObject("kept");
		kept.AddComponent<DontDestroy>();
		GameObject other = new GameObject("other");
		Engine.Frame();
		// Index 1 is the "Next" level that Play.Empty registers, so the object not marked to be
		// kept is gone after the load.
		Application.LoadLevel(1);
		Engine.Frame();
		Assert.True(kept);
		Assert.False(other);
		Assert.Equal("Next", Engine.LevelName);
	}
}
