/*
 * Runs one match scene on the client. It spawns the players, keepers and ball with their radar
 * dots, shows the UI that fits the room state and the spectator flag, and on each physics step of
 * a running match sends the local input to the game server through ClientToGS. Most match data
 * lives in the static StaticData class, which this class reads and partly writes (match time,
 * autostart countdown, blocked-area values). Public setters such as SetScore, SetTime and
 * SetStatsPanelStuff redraw the UI from that data. Start ends by asking the game server for a
 * broadcast about all players, so the spawned objects stay parked until positions arrive. A
 * nine-line chat panel with five channels is kept here too: sent lines are echoed locally and
 * written to the game-server connection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lidgren.Network;

/// <summary>
/// Needs scene objects named Clients (carrying both client components), SoundManager,
/// SpriteGenerator, Radar and FieldGraphics. GameObject.Find returns null for a missing or inactive
/// object, so the GetComponent or transform call after it would throw a NullReferenceException.
/// </summary>
public class MatchManager : MonoBehaviour
{

    /// <summary>
    /// Game-server connection, used for every message this class sends; clientToBS is only used
    /// when quitting.
    /// </summary>
    ClientToGS clientToGS;
    ClientToBS clientToBS;

    public SoundManager soundManager;
    public SpriteGenerator spriteGenerator;

    public GameObject playerPrefab;
    public GameObject radarPlayerPrefab;
    /// <summary>
    /// Indexed [team 0 or 1, slot 0..maxPlayers-1], the same indexes as playerScripts, so one index
    /// pair always refers to the same spawned player object.
    /// </summary>
    public Transform[,] playerTransform;
    public Player[,] playerScripts;

    public GameObject keeperPrefab;
    /// <summary>
    /// Indexed by team, 0 or 1, like keeperScripts.
    /// </summary>
    public Transform[] keeperTransform;
    public Keeper[] keeperScripts;

    public GameObject ballPrefab;
    public GameObject radarBallPrefab;
    public Transform ballTransform;
    public Ball ballScript;

    public GameObject readyScreenPanel;
    public GameObject statsPanel;
    public GameObject radar;
    public GameObject changeTeamButtonReadyScreen;
    public GameObject readyButton;
    public GameObject changeTeamButtonLive2;
    public GameObject cameraFollowButton;
    public GameObject chatToggleButton;
    public GameObject scorePanel;
    public Pad pad;
    /// <summary>
    /// The three touch buttons are sent in the same three control slots that mouse mode fills with
    /// the left button, middle button or A, and right button.
    /// </summary>
    public MobileButton[] mobileButtons = new MobileButton[3];
    public Text[] scoreText = new Text[2];
    public Text[] teamText = new Text[2];
    public Text timeText;
    public Text autostartText;
    public Text admasInfoText;

    /// <summary>
    /// Set in FixedUpdate, in mouse mode only, just before GetMousePos and GetMouseDistance read
    /// it. Both return zero when the cursor is over no collider.
    /// </summary>
    RaycastHit2D hit;
    /// <summary>
    /// Shot charge kept in the range 0..150 by CalculatePowerBar. It grows by 4.64 per physics step
    /// while a shoot input is held.
    /// </summary>
    float powerBar;
    public bool isPlayersInstantiated;

    /// <summary>
    /// Counts FixedUpdate calls while the timer runs; CountTime turns every 334 of them into one
    /// step of StaticData.time.
    /// </summary>
    int timeTicker;

    public Slider powerBarSlider;

    public Texture2D cursorTexture;
    public Text infoText;
    /// <summary>
    /// Update blanks infoText on every frame once Time.time is past this value, so moving it into
    /// the future is what keeps a message visible.
    /// </summary>
    public float infoTextHideTime;

    public GameObject chatArea;
    public Text[] chatTexts = new Text[9];
    /// <summary>
    /// Chat history, with index 0 the newest line and 8 the oldest. chatTexts only display it and
    /// are rewritten from these arrays on each new message.
    /// </summary>
    string[] chatStrings = new string[9];
    Color[] chatColors = new Color[9];
    public InputField chatInputField, chatInputFieldUserTeam;
    public Image[] chatButtonImages = new Image[5];
    int selectedChat = -1; //OD COHO START UPU ZACINAM PORADIE, 0 - GOS, 1 - SPEC, 2 - TEAM, 3 - GOS TO USER, 4 - SPEC TO USER
    public Sprite[] chatIcons = new Sprite[2]; //0 - normal, 1 - new_message
    public Image chatToggleImage;
    /// <summary>
    /// Local echo colours per channel: _white for 0, _yellow for 1, _red for 3 and _blue for 4.
    /// _white is also the colour ClearChats resets lines to.
    /// </summary>
    public Color _white, _yellow, _green, _red, _blue;

    void Awake()
    {
        // Caps the frame rate at 60 and keeps the screen from sleeping for the whole match.
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Both client components are taken from the single object named Clients.
        clientToGS = GameObject.Find("Clients").GetComponent<ClientToGS>();
        clientToBS = GameObject.Find("Clients").GetComponent<ClientToBS>();

        // Mobile platforms are forced to touch controls whatever StaticData.isMouseControl held
        // before, and that flag then picks every UI and input path below.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StaticData.isMouseControl = false;
        }

        if (StaticData.isMouseControl)
        {
            // The hotspot is the texture centre, e.g. a 32x32 cursor gives (16, 16), drawn as a
            // software cursor.
            Cursor.SetCursor(cursorTexture, new Vector2(cursorTexture.width / 2, cursorTexture.height / 2), CursorMode.ForceSoftware);
        }
    }

    void Start()
    {
        // The disabled chat buttons mirror the guards in CheckIfChatKeyPressed, so clicks and
        // F-keys block the same channels.
        ClearChats();
        // Team chat is button index 2, the same index as selectedChat 2; it is blocked whenever
        // StaticData.tID is 0.
        if (StaticData.tID == 0) { chatButtonImages[2].GetComponent<Button>().interactable = false; } //disable team chat
        if (StaticData.isSpectator)
        {
            chatButtonImages[0].GetComponent<Button>().interactable = false;
            chatButtonImages[1].GetComponent<Button>().interactable = false;
        }
        chatArea.SetActive(false);

        // GenerateTextures must run before InstantiatePlayersAndBall, because the spawning reads
        // spriteGenerator.radarDotSprites for every radar dot.
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        spriteGenerator = GameObject.Find("SpriteGenerator").GetComponent<SpriteGenerator>();
        spriteGenerator.GenerateTextures();
        InstantiatePlayersAndBall();

        // The game-server client gets this reference only after the player, keeper and ball arrays
        // are filled.
        clientToGS.SetReferenceToMatchManager(this);

        for (int tID = 0; tID < 2; tID++)
        {
            teamText[tID].text = StaticData.teamnames[tID];
        }

        // The first draws of time and score come straight from StaticData; later changes need
        // SetTime or SetScore to be called again.
        SetTime();
        SetScore();
        ResetStuff();

        // Challenge rooms never show the team-change button on the ready screen.
        if (StaticData.roomType == RoomType.Challenge)
        {
            if (changeTeamButtonReadyScreen.activeInHierarchy) { changeTeamButtonReadyScreen.SetActive(false); }
        }

        // Spectators also lose the ready button, the power bar and the touch controls, whatever
        // the room state.
        if (StaticData.isSpectator)
        {
            if (changeTeamButtonReadyScreen.activeInHierarchy) { changeTeamButtonReadyScreen.SetActive(false); }
            readyButton.SetActive(false);
            powerBarSlider.gameObject.SetActive(false);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MobileControlsVisible(false);
            }
        }

        //ZAPNE PRISLUSNE UI ELEMENTY PODLA TOHO V AKOM STAVE SA MATCH A CI SME SPECTATOR ALEBO NIE

        if (StaticData.roomState == RoomState.Running)
        {
            readyScreenPanel.SetActive(false);
            statsPanel.SetActive(false);
            radar.SetActive(true);
            // The live team-change button is shown only in public rooms and only to players, not
            // spectators.
            if (StaticData.roomType == RoomType.Public && !StaticData.isSpectator) { changeTeamButtonLive2.SetActive(true); }
            else { changeTeamButtonLive2.SetActive(false); }
            if (!StaticData.isMouseControl && !StaticData.isSpectator) { cameraFollowButton.SetActive(true); }
            if (StaticData.isMouseControl && !StaticData.isSpectator) { powerBarSlider.gameObject.SetActive(true); }
            scorePanel.SetActive(true);
            if (!StaticData.isSpectator)
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) { MobileControlsVisible(true); }
            }
        }
        // Before kickoff only the ready screen is shown; the radar, score panel and in-match
        // controls are hidden.
        if (StaticData.roomState == RoomState.Preparing)
        {
            readyScreenPanel.SetActive(true);
            statsPanel.SetActive(false);
            radar.SetActive(false);
            changeTeamButtonLive2.SetActive(false);
            if (!StaticData.isMouseControl) { cameraFollowButton.SetActive(false); }
            if (StaticData.isMouseControl) { powerBarSlider.gameObject.SetActive(false); }
            scorePanel.SetActive(false);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) { MobileControlsVisible(false); }

            //VYPNE ADMAS GUI AUTOSTART AK MATCH OFFICIALLY NEZACAL
            if (!StaticData.officiallyStarted) { autostartText.gameObject.SetActive(false); }
            // admasInfoText stays visible only in rooms that are not public, and only before
            // StaticData.officiallyStarted is set.
            if (StaticData.roomType == RoomType.Public || StaticData.officiallyStarted) { admasInfoText.gameObject.SetActive(false); }
        }

        //LEN PRE KOMPATIBILITU
        if (StaticData.isMouseControl)
        {
            // This final pass runs whatever the room state: mouse mode never shows the
            // camera-follow button or the touch controls, and touch mode never shows the power-bar
            // slider.
            if (cameraFollowButton.activeInHierarchy)
            {
                cameraFollowButton.SetActive(false);
            }
            MobileControlsVisible(false);
        }
        else
        {
            if (powerBarSlider.gameObject.activeInHierarchy)
            {
                powerBarSlider.gameObject.SetActive(false);
            }
        }

        //POSLANIE PRE INFO O POZICIACH VSETKYCH HRACOV
        clientToGS.RequestBroadcastAboutPlayers();
    }

    /// <summary>
    /// Overwrites data with fixed values. An id of 0 fills team names, short names, shirt styles
    /// and three channel values per slot in shirtColors[team, slot, channel], leaving slot 1 of
    /// team 1 as it was. An id of 1 labels twelve players and hides named UI objects. Any other id
    /// does nothing.
    /// </summary>
    public void FakeStuff2(int id)
    {
        if (id == 0)
        {
            StaticData.teamnames[0] = "Home Rovers";
            StaticData.shortname[0] = "ARG";
            StaticData.shirtStyle[0] = 1;
            StaticData.shirtColors[0, 0, 0] = 255;
            StaticData.shirtColors[0, 0, 1] = 0;
            StaticData.shirtColors[0, 0, 2] = 0;
            StaticData.shirtColors[0, 1, 0] = 0;
            StaticData.shirtColors[0, 1, 1] = 0;
            StaticData.shirtColors[0, 1, 2] = 129;
            StaticData.shirtColors[0, 2, 0] = 0;
            StaticData.shirtColors[0, 2, 1] = 0;
            StaticData.shirtColors[0, 2, 2] = 0;
            StaticData.shirtColors[0, 3, 0] = 255;
            StaticData.shirtColors[0, 3, 1] = 0;
            StaticData.shirtColors[0, 3, 2] = 0;

            StaticData.teamnames[1] = "Away Wanderers";
            StaticData.shortname[1] = "BRA";
            StaticData.shirtStyle[1] = 0;
            StaticData.shirtColors[1, 0, 0] = 255;
            StaticData.shirtColors[1, 0, 1] = 255;
            StaticData.shirtColors[1, 0, 2] = 255;
            StaticData.shirtColors[1, 2, 0] = 0;
            StaticData.shirtColors[1, 2, 1] = 0;
            StaticData.shirtColors[1, 2, 2] = 0;
            StaticData.shirtColors[1, 3, 0] = 255;
            StaticData.shirtColors[1, 3, 1] = 255;
            StaticData.shirtColors[1, 3, 2] = 255;
        }
        // Needs the players to be spawned and maxPlayers of at least 6, or the indexes throw. The
        // four named buttons must be active, because GameObject.Find does not return inactive
        // objects.
        if (id == 1)
        {
            playerScripts[0, 0].nameText.text = "player01";
            playerScripts[0, 1].nameText.text = "player02";
            playerScripts[0, 2].nameText.text = "player03";
            playerScripts[0, 3].nameText.text = "player04";
            playerScripts[0, 4].nameText.text = "player05";
            playerScripts[0, 5].nameText.text = "player06";
            playerScripts[1, 0].nameText.text = "player07";
            playerScripts[1, 1].nameText.text = "player08";
            playerScripts[1, 2].nameText.text = "player09";
            playerScripts[1, 3].nameText.text = "player10";
            playerScripts[1, 4].nameText.text = "player11";
            playerScripts[1, 5].nameText.text = "player12";

            GameObject.Find("ChatToggleButton").SetActive(false);
            GameObject.Find("SoundToggleButton").SetActive(false);
            GameObject.Find("ChangeTeamLiveButton").SetActive(false);
            GameObject.Find("QuitButton").SetActive(false);
            // The slider is moved out to (999, 999, 999) rather than deactivated, so its object
            // stays active.
            GameObject.Find("PowerBarSlider").transform.position = new Vector3(999f, 999f, 999f);
        }
    }

    void Update()
    {
        // Chat keys are read before Enter, so an F-key and Enter pressed in the same frame send to
        // the newly chosen channel.
        CheckIfChatKeyPressed();
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            SendChatMessage();
        }

        // Only the frame Escape goes down quits, so holding it does not quit again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            QuitButtonClick();
        }

        //KONTROLA TYPEX TEXT
        if (Time.time > infoTextHideTime)
        {
            // The deadline is checked on every frame, so a message set after the deadline has
            // passed is blanked on the next frame.
            infoText.text = string.Empty;
        }
    }

    void FixedUpdate()
    {
        // The autostart countdown only runs while the room is preparing and the match is marked as
        // officially started.
        if (StaticData.roomState == RoomState.Preparing)
        {
            if (StaticData.officiallyStarted)
            {
                if (Time.time > StaticData.nextAutostartTimeout)
                {
                    // Each tick schedules the next one a second of Time.time later. With
                    // autostartTimeout at 3 the label reads 2, then 1, then goes blank at 0 and
                    // below.
                    StaticData.nextAutostartTimeout = Time.time + 1f;
                    StaticData.autostartTimeout--;
                    if (StaticData.autostartTimeout > 0)
                    {
                        autostartText.text = "Autostart in " + StaticData.autostartTimeout + " seconds";
                    }
                    else
                    {
                        autostartText.text = string.Empty;
                    }
                }
            }
        }

        if (StaticData.roomState == RoomState.Running)
        {
            // The charge and the collision pushes are updated before the controls are sent, so
            // every send carries this step's values.
            CalculatePowerBar();
            PlayerCollision();

            //HOWEVER get client input and send it to gameserver to compute
            if (StaticData.isMouseControl)
            {
                // A zero-length ray at the cursor's world point returns the collider under the
                // cursor, if there is one.
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                // The mouse distance is scaled by 100 before sending, while the pad distance below
                // is sent as it is.
                clientToGS.SendControls(StaticData.isMouseControl, GetMousePos(), GetMouseDistance() * 100f, Input.GetMouseButton(0), IsMMBorAClicked(), Input.GetMouseButton(1));
            }
            else
            {
                clientToGS.SendControls(StaticData.isMouseControl, pad.GetPosition(), pad.GetDistance(), mobileButtons[0].IsClicked(), mobileButtons[1].IsClicked(), mobileButtons[2].IsClicked());
            }

            //THIS IS WILL BE USED TO MEASURE TIME TO UNDERSTAND WHEN WE CAN INCREASE OR DECREASE MATCH TIME
            CountTime();
        }
    }

    void LateUpdate()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // On mobile, going to the background leaves the match and returns to the menu, and the
        // game-server connection is dropped. The resume call (false), also made once at start, keeps it.
        if (pauseStatus && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
        {
            QuitButtonClick();
        }
    }

    /// <summary>
    /// Keeps players of both teams at least 0.19 apart. A pair closer than that is resolved by
    /// moving one player to exactly 0.19 from the other, along the line between them. The heavier
    /// body stays put; on equal bodies the higher speed stays put. Players who are sliding or
    /// fallen are skipped on both sides of the pair. Same-team pairs are handled first, then pairs
    /// across the two teams.
    /// </summary>
    void PlayerCollision()
    {
        float distance = 0.19f;
        for (int team = 0; team < 2; team++)
        {
            for (int i = 0; i < StaticData.maxPlayers; i++)
            {
                // A sliding or fallen player is neither pushed nor pushes anyone.
                if (playerScripts[team, i].slideTackle) { continue; }
                if (playerScripts[team, i].fallen) { continue; }
                for (int j = 0; j < StaticData.maxPlayers; j++)
                {
                    if (playerScripts[team, j].slideTackle) { continue; }
                    if (playerScripts[team, j].fallen) { continue; }
                    // Each same-team pair is visited twice, as (i, j) and (j, i), and the second
                    // visit sees the position already moved by the first.
                    if (i == j) { continue; }
                    float pairDistance = Vector2.Distance(playerTransform[team, i].position, playerTransform[team, j].position);
                    if (pairDistance < distance)
                    {
                        // Example: i at (0, 0) with the larger body and j at (0.1, 0) give an
                        // angle of 0, so j moves to (0.19, 0) with z 0.
                        if (playerScripts[team, i].body > playerScripts[team, j].body)
                        {
                            float angle = GetAngle(playerTransform[team, i].position, playerTransform[team, j].position);
                            float offset = Mathf.Cos((Mathf.PI / 180) * angle) * distance;
                            float dst_x = playerTransform[team, i].position.x + offset;
                            offset = Mathf.Sin((Mathf.PI / 180) * angle) * distance;
                            float dst_y = playerTransform[team, i].position.y + offset;
                            // The new z is taken from the new y as y / 100, so depth stays tied to
                            // height on the pitch after a push.
                            playerTransform[team, j].position = new Vector3(dst_x, dst_y, dst_y / 100);
                        }
                        if (playerScripts[team, i].body < playerScripts[team, j].body)
                        {
                            float angle = GetAngle(playerTransform[team, j].position, playerTransform[team, i].position);
                            float offset = Mathf.Cos((Mathf.PI / 180) * angle) * distance;
                            float dst_x = playerTransform[team, j].position.x + offset;
                            offset = Mathf.Sin((Mathf.PI / 180) * angle) * distance;
                            float dst_y = playerTransform[team, j].position.y + offset;
                            playerTransform[team, i].position = new Vector3(dst_x, dst_y, dst_y / 100);
                        }
                        // With equal body and equal speed the else branch runs, so i is the one
                        // that moves.
                        if (playerScripts[team, i].body == playerScripts[team, j].body)
                        {
                            if (playerScripts[team, i].speed > playerScripts[team, j].speed)
                            {
                                float angle = GetAngle(playerTransform[team, i].position, playerTransform[team, j].position);
                                float offset = Mathf.Cos((Mathf.PI / 180) * angle) * distance;
                                float dst_x = playerTransform[team, i].position.x + offset;
                                offset = Mathf.Sin((Mathf.PI / 180) * angle) * distance;
                                float dst_y = playerTransform[team, i].position.y + offset;
                                playerTransform[team, j].position = new Vector3(dst_x, dst_y, dst_y / 100);
                            }
                            else
                            {
                                float angle = GetAngle(playerTransform[team, j].position, playerTransform[team, i].position);
                                float offset = Mathf.Cos((Mathf.PI / 180) * angle) * distance;
                                float dst_x = playerTransform[team, j].position.x + offset;
                                offset = Mathf.Sin((Mathf.PI / 180) * angle) * distance;
                                float dst_y = playerTransform[team, j].position.y + offset;
                                playerTransform[team, i].position = new Vector3(dst_x, dst_y, dst_y / 100);
                            }
                        }
                    }
                }
            }
        }
        // Cross-team pass: each pair is met twice, once from each team's side. No self check is
        // needed because the two players are always on different teams.
        for (int i = 0; i < 2; i++)
        {
            int secondTeam;
            if (i == 0) { secondTeam = 1; } else { secondTeam = 0; }
            for (int j = 0; j < StaticData.maxPlayers; j++)
            {
                if (playerScripts[i, j].slideTackle) { continue; }
                if (playerScripts[i, j].fallen) { continue; }
                for (int k = 0; k < StaticData.maxPlayers; k++)
                {
                    if (playerScripts[secondTeam, k].slideTackle) { continue; }
                    if (playerScripts[secondTeam, k].fallen) { continue; }
                    float pairDistance = Vector2.Distance(playerTransform[i, j].position, playerTransform[secondTeam, k].position);
                    if (pairDistance < distance)
                    {
                        if (playerScripts[i, j].body > playerScripts[secondTeam, k].body)
                        {
                            float angle = GetAngle(playerTransform[i, j].position, playerTransform[secondTeam, k].position);
                            float offset = Mathf.Cos((Mathf.PI / 180) * angle) * distance;
                            float dst_x = playerTransform[i, j].position.x + offset;
                            offset = Mathf.Sin((Mathf.PI / 180) * angle) * distance;
                            float dst_y = playerTransform[i, j].position.y + offset;
                            playerTransform[secondTeam, k].position = new Vector3(dst_x, dst_y, dst_y / 100);
                        }
                        if (playerScripts[i, j].body < playerScripts[secondTeam, k].body)
                        {
                            float angle = GetAngle(playerTransform[secondTeam, k].position, playerTransform[i, j].position);
                            float offset = Mathf.Cos((Mathf.PI / 180) * angle) * distance;
                            float dst_x = playerTransform[secondTeam, k].position.x + offset;
                            offset = Mathf.Sin((Mathf.PI / 180) * angle) * distance;
                            float dst_y = playerTransform[secondTeam, k].position.y + offset;
                            playerTransform[i, j].position = new Vector3(dst_x, dst_y, dst_y / 100);
                        }
                        if (playerScripts[i, j].body == playerScripts[secondTeam, k].body)
                        {
                            if (playerScripts[i, j].speed > playerScripts[secondTeam, k].speed)
                            {
                                float angle = GetAngle(playerTransform[i, j].position, playerTransform[secondTeam, k].position);
                                float offset = Mathf.Cos((Mathf.PI / 180) * angle) * distance;
                                float dst_x = playerTransform[i, j].position.x + offset;
                                offset = Mathf.Sin((Mathf.PI / 180) * angle) * distance;
                                float dst_y = playerTransform[i, j].position.y + offset;
                                playerTransform[secondTeam, k].position = new Vector3(dst_x, dst_y, dst_y / 100);
                            }
                            else
                            {
                                float angle = GetAngle(playerTransform[secondTeam, k].position, playerTransform[i, j].position);
                                float offset = Mathf.Cos((Mathf.PI / 180) * angle) * distance;
                                float dst_x = playerTransform[secondTeam, k].position.x + offset;
                                offset = Mathf.Sin((Mathf.PI / 180) * angle) * distance;
                                float dst_y = playerTransform[secondTeam, k].position.y + offset;
                                playerTransform[i, j].position = new Vector3(dst_x, dst_y, dst_y / 100);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the direction from `from` to `to` in degrees, in the range 0 to under 360. E.g. (0,
    /// 0) to (0, 1) gives 90, and (0, 0) to (0, -1) gives -90, which is raised to 270.
    /// </summary>
    float GetAngle(Vector2 from, Vector2 to)
    {
        Vector2 diference = to - from;
        float angle = Mathf.Atan2(diference.y, diference.x) * Mathf.Rad2Deg;
        if (angle < 0.0f) angle += 360.0f;
        return angle;
    }

    /// <summary>
    /// The middle mouse button and the A key feed the same control slot.
    /// </summary>
    bool IsMMBorAClicked()
    {
        if (Input.GetMouseButton(2) || Input.GetKey(KeyCode.A))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Finds the local player by uniquePID; the isFounded flag stops at the first match. Returns
    /// the unit direction from that player to the cursor hit point. Example: player at (1, 1) and
    /// hit at (4, 5) give (3, 4), normalized to (0.6, 0.8). Returns zero when there is no hit or no
    /// player is found.
    /// </summary>
    Vector2 GetMousePos()
    {
        if (hit.collider != null)
        {
            int pID = -1;
            int tID = -1;
            bool isFounded = false;
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < StaticData.maxPlayers; j++)
                {
                    if (playerScripts[i, j].uniquePID == StaticData.uniquePID)
                    {
                        tID = i;
                        pID = j;
                        isFounded = true;
                        break;
                    }
                }
                if (isFounded) { break; }
            }
            if (tID == -1 || pID == -1) { return Vector2.zero; }
            return (hit.point - new Vector2(playerTransform[tID, pID].position.x, playerTransform[tID, pID].position.y)).normalized;
        }
        else
        {
            return Vector2.zero;
        }
    }

    /// <summary>
    /// Uses the same player search as GetMousePos and returns the plain distance to the hit point.
    /// The earlier example gives 5, which FixedUpdate sends as 500. Returns 0 when there is no hit
    /// or no player is found.
    /// </summary>
    public float GetMouseDistance()
    {
        float value = 0f;
        if (hit.collider != null)
        {
            int pID = -1;
            int tID = -1;
            bool isFounded = false;
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < StaticData.maxPlayers; j++)
                {
                    if (playerScripts[i, j].uniquePID == StaticData.uniquePID)
                    {
                        tID = i;
                        pID = j;
                        isFounded = true;
                        break;
                    }
                }
                if (isFounded) { break; }
            }
            if (tID == -1 || pID == -1) { return 0f; }
            value = Vector2.Distance(playerTransform[tID, pID].position, hit.point);
        }
        return value;
    }

    /// <summary>
    /// Works in two passes on each step: the first resets the charge when the input is released,
    /// the second adds charge while it is held. Mouse mode shows the charge on powerBarSlider;
    /// touch mode shows it on the local player's shoot arrow.
    /// </summary>
    void CalculatePowerBar()
    {
        int pID = -1;
        int tID = -1;
        // This loop has no flag to leave the outer loop. If the same uniquePID appeared in both
        // teams, the team 1 match would win. If the ID is never found, tID and pID stay -1 and the
        // touch shoot arrow is left alone.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < StaticData.maxPlayers; j++)
            {
                if (playerScripts[i, j].uniquePID == StaticData.uniquePID)
                {
                    tID = i;
                    pID = j;
                    break;
                }
            }
        }

        if (StaticData.isMouseControl)
        {
            // In mouse mode, releasing the left button zeroes both the charge and the slider on
            // every step it stays up.
            if (!Input.GetMouseButton(0))
            {
                powerBar = 0f;
                powerBarSlider.value = 0f;
            }
        }
        else
        {
            // The powerBar > 0 guard makes this run once per release, so the arrow is turned off
            // on the first step without a touch button rather than on every step.
            if (!mobileButtons[0].IsClicked() && !mobileButtons[1].IsClicked() && !mobileButtons[2].IsClicked() && powerBar > 0f && pID != -1)
            {
                powerBar = 0f;
                playerScripts[tID, pID].SetShootArrowEnabled(false, powerBar, pad.GetPosition(), pad.GetDistance());
            }
        }

        if (StaticData.isMouseControl)
        {
            if (Input.GetMouseButton(0))
            {
                // At 4.64 per step, 32 steps reach 148.48 and the 33rd reaches 153.12, which is
                // clamped to 150.
                powerBar += 4.64f;
                if (powerBar > 150f) { powerBar = 150f; }
                // 0.006666667 is about 1/150, so a charge of 0..150 maps to slider values 0..1.
                powerBarSlider.value = 0.006666667f * powerBar;
            }
        }
        else
        {
            // In touch mode, spectators and a player who is not found build no charge. In mouse
            // mode the charge still grows, even though spectators have the slider hidden.
            if (!StaticData.isSpectator && pID != -1)
            {
                if (mobileButtons[0].IsClicked() || mobileButtons[1].IsClicked() || mobileButtons[2].IsClicked())
                {
                    powerBar += 4.64f; //CALCULAT POWER BAR NEXT FRAME
                    if (powerBar > 150f) { powerBar = 150f; }
                    // On each held step the arrow gets the current charge together with the pad's
                    // direction and distance.
                    playerScripts[tID, pID].SetShootArrowEnabled(true, powerBar, pad.GetPosition(), pad.GetDistance());
                }
            }
        }
    }

    /// <summary>
    /// Builds two teams of maxPlayers players, two keepers and one ball under FieldGraphics, each
    /// with a dot under Radar. Every object and dot is parked at (999, 999, 999) until it is moved.
    /// isPlayersInstantiated is set only after all of them exist.
    /// </summary>
    void InstantiatePlayersAndBall()
    {
        GameObject radar = GameObject.Find("Radar");
        GameObject fieldGraphics = GameObject.Find("FieldGraphics");

        //PLAYERS
        playerTransform = new Transform[2, StaticData.maxPlayers];
        playerScripts = new Player[2, StaticData.maxPlayers];
        GameObject newPlayer;
        GameObject newRadarPlayer;
        float size;
        for (int tID = 0; tID < 2; tID++)
        {
            for (int pID = 0; pID < StaticData.maxPlayers; pID++)
            {
                newPlayer = Instantiate(playerPrefab);
                newPlayer.transform.parent = fieldGraphics.transform;
                newPlayer.name = "Player tID" + tID + " pID" + pID;
                playerScripts[tID, pID] = newPlayer.GetComponent<Player>();
                playerTransform[tID, pID] = newPlayer.transform;
                playerTransform[tID, pID].position = new Vector3(999f, 999f, 999f);
                playerScripts[tID, pID].tID = tID;
                playerScripts[tID, pID].skin = 0;
                playerScripts[tID, pID].hair = 0;

                //RADAR
                newRadarPlayer = Instantiate(radarPlayerPrefab);
                newRadarPlayer.transform.SetParent(radar.transform);
                newRadarPlayer.name = "Radar Player tID" + tID + " pID" + pID;
                // Radar dots are sized from the screen height: 1080 pixels gives a 14.04 square
                // for players and keepers, and the 0.65 factor below gives 7.02 for the ball.
                size = Screen.height / 100f * 1.3f;
                newRadarPlayer.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
                playerScripts[tID, pID].radarDot = newRadarPlayer.transform;
                playerScripts[tID, pID].radarDot.position = new Vector3(999f, 999f, 999f);
                playerScripts[tID, pID].radarDot.GetComponent<Image>().sprite = spriteGenerator.radarDotSprites[tID, 1];
                // Only player dots set radarDotInitialised; keeper and ball dots leave it alone.
                playerScripts[tID, pID].radarDotInitialised = true;
            }
        }

        //KEEPERS
        keeperTransform = new Transform[2];
        keeperScripts = new Keeper[2];
        for (int tID = 0; tID < 2; tID++)
        {
            GameObject newKeeper = Instantiate(keeperPrefab);
            newKeeper.transform.parent = fieldGraphics.transform;
            newKeeper.name = "Keeper tID" + tID;
            keeperScripts[tID] = newKeeper.GetComponent<Keeper>();
            keeperTransform[tID] = newKeeper.transform;
            keeperTransform[tID].position = new Vector3(999f, 999f, 999f);

            //RADAR
            newRadarPlayer = Instantiate(radarPlayerPrefab);
            newRadarPlayer.transform.SetParent(radar.transform);
            newRadarPlayer.name = "Radar Keeper tID" + tID;
            size = Screen.height / 100f * 1.3f;
            newRadarPlayer.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
            keeperScripts[tID].tID = tID;
            keeperScripts[tID].radarDot = newRadarPlayer.transform;
            keeperScripts[tID].radarDot.position = new Vector3(999f, 999f, 999f);
            keeperScripts[tID].radarDot.GetComponent<Image>().sprite = spriteGenerator.radarDotSprites[tID, 1];
        }

        // A homeSide of 1 keeps each keeper's own team sprite, which the loop already set; any
        // other value swaps the two keeper sprites.
        if (StaticData.homeSide == 1)
        {
            keeperScripts[0].radarDot.GetComponent<Image>().sprite = spriteGenerator.radarDotSprites[0, 1];
            keeperScripts[1].radarDot.GetComponent<Image>().sprite = spriteGenerator.radarDotSprites[1, 1];
        }
        else
        {
            keeperScripts[0].radarDot.GetComponent<Image>().sprite = spriteGenerator.radarDotSprites[1, 1];
            keeperScripts[1].radarDot.GetComponent<Image>().sprite = spriteGenerator.radarDotSprites[0, 1];
        }

        //BALL
        GameObject newBall = Instantiate(ballPrefab);
        newBall.transform.parent = fieldGraphics.transform;
        ballScript = newBall.GetComponent<Ball>();
        ballTransform = newBall.transform;
        ballTransform.position = new Vector3(999f, 999f, 999f);

        //RADAR
        GameObject newRadarBall = Instantiate(radarBallPrefab);
        newRadarBall.transform.SetParent(radar.transform);
        size = Screen.height / 100f * 0.65f;
        newRadarBall.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
        ballScript.radarDot = newRadarBall.transform;
        ballScript.radarDot.position = new Vector3(999f, 999f, 999f);

        isPlayersInstantiated = true;
    }

    /// <summary>
    /// Called once from Start, so every match begins with these two StaticData values.
    /// </summary>
    void ResetStuff()
    {
        StaticData.tIDAllowedToBlockedArea = -1;
        StaticData.blockedArea = 0;
    }

    /// <summary>
    /// Redraws both score labels from StaticData.score; the labels do not change until this is
    /// called again.
    /// </summary>
    public void SetScore()
    {
        for (int tID = 0; tID < 2; tID++)
        {
            scoreText[tID].text = "" + StaticData.score[tID];
        }
    }

    /// <summary>
    /// Caps the label per period: period 1 at time 47 shows "45+", period 2 at time 93 shows "90+",
    /// and other cases show the number itself.
    /// </summary>
    public void SetTime()
    {
        if (StaticData.period == 1 && StaticData.time > 45)
        {
            timeText.text = "45+";
        }
        else if (StaticData.period == 2 && StaticData.time > 90)
        {
            timeText.text = "90+";
        }
        else { timeText.text = "" + StaticData.time; }
    }

    /// <summary>
    /// Fills the stats panel from StaticData, with StatsH showing team 0 and StatsA team 1. Every
    /// lookup goes through child names, so renaming a child in the scene makes FindChild return
    /// null and the call throw.
    /// </summary>
    public void SetStatsPanelStuff()
    {
        for (int tID = 0; tID < 2; tID++)
        {
            statsPanel.transform.FindChild("StatsTeam" + tID).FindChild("Teamname").GetComponent<Text>().text = StaticData.teamnames[tID];
            statsPanel.transform.FindChild("StatsTeam" + tID).FindChild("Score").GetComponent<Text>().text = "" + StaticData.score[tID];
        }

        float possH = 50f;
        float possA = 50f;
        // With no possession yet on either side, the display falls back to 50/50. This also avoids
        // dividing by a zero total. Example: counts 30 and 90 give 100/120*30 = 25% home and 75%
        // away.
        if (StaticData.possession[0] + StaticData.possession[1] > 0)
        {
            int overall = StaticData.possession[0] + StaticData.possession[1];
            possH = 100f / overall * StaticData.possession[0];
            possA = 100f - possH;
        }
        //calc bar stats
        statsPanel.transform.FindChild("Stats1").FindChild("StatsH").GetComponent<Text>().text = "" + Mathf.RoundToInt(possH) + "%";
        statsPanel.transform.FindChild("Stats1").FindChild("StatsA").GetComponent<Text>().text = "" + Mathf.RoundToInt(possA) + "%";

        //calc classic stats
        statsPanel.transform.FindChild("Stats2").FindChild("StatsH").GetComponent<Text>().text = "" + StaticData.shotsTotal[0];
        statsPanel.transform.FindChild("Stats2").FindChild("StatsA").GetComponent<Text>().text = "" + StaticData.shotsTotal[1];
        statsPanel.transform.FindChild("Stats3").FindChild("StatsH").GetComponent<Text>().text = "" + StaticData.shotsOnGoal[0];
        statsPanel.transform.FindChild("Stats3").FindChild("StatsA").GetComponent<Text>().text = "" + StaticData.shotsOnGoal[1];
        statsPanel.transform.FindChild("Stats4").FindChild("StatsH").GetComponent<Text>().text = "" + StaticData.goalKicks[0];
        statsPanel.transform.FindChild("Stats4").FindChild("StatsA").GetComponent<Text>().text = "" + StaticData.goalKicks[1];
        statsPanel.transform.FindChild("Stats5").FindChild("StatsH").GetComponent<Text>().text = "" + StaticData.corners[0];
        statsPanel.transform.FindChild("Stats5").FindChild("StatsA").GetComponent<Text>().text = "" + StaticData.corners[1];
        statsPanel.transform.FindChild("Stats6").FindChild("StatsH").GetComponent<Text>().text = "" + StaticData.offsides[0];
        statsPanel.transform.FindChild("Stats6").FindChild("StatsA").GetComponent<Text>().text = "" + StaticData.offsides[1];
        statsPanel.transform.FindChild("Stats7").FindChild("StatsH").GetComponent<Text>().text = "" + StaticData.throwIns[0];
        statsPanel.transform.FindChild("Stats7").FindChild("StatsA").GetComponent<Text>().text = "" + StaticData.throwIns[1];
    }

    /// <summary>
    /// With the timer on, it adds 1 to StaticData.time after 334 running FixedUpdate calls and
    /// redraws the label. The ticker keeps its count while the timer is off.
    /// </summary>
    void CountTime()
    {
        if (!StaticData.timerEnabled) { return; }
        timeTicker++;
        if (timeTicker > 333)
        {
            timeTicker = 0;
            StaticData.time++;
            SetTime();
        }
    }

    /**************************************************/
    //ALL FUNCTIONS WHICH COMES FROM INTERFACE WITH CLICK OR TOGGLING

    public void ReadyButtonClick()
    {
        // A one-byte message. Like every send in this class it goes reliable and ordered on
        // channel 0, so the server receives these messages in the order they were sent.
        NetOutgoingMessage om = clientToGS.client.CreateMessage();
        om.Write((byte)12);
        clientToGS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void TestClick()
    {
        // Message layout: the type byte, the point's x and y each scaled by 3000 into Int16, then
        // the slider angle as Int32. E.g. x = 1.25 gives 3750. Convert.ToInt16 throws an
        // OverflowException once the absolute scaled value passes 32767, which is about 10.92
        // before scaling. Math.Round rounds halves to even by default.
        NetOutgoingMessage outmsg = clientToGS.client.CreateMessage();
        outmsg.Write((byte)59);
        Vector3 pointPosition = GameObject.Find("PointGameObject").transform.position;
        int angle = Convert.ToInt32(Math.Round(GameObject.Find("angleSlider").GetComponent<Slider>().value));
        outmsg.Write(Convert.ToInt16(Math.Round(pointPosition.x * 3000)));
        outmsg.Write(Convert.ToInt16(Math.Round(pointPosition.y * 3000)));
        outmsg.Write(angle);
        clientToGS.client.SendMessage(outmsg, NetDeliveryMethod.ReliableOrdered, 0);
    }

    public void QuitButtonClick()
    {
        // Drops the game-server link and reconnects the other client before the Menu scene
        // replaces this one.
        clientToGS.client.Disconnect("");
        clientToBS.Connect();
        Application.LoadLevel("Menu");
    }

    public void ChangeTeamButtonClick()
    {
        // A one-byte request with no payload; the team change itself happens elsewhere.
        NetOutgoingMessage om = clientToGS.client.CreateMessage();
        om.Write((byte)13);
        clientToGS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
    }

    /// <summary>
    /// F3 to F7 choose channels 0 to 4. If several are pressed in the same frame, the last check
    /// wins, so the higher key takes effect. Blocked channels are ignored: team chat when tID is 0,
    /// and channels 0 and 1 for spectators.
    /// </summary>
    void CheckIfChatKeyPressed()
    {
        int _chat = -1;
        if (Input.GetKeyDown(KeyCode.F3)) { _chat = 0; }
        if (Input.GetKeyDown(KeyCode.F4)) { _chat = 1; }
        if (Input.GetKeyDown(KeyCode.F5)) { _chat = 2; }
        if (Input.GetKeyDown(KeyCode.F6)) { _chat = 3; }
        if (Input.GetKeyDown(KeyCode.F7)) { _chat = 4; }
        if (_chat == -1) { return; }
        if (_chat == 2 && StaticData.tID == 0) { return; }
        if (StaticData.isSpectator)
        {
            if (_chat == 0 || _chat == 1)
            {
                return;
            }
        }

        if (chatArea.activeInHierarchy)
        {
            // Pressing the open channel's key again closes the panel; pressing another channel's
            // key switches channels and refocuses the input.
            if (_chat == selectedChat)
            {
                chatInputField.DeactivateInputField();
                chatInputFieldUserTeam.DeactivateInputField();
                chatArea.SetActive(false);
            }
            else
            {
                selectedChat = _chat;
                SetChatButtonColors();
                chatInputField.ActivateInputField();
            }
        }
        else
        {
            selectedChat = _chat;
            chatArea.SetActive(true);
            SetChatButtonColors();
            chatInputField.ActivateInputField();
        }
    }

    /// <summary>
    /// Has no channel guard of its own and relies on Start having made blocked buttons
    /// non-interactable.
    /// </summary>
    public void ChatButtonClick(int _clickedChat)
    {
        selectedChat = _clickedChat;
        SetChatButtonColors();
        chatInputField.ActivateInputField();
    }

    void SetChatButtonColors()
    {
        // Button index equals channel index: the selected channel is drawn at full alpha and the
        // rest at half alpha.
        for (int i = 0; i < 5; i++)
        {
            if (i == selectedChat)
            {
                chatButtonImages[i].color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                chatButtonImages[i].color = new Color(1f, 1f, 1f, 0.5f);
            }
        }
        // The recipient field is shown only for the two to-user channels, 3 and 4.
        if (selectedChat == 3 || selectedChat == 4)
        {
            chatInputFieldUserTeam.gameObject.SetActive(true);
        }
        else
        {
            chatInputFieldUserTeam.gameObject.SetActive(false);
        }
        // Choosing a channel clears the new-message icon.
        chatToggleImage.sprite = chatIcons[0];
    }

    /// <summary>
    /// Opening the panel focuses the input only off mobile and clears the new-message icon.
    /// </summary>
    public void ToggleChat()
    {
        if (chatArea.activeInHierarchy)
        {
            chatInputField.DeactivateInputField();
            chatInputFieldUserTeam.DeactivateInputField();
            chatArea.SetActive(false);
        }
        else
        {
            chatArea.SetActive(true);
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) { chatInputField.ActivateInputField(); } //OR ELSE KEYBOARD ON PHONE APEARS WHEN TOGGLE CHAT BUTTON CLICKED
            chatToggleImage.sprite = chatIcons[0];
            // selectedChat of -1 means no channel was chosen yet. Players then default to 0;
            // spectators default to 2 when tID > 0 and to 3 when tID is 0.
            if (selectedChat == -1)
            {
                selectedChat = 0;
                if (StaticData.isSpectator)
                {
                    if (StaticData.tID > 0)
                    {
                        selectedChat = 2;
                    }
                    else
                    {
                        selectedChat = 3;
                    }
                }
                SetChatButtonColors();
            }
        }
    }

    void ClearChats()
    {
        // Clears only the displayed lines and their colours; chatStrings and chatColors keep their
        // contents.
        for (int i = 0; i < 9; i++)
        {
            chatTexts[i].text = string.Empty;
            chatTexts[i].color = _white;
        }
    }

    public void AddChatMessage(string msg, Color color)
    {
        // Shifts the history one slot back, so the line in slot 8 is dropped. Example: with lines
        // A..I in slots 0..8, a new line N gives N, A..H.
        for (int i = 8; i > 0; i--)
        {
            chatStrings[i] = chatStrings[i - 1]; //UKLADA OZ ZASLANE STRINGY DOPREDU, NAJSTARSI BUDE POSLEDNY A PRESTANE SA ZOBRAZOVAT
            chatColors[i] = chatColors[i - 1];
        }
        chatStrings[0] = msg;
        chatColors[0] = color;
        for (int i = 0; i < 9; i++)
        {
            chatTexts[i].text = chatStrings[i];
            chatTexts[i].color = chatColors[i];
        }
        // The new-message icon is set only while the panel is closed.
        if (!chatArea.activeInHierarchy) { chatToggleImage.sprite = chatIcons[1]; } //if comming new chat message, set image on button toggling chat
    }


    /// <summary>
    /// Hooked to the input's end-edit event; off mobile that event sends nothing.
    /// </summary>
    public void SendChatMessageEndEdit()
    {
        //KOD KTORY PRETRVA LEN NA PHONE
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SendChatMessage();
        }
        //NA PC SA VYSIELA NORMALNE KLAVESOU A ENTEROM
    }

    /// <summary>
    /// Sends only when the message text is non-empty, and for channels 3 and 4 only when a
    /// recipient is also filled in.
    /// </summary>
    public void SendChatMessage()
    {
        if (chatInputField.text == string.Empty)
        {
            return;
        }
        if (selectedChat == 3 || selectedChat == 4)
        {
            if (chatInputFieldUserTeam.text == string.Empty)
            {
                return;
            }
        }
        chatInputField.DeactivateInputField();
        chatInputFieldUserTeam.DeactivateInputField();
        // Channel to target byte: 0 sends 2, 1 sends 3, 2 sends 1 with the team name as recipient,
        // 3 sends 0 and 4 sends 1, both with the typed user as recipient.
        byte target = 0;
        string recipient = string.Empty;
        if (selectedChat == 0)
        {
            AddChatMessage(StaticData.username + ": " + chatInputField.text, _white);
            target = 2;
        }
        if (selectedChat == 1)
        {
            AddChatMessage(StaticData.username + ": " + chatInputField.text, _yellow);
            target = 3;
        }
        // Team chat adds no local echo line.
        if (selectedChat == 2)
        {
            target = 1;
            recipient = StaticData.teamname;
        }
        if (selectedChat == 3)
        {
            AddChatMessage(StaticData.username + "->" + chatInputFieldUserTeam.text + ": " + chatInputField.text, _red);
            target = 0;
            recipient = chatInputFieldUserTeam.text;
        }
        if (selectedChat == 4)
        {
            AddChatMessage(StaticData.username + "->" + chatInputFieldUserTeam.text + ": " + chatInputField.text, _blue);
            target = 1;
            recipient = chatInputFieldUserTeam.text;
        }

        // Message layout: the type byte, the spectator flag, the target byte, the recipient string
        // and the text.
        NetOutgoingMessage om = clientToGS.client.CreateMessage();
        om.Write((byte)45);
        om.Write(StaticData.isSpectator);
        om.Write(target);
        om.Write(recipient);
        om.Write(chatInputField.text);
        clientToGS.client.SendMessage(om, NetDeliveryMethod.ReliableOrdered, 0);
        // Only the message field is cleared, so the recipient field keeps its name for the next
        // message.
        chatInputField.text = string.Empty;
    }

    /// <summary>
    /// Shows or hides the pad and all three touch buttons together; when hiding, only objects that
    /// are active are touched.
    /// </summary>
    public void MobileControlsVisible(bool visible)
    {
        if (visible)
        {
            pad.gameObject.SetActive(true);
            for (int i = 0; i < 3; i++)
            {
                mobileButtons[i].gameObject.SetActive(true);
            }
        }
        else
        {
            if (pad.gameObject.activeInHierarchy) { pad.gameObject.SetActive(false); }
            for (int i = 0; i < 3; i++)
            {
                if (mobileButtons[i].gameObject.activeInHierarchy) { mobileButtons[i].gameObject.SetActive(false); }
            }
        }
    }
}
