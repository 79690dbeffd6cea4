// Stand-in for the Unity engine (not Unity itself): the UI widgets, pointer events and scene
// loading, keeping their values with nothing drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text; }
	public class Slider : Behaviour { public float value; }
	public class Image : Behaviour { public Sprite sprite; }
	public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.EventSystems
{
	/// <summary>The host makes these and hands them to the handlers, as the event system would.</summary>
	public class PointerEventData { public Vector2 position; }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Destroys the current scene's objects and builds the registered one, at the end of the frame.</summary>
		public static void LoadScene(string sceneName)
		{
			if(!Host.scenes.ContainsKey(sceneName))
				throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
			Host.Load(sceneName);
		}
	}
}
