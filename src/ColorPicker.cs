using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colour dialog: red, green and blue sliders from 0 to 255; OK hands the colour to callbackOK.
/// </summary>
public class ColorPicker : MonoBehaviour {
	public Slider redSlider;
	public Slider greenSlider;
	public Slider blueSlider;
	public Action<Color32> callbackOK;
	public Action callbackCancel;

	void Awake() {
		foreach (Slider slider in new Slider[] { redSlider, greenSlider, blueSlider }) {
			slider.wholeNumbers = true;
			slider.maxValue = 255;
		}
	}

	public void OKClick() {
		callbackOK(new Color32((byte)redSlider.value, (byte)greenSlider.value, (byte)blueSlider.value, 255));
	}

	public void CancelClick() {
		callbackCancel();
	}
}
