/*
 * Sizes a round on-screen action button from the screen height and reports each frame whether a
 * held touch lies inside it. It also swaps the button's sprite when the local player gains or
 * loses the ball. Update sets the flag that IsClicked returns, then calls ChangeButtonImage, which
 * reads the player and ball transforms from matchManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileButton : MonoBehaviour {
    
    public Image buttonImage;
    private bool currentHasBall;
    public Sprite hasBallImage;
    public Sprite hasNotBallImage;
    
    
    Vector2 centerPos;
    bool isClicked = false;
    float buttonRadius;
    public float paddingX;
    public float paddingY;
    
    public MatchManager matchManager;

	void Start () {
        
        // The button side is 15% of the screen height; for example, a height of 1080 gives
        // baseSize 162, a radius of 81, and an x offset of -243 when paddingX is 1.5.
        float baseSize = Screen.height / 100f * 15f;

        GetComponent<RectTransform>().sizeDelta = new Vector2(baseSize,baseSize);
        buttonRadius = GetComponent<RectTransform>().rect.width / 2f;
        GetComponent<RectTransform>().anchoredPosition = new Vector2(-baseSize * paddingX, baseSize * paddingY);
        // Adding Screen.width treats the anchored x as an offset from the right edge, so centerPos
        // is in the same pixel space as touch positions.
        centerPos = new Vector2(Screen.width + GetComponent<RectTransform>().anchoredPosition.x, GetComponent<RectTransform>().anchoredPosition.y);
	}
	
	// Update is called once per frame
	void Update () {
        if (StaticData.roomState == RoomState.WaitingForTeams || StaticData.statsWindowVisible) { return; }
        
       
        
        // The flag is reset every frame, so IsClicked is true only while a touch is held; touches
        // in their Began phase are not counted.
        isClicked = false;
        
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

        foreach (Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) { 
                if (Vector2.Distance(centerPos,touch.position) < buttonRadius) {
                    isClicked = true;
                }
        }
        }
        }

        ChangeButtonImage();
	}

    public bool IsClicked() {
        return isClicked;
    }

    public void ChangeButtonImage() {
        int team = -1;
        int chr = -1;
        
        for (int i = 0; i < 2; i++) {
            for (int j = 0; j < StaticData.maxPlayers; j++) {
                if (matchManager.playerScripts[i, j].uniquePID == StaticData.uniquePID) {
                    team = i; chr = j;
                    break;
                }
            }
        }

        if (team == -1) { return; }

        float distance = Vector2.Distance(matchManager.playerTransform[team, chr].position,matchManager.ballTransform.position);
        
        bool hasBall;
        if (distance < 0.1f) {
            hasBall = true;
        }
        else {
            hasBall = false;
        }
        
        // The sprite changes only on a transition, which is tracked through currentHasBall.
        if (hasBall && !currentHasBall) {
            buttonImage.sprite = hasBallImage;
        }

        if (!hasBall && currentHasBall) {
            buttonImage.sprite = hasNotBallImage;
        }

        currentHasBall = hasBall;
    }
}
