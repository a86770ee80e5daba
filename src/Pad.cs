/*
 * Lays out a virtual joystick from the screen size and, on mobile, moves its knob toward the held
 * touch, clamped to a ring. GetPosition and GetDistance give callers the knob's direction and its
 * pixel offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pad : MonoBehaviour {

    Vector2 centerPos;
    Vector2 smallPadPoint = Vector2.zero;

    public Image padBigImage;
    public Image padSmallImage;
    
    bool isDragging = false;
    float smallPadMaxDistance;

	void Start () {
        
        // For example, a 1920x1080 screen gives pos 288 on both axes, a 216 px base, a 108 px knob
        // and a smallPadMaxDistance of 86.4.
        float pos = Screen.width / 100f * 15f; // 15 percent of width

        GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, pos);
        centerPos = GetComponent<RectTransform>().anchoredPosition;

        float size = Screen.height / 100f * 20f; // 20 percent of height
        padBigImage.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);

        size = Screen.height / 100f * 10f; // 10 percent of height
        padSmallImage.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
        smallPadMaxDistance = padBigImage.GetComponent<RectTransform>().rect.width * 0.4f;
        
	}
	
	// Update is called once per frame
	void Update () {
        if (StaticData.roomState == RoomState.WaitingForTeams || StaticData.statsWindowVisible || StaticData.isMouseControl) { return; }
        
        
        
        isDragging = false;
        
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

        foreach (Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
                // Touches within 40% of the screen width from the centre count; when several
                // qualify, the last one processed sets the knob.
                if (Vector2.Distance(centerPos, touch.position) < Screen.width / 2.5f) {
                    isDragging = true;

                    smallPadPoint = touch.position - centerPos;
                    if (smallPadPoint.magnitude > smallPadMaxDistance) { 
                        smallPadPoint = smallPadPoint.normalized * smallPadMaxDistance;
                }
            }
        }
        }
        }


            // With no qualifying touch, including on non-mobile platforms, the knob snaps back to
            // the centre.
            if (!isDragging) {
            smallPadPoint = Vector2.zero;
        }



        padSmallImage.GetComponent<RectTransform>().anchoredPosition = smallPadPoint;


        
        
        
        
	}

    public Vector2 GetPosition() {
        if (isDragging) {
            // Only the unit direction is returned; the magnitude, up to smallPadMaxDistance, comes
            // from GetDistance.
            return smallPadPoint.normalized;
        }
        return Vector2.zero;
    }

    public float GetDistance() {
        return smallPadPoint.magnitude;
    }
}
