// Stand-in for the Unity engine's UI: plain state holders for Text, Image, Button, InputField, Slider and Toggle
// (no drawing, no UI events).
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
		public bool isOn;
	}
}

namespace UnityEngine.EventSystems
{
	// MenuHandler.cs imports this namespace; the import needs the namespace to exist.
	public class EventSystem : Behaviour { }
}
