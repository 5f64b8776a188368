// Stand-in for the Unity engine, not the engine: the scene manager, the uGUI parts and the event
// system handlers that the game's scripts use.
using System;

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager {
		/// <summary>Loads at the end of the frame: every object not kept goes, then the scene is built.</summary>
		public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }

		public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Color color = Color.white;
		public float fillAmount = 1f;
		public Sprite sprite;
	}

	public class RawImage : Behaviour { }

	public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems {

	public class PointerEventData {
		/// <summary>Screen pixels from the bottom left.</summary>
		public Vector2 position;
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IDragHandler {
		void OnDrag(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}
}
