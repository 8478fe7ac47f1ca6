using UnityEngine;

/// <summary>The scene pieces the test files share: children, the main camera, taps through TouchHandler.</summary>
static class Scene
{
	// A new object under parent (or at the top), placed at (x, y) in the world.
	public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
	{
		GameObject child = new GameObject(name);
		if (parent)
			child.transform.SetParent(parent.transform);
		child.transform.position = new Vector3(x, y, 0);
		return child;
	}

	// The main camera and the TouchHandler that reads the taps.
	public static void TouchCamera()
	{
		Scenes.Camera();
		new GameObject("TouchHandler").AddComponent<TouchHandler>();
	}

	public static void Tap(Vector3 world)
	{
		Vector2 p = Camera.main.WorldToScreenPoint(world);
		Host.Touch(TouchPhase.Began, p);
		Host.Frame();
		Host.Touch(TouchPhase.Ended, p);
		Host.Frame();
	}

	public static void Tap(GameObject obj)
	{
		Tap(obj.transform.position);
	}
}
