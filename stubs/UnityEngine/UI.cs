// Stand-in for the Unity engine's UI: plain state holders for Text, Image, Button, InputField, Slider and Toggle
// (no drawing, no UI events), and ToggleGroup, which keeps one toggle of a group on.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class InputField : Selectable
	{
		public string text = "";
		public bool isFocused { get; private set; }
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
		public void MoveTextEnd(bool shift) { }
	}

	public class Slider : Selectable
	{
		float min, max = 1, val;
		public bool wholeNumbers;
		public float minValue { get { return min; } set { min = value; this.value = val; } }
		public float maxValue { get { return max; } set { max = value; this.value = val; } }
		public float value
		{
			get { return val; }
			set { float v = value < min ? min : value > max ? max : value; val = wholeNumbers ? (float)System.Math.Round(v) : v; }
		}
	}

	public class Toggle : Selectable
	{
		bool on;
		public ToggleGroup group;
		public bool isOn
		{
			get { return on; }
			set { on = value; if (value && group != null) group.NotifyToggleOn(this); }
		}
	}

	public class ToggleGroup : Behaviour
	{
		// A toggle of the group switched on switches the group's other toggles off.
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (GameObject g in Engine.SceneObjects())
				foreach (Toggle t in g.GetComponents<Toggle>()) if (t != toggle && t.group == this) t.isOn = false;
		}
	}
}

namespace UnityEngine.EventSystems
{
	// MenuHandler.cs imports this namespace; the import needs the namespace to exist.
	public class EventSystem : Behaviour { }
}
