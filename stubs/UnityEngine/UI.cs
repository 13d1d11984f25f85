// Stands in for the Unity engine's UI and events: graphics with colour, images, texts, rect transforms, events with listeners.
using System.Collections.Generic;

namespace UnityEngine {
	public class RectTransform : Transform { public Vector2 anchoredPosition; }
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class Image : Graphic { public Sprite sprite; }
	public class Text : Graphic { public string text = ""; }
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public class UnityEvent {
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}
}
