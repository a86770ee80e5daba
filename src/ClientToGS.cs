/*
 * Keeps the Lidgren network connection between the game client and a game server. Start creates
 * the client, ConnectToGameServer dials the server, and Update sends the join request (packet 9)
 * once the status turns Connected; after that, Update routes incoming data by its first byte to
 * the PacketN handlers. Most handlers read every field into locals inside try blocks and return on
 * the first failed read, then copy the values into the static StaticData store and the
 * MatchManager scene objects. Packet 10 loads the Game scene, and SetReferenceToMatchManager must
 * be called before the handlers that use matchManager without checking it.
 */
using UnityEngine;
using System;
using Lidgren.Network;
using UnityEngine.UI;

public class ClientToGS : MonoBehaviour {
	/// <summary>
	/// Created and started in Start, so ConnectToGameServer and the senders need Start to have run
	/// first.
	/// </summary>
	public NetClient client;
	/// <summary>
	/// The application identifier "NSMobile" given here must equal the server's, or Lidgren will
	/// not let the peers connect.
	/// </summary>
	NetPeerConfiguration config;
	ClientToBS clientToBS;
	ClientToMS clientToMS;
	/// <summary>
	/// Filled from the first int32 of packet 10.
	/// </summary>
	int uniqueID;

	/// <summary>
	/// Frame counter for SendControls, which sends on every second call.
	/// </summary>
	byte udpSkip;
	/// <summary>
	/// Stays null until the game scene passes itself in through SetReferenceToMatchManager.
	/// </summary>
	MatchManager matchManager;
	public MenuHandler menuHandler;
	
	/// <summary>
	/// Both sibling client components are looked up on the "Clients" object, so that object has to
	/// exist when this component starts.
	/// </summary>
	void Start () {
		clientToBS = GameObject.Find("Clients").GetComponent<ClientToBS>();
		clientToMS = GameObject.Find("Clients").GetComponent<ClientToMS>();
		
		config = new NetPeerConfiguration("NSMobile");
		client = new NetClient(config);
		client.Start();
	}
	
	/// <summary>
	/// At most one message is handled per frame, so a backlog drains one message per Update.
	/// Nothing is read until Start has put the client in the Running state.
	/// </summary>
	void Update () {
		if (client.Status != NetPeerStatus.Running) return;
		NetIncomingMessage inmsg = client.ReadMessage();
		if(inmsg != null){
			switch (inmsg.MessageType){
			case NetIncomingMessageType.VerboseDebugMessage:
			case NetIncomingMessageType.DebugMessage:
			case NetIncomingMessageType.WarningMessage:
			case NetIncomingMessageType.ErrorMessage:
				break;
			case NetIncomingMessageType.StatusChanged:
				// The first byte of a status message is the new connection status; Connected is
				// the only status that triggers any action.
				NetConnectionStatus status = (NetConnectionStatus)inmsg.ReadByte();
				if(status == NetConnectionStatus.Connected)ConnectedToGameServer();
				
				break;
			case NetIncomingMessageType.Data:
				if(inmsg.LengthBytes < 1)break;//Minimum data
				// The first byte picks the handler. Ids with no handler are skipped, and the
				// message is still recycled below.
				byte packetID=inmsg.ReadByte();
				if(packetID==5)Packet5(inmsg);
				if(packetID==10)Packet10(inmsg);
				if(packetID==11)Packet11(inmsg);
				if(packetID==12)Packet12(inmsg);
				if(packetID==14)Packet14(inmsg);
				if(packetID==15)Packet15(inmsg);
				if(packetID==16)Packet16(inmsg);
				if(packetID==17)Packet17(inmsg);
				if(packetID==18)Packet18(inmsg);
				if(packetID==19)Packet19(inmsg);
				if(packetID==20)Packet20(inmsg);
				if(packetID==25)Packet25(inmsg);
				if(packetID==26)Packet26(inmsg);
				if(packetID==45)Packet45(inmsg);
				if(packetID==52)Packet52(inmsg);
				if(packetID==57)Packet57(inmsg);
				if(packetID==58)Packet58(inmsg);
				
				
				break;
			default:
				Debug.Log("Unhandled type: " + inmsg.MessageType + " " + inmsg.LengthBytes + " bytes " + inmsg.DeliveryMethod + "|" + inmsg.SequenceChannel);
				break;
			}
			// Recycling hands the message back to Lidgren's pool, so no handler may keep a
			// reference to inmsg.
			client.Recycle (inmsg);
		}
	}
	
	/// <summary>
	/// Handles a refused join. Code 3 means the room is gone and code 5 means it is full; either
	/// one shows a notice, hides the join-cancel prompt and disconnects. Any other code does
	/// nothing.
	/// </summary>
	void Packet5(NetIncomingMessage inmsg){
		byte info;
		try{info=inmsg.ReadByte();}catch{return;}
		if(info==3){
			menuHandler.ShowInfoMsgPanel("Room doesnt exists anymore","OK");
			menuHandler.confirmCancelJoin.SetActive(false);
			client.Disconnect("");
		}
		if(info==5){
			menuHandler.ShowInfoMsgPanel("Room is full","OK");
			menuHandler.confirmCancelJoin.SetActive(false);
			client.Disconnect("");
		}
		
	}
	/// <summary>
	/// Accepts the join from a room snapshot. The read order must match the server's write order:
	/// two bools, two int32 ids, state and type bytes, a bool, the int32 autostart timeout, then
	/// time, maxPlayers, homeSide and period bytes, the timer bool, four fields per team, and 24
	/// shirt-colour bytes. Everything is read into locals first, so a short packet leaves
	/// StaticData as it was.
	/// </summary>
	void Packet10(NetIncomingMessage inmsg){
		bool statsWindowVisible;
		try{statsWindowVisible=inmsg.ReadBoolean();}catch{return;}
		bool botsEnabled;
		try{botsEnabled=inmsg.ReadBoolean();}catch{return;}
		int uID;
		try{uID=inmsg.ReadInt32();}catch{return;}
		int uPID;
		try{uPID=inmsg.ReadInt32();}catch{return;}
		RoomState roomState;
		try{roomState=(RoomState)inmsg.ReadByte();}catch{return;}
		RoomType roomType;
		try{roomType=(RoomType)inmsg.ReadByte();}catch{return;}
		bool officiallyStarted;
		try{officiallyStarted=inmsg.ReadBoolean();}catch{return;}
		int autostartTimeout;
		try{autostartTimeout=inmsg.ReadInt32();}catch{return;}
		byte time;
		try{time=inmsg.ReadByte();}catch{return;}
		byte maxPlayers;
		try{maxPlayers=inmsg.ReadByte();}catch{return;}
		byte homeSide;
		try{homeSide=inmsg.ReadByte();}catch{return;}
		byte period;
		try{period=inmsg.ReadByte();}catch{return;}
		bool timerEnabled;
		try{timerEnabled=inmsg.ReadBoolean();}catch{return;}
		byte[] score=new byte[2];
		string[] teamnames=new string[2];
		string[] shortname=new string[2];
		byte[] shirtStyle=new byte[2];
		for(int i=0; i<2; i++){
			try{score[i]=inmsg.ReadByte();}catch{return;}
			try{teamnames[i]=inmsg.ReadString();}catch{return;}
			try{shortname[i]=inmsg.ReadString();}catch{return;}
			try{shirtStyle[i]=inmsg.ReadByte();}catch{return;}
		}
		// The colours are read as 2 teams × 4 colours × 3 bytes, with the innermost index varying
		// fastest.
		byte[,,] shirtColors=new byte[2,4,3];
		for(int i=0; i<2; i++){
			for(int i2=0; i2<4; i2++){
				for(int i3=0; i3<3; i3++){
					try{shirtColors[i,i2,i3]=inmsg.ReadByte();}catch{return;}
				}
			}
		}
		StaticData.statsWindowVisible=statsWindowVisible;
		StaticData.botsEnabled=botsEnabled;
		uniqueID=uID;
		StaticData.uniquePID=uPID;
		StaticData.roomState=roomState;
		StaticData.roomType=roomType;
		StaticData.officiallyStarted=officiallyStarted;
		StaticData.autostartTimeout=autostartTimeout;
		StaticData.time=time;
		StaticData.maxPlayers=maxPlayers;
		StaticData.homeSide=homeSide;
		StaticData.period=period;
		StaticData.timerEnabled=timerEnabled;
		for(int i=0; i<2; i++){
			StaticData.score[i]=score[i];
			StaticData.teamnames[i]=teamnames[i];
			StaticData.shortname[i]=shortname[i];
			StaticData.shirtStyle[i]=shirtStyle[i];
		}
		for(int i=0; i<2; i++){
			for(int i2=0; i2<4; i2++){
				for(int i3=0; i3<3; i3++){
					StaticData.shirtColors[i,i2,i3]=shirtColors[i,i2,i3];
				}
			}
		}
		// The flag is set before the Disconnect call, so it is already true when the other client
		// handles that disconnect.
		clientToMS.disconnectBecouseJoinToGS=true;
		clientToMS.client.Disconnect("");
		// The scene change puts the MatchManager in place. Until it registers itself, packets 11
		// and 17 are ignored.
		Application.LoadLevel("Game");
	}
	
	/// <summary>
	/// Applies a full position and animation snapshot. Unlike packet 10, each value is written as
	/// soon as it is read, so a short packet leaves earlier fields updated. Positions are int16
	/// values divided by 3000 for players and keepers and by 2000 for the ball; for example, 4500
	/// becomes 1.5 for a player. The z coordinate is y/100, so depth order follows field height.
	/// </summary>
	void Packet11(NetIncomingMessage inmsg){
		if(matchManager==null)return;
		float x;
		float y;
		for(int i=0; i<2; i++){
			// Every slot is read even when it is hidden, so the byte offsets of all later fields
			// stay aligned.
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				try{x=inmsg.ReadInt16()/3000f;}catch{return;}
				try{y=inmsg.ReadInt16()/3000f;}catch{return;}
				if(StaticData.botsEnabled) matchManager.playerTransform[i,i2].position=new Vector3(x,y,y/100f);
				else if(matchManager.playerScripts[i,i2].username==string.Empty){
					matchManager.playerTransform[i,i2].position=new Vector3(999,999,999);
				}else{
					matchManager.playerTransform[i,i2].position=new Vector3(x,y,y/100f);
				}
			}
		}
		for(int i=0; i<2; i++){
			try{x=inmsg.ReadInt16()/3000f;}catch{return;}
			try{y=inmsg.ReadInt16()/3000f;}catch{return;}
			matchManager.keeperTransform[i].position=new Vector3(x,y,y/100f);
		}
		try{x=inmsg.ReadInt16()/2000f;}catch{return;}
		try{y=inmsg.ReadInt16()/2000f;}catch{return;}
		matchManager.ballTransform.position=new Vector3(x,y,y/100f);
		float dir;
		for(int i=0; i<2; i++){
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				// Direction bytes scale by 1.42, so 0..255 maps to 0..362.1 degrees; for example,
				// 128 gives 181.76.
				try{dir=inmsg.ReadByte()*1.42f;}catch{return;}
				matchManager.playerScripts[i,i2].direction=dir;
				// Speed bytes use different divisors: 1000 for players, 4000 for keepers and 3000
				// for the ball.
				try{x=inmsg.ReadByte()/1000f;}catch{return;}
				matchManager.playerScripts[i,i2].speed=x;
				byte slideFall;
				try{slideFall=inmsg.ReadByte();}catch{return;}
				// State 0 clears slide, fall and throw-in together. States 1 to 3 set one flag and
				// leave the others untouched.
				if(slideFall==0){
					matchManager.playerScripts[i,i2].slideTackle=false;
					matchManager.playerScripts[i,i2].fallen=false;
					matchManager.playerScripts[i,i2].throwIn=false;
				}
				if(slideFall==1){
					// The frame id is reset only when the slide starts, so later snapshots of the
					// same slide don't restart its animation.
					if(!matchManager.playerScripts[i,i2].slideTackle){ matchManager.playerScripts[i,i2].slideFrameID=0; }
					matchManager.playerScripts[i,i2].slideTackle=true;
				}
				if(slideFall==2){
					if(!matchManager.playerScripts[i,i2].fallen){ matchManager.playerScripts[i,i2].fallFrameID=0; }
					matchManager.playerScripts[i,i2].fallen=true;
				}
				if(slideFall==3){
					matchManager.playerScripts[i,i2].throwIn=true;
				}
			}
		}
		for(int i=0; i<2; i++){
			try{dir=inmsg.ReadByte()*1.42f;}catch{return;}
			matchManager.keeperScripts[i].direction=dir;
			try{x=inmsg.ReadByte()/4000f;}catch{return;}
			matchManager.keeperScripts[i].speed=x;
			byte diveStatus;
			try{diveStatus=inmsg.ReadByte();}catch{return;}
			if(diveStatus==0) matchManager.keeperScripts[i].dive=false;
			if(diveStatus==1){
				// The dive frame is reset only when a dive begins, the same way as for slides and
				// falls.
				if(!matchManager.keeperScripts[i].dive){ matchManager.keeperScripts[i].diveFrameID=0; }
				matchManager.keeperScripts[i].dive=true;
			}
		}
		try{dir=inmsg.ReadByte()*1.42f;}catch{return;}
		matchManager.ballScript.angle=dir;
		try{x=inmsg.ReadByte()/3000f;}catch{return;}
		matchManager.ballScript.speed=x;
		// Height arrives as a byte divided by 80, and vertical speed as a signed byte used as is.
		try{x=inmsg.ReadByte()/80f;}catch{return;}
		matchManager.ballScript.height=x;
		try{x=inmsg.ReadSByte();}catch{return;}
		matchManager.ballScript.zSpeed=x;
		bool ignoreZSpeed;
		try{ignoreZSpeed=inmsg.ReadBoolean();}catch{return;}
		matchManager.ballScript.ignoreZSpeed=ignoreZSpeed;
	}
	/// <summary>
	/// Reads 2 × maxPlayers ready flags before applying any, then redraws the ready screen, which
	/// does nothing while its panel is hidden.
	/// </summary>
	void Packet12(NetIncomingMessage inmsg){
		bool[,] playerReady = new bool[2,StaticData.maxPlayers];
		for(int i=0; i<2; i++){
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				try{playerReady[i,i2]=inmsg.ReadBoolean();}catch{return;}
			}
		}
		
		for(int i=0; i<2; i++){
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				matchManager.playerScripts[i,i2].ready=playerReady[i,i2];
			}
		}
		SetReadyScreen();
	}
	
	/// <summary>
	/// Starts the match. Score and time are reset to zero and the state becomes Running. The ready
	/// screen is swapped for the in-match HUD, and the widgets shown depend on the control mode and
	/// on spectator status.
	/// </summary>
	void Packet14(NetIncomingMessage inmsg){
		byte period;
		try{period=inmsg.ReadByte();}catch{return;}
		byte homeSide;
		try{homeSide=inmsg.ReadByte();}catch{return;}
		StaticData.period=period;
		StaticData.homeSide=homeSide;
		StaticData.score[0]=0;
		StaticData.score[1]=0;
		StaticData.time=0;
		StaticData.roomState=RoomState.Running;
		matchManager.readyScreenPanel.SetActive(false);
		matchManager.radar.SetActive(true);
		if(StaticData.roomType==RoomType.Public && !StaticData.isSpectator) matchManager.changeTeamButtonLive2.SetActive(true);
		if(!StaticData.isMouseControl && !StaticData.isSpectator) matchManager.cameraFollowButton.SetActive(true);
		if(StaticData.isMouseControl && !StaticData.isSpectator) matchManager.powerBarSlider.gameObject.SetActive(true);
		matchManager.scorePanel.SetActive(true);
		matchManager.SetScore();
		matchManager.SetTime();
		if(!StaticData.isSpectator){
			// On-screen controls are shown only on iOS and Android, and only for players.
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
				matchManager.MobileControlsVisible(true);
			}
		}
		SetOwnPlayerShadow();
		// With homeSide 1, keeper 0 gets the row-0 radar sprite and keeper 1 the row-1 sprite; any
		// other homeSide swaps them.
		if(StaticData.homeSide==1){
			matchManager.keeperScripts[0].radarDot.GetComponent<Image>().sprite=matchManager.spriteGenerator.radarDotSprites[0,1];
			matchManager.keeperScripts[1].radarDot.GetComponent<Image>().sprite=matchManager.spriteGenerator.radarDotSprites[1,1];
		}else{
			matchManager.keeperScripts[0].radarDot.GetComponent<Image>().sprite=matchManager.spriteGenerator.radarDotSprites[1,1];
			matchManager.keeperScripts[1].radarDot.GetComponent<Image>().sprite=matchManager.spriteGenerator.radarDotSprites[0,1];
		}
		matchManager.soundManager.PlaySound(1);
	}
	/// <summary>
	/// Shows end-of-period statistics. Each team sends an int32 possession value followed by six
	/// bytes, which are written straight into StaticData, so a short packet can leave team 0
	/// updated and team 1 not. It then hides every HUD element that packet 14 showed.
	/// </summary>
	void Packet15(NetIncomingMessage inmsg){
		for(int i=0; i<2; i++){
			try{StaticData.possession[i]=inmsg.ReadInt32();}catch{return;}
			try{StaticData.shotsTotal[i]=inmsg.ReadByte();}catch{return;}
			try{StaticData.shotsOnGoal[i]=inmsg.ReadByte();}catch{return;}
			try{StaticData.goalKicks[i]=inmsg.ReadByte();}catch{return;}
			try{StaticData.corners[i]=inmsg.ReadByte();}catch{return;}
			try{StaticData.offsides[i]=inmsg.ReadByte();}catch{return;}
			try{StaticData.throwIns[i]=inmsg.ReadByte();}catch{return;}
		}
		StaticData.autostartTimeout=0;
		StaticData.statsWindowVisible=true;
		matchManager.statsPanel.SetActive(true);
		matchManager.SetStatsPanelStuff();
		matchManager.radar.SetActive(false);
		matchManager.changeTeamButtonLive2.SetActive(false);
		if(!StaticData.isMouseControl) matchManager.cameraFollowButton.SetActive(false);
		if(StaticData.isMouseControl) matchManager.powerBarSlider.gameObject.SetActive(false);
		matchManager.scorePanel.SetActive(false);
		matchManager.MobileControlsVisible(false);
	}
	void Packet16(NetIncomingMessage inmsg){
		bool timerEnabled;
		try{timerEnabled=inmsg.ReadBoolean();}catch{return;}
		StaticData.timerEnabled=timerEnabled;
	}
	
	/// <summary>
	/// Applies the full player list. It is ignored until the players exist in the scene. Each slot
	/// carries nation and username strings, an int32 id, ready and VIP flags, four bytes (body,
	/// skin, hair, number) and three shoe bytes, in that order.
	/// </summary>
	void Packet17(NetIncomingMessage inmsg){
		if(matchManager==null)return;
		if(!matchManager.isPlayersInstantiated) return;
		byte maxPlayers;
		string plInfoMessage=string.Empty;
		byte plInfoStatus=0;
		RoomState roomState;
		// Buffers and read loops use the StaticData.maxPlayers already held. A packet with another
		// player count per team does not fit the spawned players and is ignored.
		string[,] playerNations=new string[2,StaticData.maxPlayers];
		string[,] playerUsernames=new string[2,StaticData.maxPlayers];
		int[,] playerUniquePIDs=new int[2,StaticData.maxPlayers];
		bool[,] playerReady=new bool[2,StaticData.maxPlayers];
		bool[,] playerIsVip=new bool[2,StaticData.maxPlayers];
		byte[,] playerBody=new byte[2,StaticData.maxPlayers];
		byte[,] playerSkin=new byte[2,StaticData.maxPlayers];
		byte[,] playerHair=new byte[2,StaticData.maxPlayers];
		byte[,] playerNumber=new byte[2,StaticData.maxPlayers];
		byte[,,] playerShoeID=new byte[2,StaticData.maxPlayers,3];
		try{maxPlayers=inmsg.ReadByte();}catch{return;}
		if(maxPlayers!=StaticData.maxPlayers)return;
		try{plInfoMessage=inmsg.ReadString();}catch{return;}
		try{plInfoStatus=inmsg.ReadByte();}catch{return;}
		try{roomState=(RoomState)inmsg.ReadByte();}catch{return;}
		for(int i=0; i<2; i++){
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				try{playerNations[i,i2]=inmsg.ReadString();}catch{return;}
				try{playerUsernames[i,i2]=inmsg.ReadString();}catch{return;}
				try{playerUniquePIDs[i,i2]=inmsg.ReadInt32();}catch{return;}
				try{playerReady[i,i2]=inmsg.ReadBoolean();}catch{return;}
				try{playerIsVip[i,i2]=inmsg.ReadBoolean();}catch{return;}
				try{playerBody[i,i2]=inmsg.ReadByte();}catch{return;}
				try{playerSkin[i,i2]=inmsg.ReadByte();}catch{return;}
				try{playerHair[i,i2]=inmsg.ReadByte();}catch{return;}
				try{playerNumber[i,i2]=inmsg.ReadByte();}catch{return;}
				for(int i3=0; i3<3; i3++){
					try{playerShoeID[i,i2,i3]=inmsg.ReadByte();}catch{return;}
				}
			}
		}
		StaticData.maxPlayers=maxPlayers;
		StaticData.roomState=roomState;
		for(int i=0; i<2; i++){
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				matchManager.playerScripts[i,i2].nation=playerNations[i,i2];
				matchManager.playerScripts[i,i2].username=playerUsernames[i,i2];
				matchManager.playerScripts[i,i2].uniquePID=playerUniquePIDs[i,i2];
				matchManager.playerScripts[i,i2].ready=playerReady[i,i2];
				matchManager.playerScripts[i,i2].isVip=playerIsVip[i,i2];
				matchManager.playerScripts[i,i2].body=playerBody[i,i2];
				matchManager.playerScripts[i,i2].skin=playerSkin[i,i2];
				matchManager.playerScripts[i,i2].hair=playerHair[i,i2];
				matchManager.playerScripts[i,i2].number=playerNumber[i,i2];
				for(int i3=0; i3<3; i3++){
					matchManager.playerScripts[i,i2].shoe[i3]=playerShoeID[i,i2,i3];
				}
				matchManager.playerScripts[i,i2].nameText.text=matchManager.playerScripts[i,i2].username;
				matchManager.playerScripts[i,i2].ResizeSpriteRenderersByBody();
			}
		}
		// The ready screen is redrawn only while the room waits for teams.
		if(StaticData.roomState==RoomState.WaitingForTeams) SetReadyScreen();
		// Status 1 announces a join and status 2 a departure; the text is hidden 3 seconds later
		// through infoTextHideTime. Any other status shows nothing.
		if(plInfoStatus==1){
			matchManager.infoText.text=plInfoMessage + " joined to server";
			matchManager.infoTextHideTime=Time.time+3f;
		}
		if(plInfoStatus==2){
			matchManager.infoText.text=plInfoMessage + " left from server";
			matchManager.infoTextHideTime=Time.time+3f;
		}
		// Recomputed after every list update, because player ids can move to other slots.
		SetOwnPlayerShadow();
		DisableOpponentsPowerArrows();
	}
	
	/// <summary>
	/// Plays a sound cue and updates the timer flag. Cue 3 also plays sound 1 when team 0's score
	/// is at least team 1's and sound 2 otherwise. Cue 9 is followed by sound 8, and every other id
	/// is played as is.
	/// </summary>
	void Packet18(NetIncomingMessage inmsg){
		
		byte sound;
		try{sound=inmsg.ReadByte();}catch{return;}
		bool timerEnabled;
		try{timerEnabled=inmsg.ReadBoolean();}catch{return;}
		StaticData.timerEnabled=timerEnabled;
		if(sound==3){
			matchManager.soundManager.PlaySound(3);
			if(StaticData.score[0]>=StaticData.score[1]) matchManager.soundManager.PlaySound(1);
			else matchManager.soundManager.PlaySound(2);
		}else if(sound==9){
			matchManager.soundManager.PlaySound(9);
			matchManager.soundManager.PlaySound(8);
		}else matchManager.soundManager.PlaySound(sound);
	}
	/// <summary>
	/// Handles a goal. The read order is timer flag, sound id, own-goal flag, two score bytes, two
	/// names and a final flag. Empty names are shown as "Bot". An own goal names only the first
	/// player. When the final flag is set, the second name is shown in parentheses, as in "Goal by
	/// A (B)".
	/// </summary>
	void Packet19(NetIncomingMessage inmsg){
		byte sound;
		bool ownGoal;
		string[] goalScorers=new string[2];
		bool timerEnabled;
		byte[] score=new byte[2];
		try{timerEnabled=inmsg.ReadBoolean();}catch{return;}
		try{sound=inmsg.ReadByte();}catch{return;}
		try{ownGoal=inmsg.ReadBoolean();}catch{return;}
		try{score[0]=inmsg.ReadByte();}catch{return;}
		try{score[1]=inmsg.ReadByte();}catch{return;}
		try{goalScorers[0]=inmsg.ReadString();}catch{return;}
		try{goalScorers[1]=inmsg.ReadString();}catch{return;}
		bool goal;
		try{goal=inmsg.ReadBoolean();}catch{return;}
		
		StaticData.timerEnabled=timerEnabled;
		StaticData.score[0]=score[0];
		StaticData.score[1]=score[1];
		matchManager.soundManager.PlaySound(sound);
		
		// Any pending referee flag for either team is cleared.
		StaticData.refFlagging[0]=0;
		StaticData.refFlagging[1]=0;
		matchManager.SetScore();
		if(goalScorers[0]==string.Empty) goalScorers[0]="Bot";
		if(goalScorers[1]==string.Empty) goalScorers[1]="Bot";
		if(ownGoal) matchManager.infoText.text="Own goal by " + goalScorers[0];
		else if(goal) matchManager.infoText.text="Goal by " + goalScorers[0] + " (" + goalScorers[1] + ")";
		else matchManager.infoText.text="Goal by " + goalScorers[0];
		
		matchManager.infoTextHideTime=Time.time+3f;
	}
	/// <summary>
	/// Moves to a new room state or period and closes the stats panel. When waiting for teams,
	/// every ready flag is cleared and the ready screen is reopened. Otherwise the clock is set to
	/// 45, the ball goes back to the origin, and the HUD from packet 14 is shown again without
	/// resetting the score.
	/// </summary>
	void Packet20(NetIncomingMessage inmsg){
		RoomState roomState;
		byte period;
		byte homeSide;
		
		try{roomState=(RoomState)inmsg.ReadByte();}catch{return;}
		try{period=inmsg.ReadByte();}catch{return;}
		try{homeSide=inmsg.ReadByte();}catch{return;}
		
		StaticData.roomState=roomState;
		StaticData.period=period;
		StaticData.homeSide=homeSide;
		StaticData.statsWindowVisible=false;
		matchManager.statsPanel.SetActive(false);
		if(StaticData.roomState==RoomState.WaitingForTeams){
			
			for(int i=0; i<2; i++){
				for(int i2=0; i2<StaticData.maxPlayers; i2++){
					matchManager.playerScripts[i,i2].ready=false;
				}
			}
			matchManager.readyScreenPanel.SetActive(true);
			SetReadyScreen();
			
		}else{
			StaticData.time=45;
			matchManager.SetTime();
			matchManager.ballTransform.position=new Vector3(0,0,0);
		
			matchManager.radar.SetActive(true);
			if(StaticData.roomType==RoomType.Public && !StaticData.isSpectator) matchManager.changeTeamButtonLive2.SetActive(true);
			if(!StaticData.isMouseControl && !StaticData.isSpectator) matchManager.cameraFollowButton.SetActive(true);
			if(StaticData.isMouseControl && !StaticData.isSpectator) matchManager.powerBarSlider.gameObject.SetActive(true);
			matchManager.scorePanel.SetActive(true);
			if(!StaticData.isSpectator){
				if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){ 
					matchManager.MobileControlsVisible(true);
				}
			}
			if(StaticData.homeSide==1){
				matchManager.keeperScripts[0].radarDot.GetComponent<Image>().sprite=matchManager.spriteGenerator.radarDotSprites[0,1];
				matchManager.keeperScripts[1].radarDot.GetComponent<Image>().sprite=matchManager.spriteGenerator.radarDotSprites[1,1];
			}else{
				matchManager.keeperScripts[0].radarDot.GetComponent<Image>().sprite=matchManager.spriteGenerator.radarDotSprites[1,1];
				matchManager.keeperScripts[1].radarDot.GetComponent<Image>().sprite=matchManager.spriteGenerator.radarDotSprites[0,1];
			}
		}
		// The start whistle, sound 1, plays only when play resumes, not when the ready screen
		// opens.
		if(StaticData.roomState!=RoomState.WaitingForTeams) matchManager.soundManager.PlaySound(1);
	}
	
	/// <summary>
	/// Stores the blocked area: a mode byte, the timer flag, the signed id of the team allowed
	/// inside, and two int16 coordinates divided by 3000. Sound 10 plays only for mode 4.
	/// </summary>
	void Packet25(NetIncomingMessage inmsg){
		byte blocked;
		bool timerEnabled;
		sbyte tIDAllowedToBlockedArea;
		float[] blockedAreaCoords=new float[2];
		try{blocked=inmsg.ReadByte();}catch{return;}
		try{timerEnabled=inmsg.ReadBoolean();}catch{return;}
		try{tIDAllowedToBlockedArea=inmsg.ReadSByte();}catch{return;}
		for(int i=0; i<2; i++){
			try{blockedAreaCoords[i]=inmsg.ReadInt16()/3000f;}catch{return;}
		}
		StaticData.blockedArea=blocked;
		StaticData.timerEnabled=timerEnabled;
		StaticData.tIDAllowedToBlockedArea=tIDAllowedToBlockedArea;
		for(int i=0; i<2; i++) StaticData.blockedAreaCoords[i]=blockedAreaCoords[i];
		if(StaticData.blockedArea==4){
			matchManager.soundManager.PlaySound(10);
		}
	}
	/// <summary>
	/// Clears the blocked area, and the per-player blocking flags with it.
	/// </summary>
	void Packet26(NetIncomingMessage inmsg){
		bool timerEnabled;
		try{timerEnabled=inmsg.ReadBoolean();}catch{return;}
		StaticData.timerEnabled=timerEnabled;
		StaticData.blockedArea=0;
		for(int i=0; i<2; i++){
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				matchManager.playerScripts[i,i2].blockFromArea=false;
			}
		}
	}
	
	/// <summary>
	/// Mode 0 messages are red, mode 2 white and mode 3 yellow. Team chat (mode 1) is green when
	/// the sender's team matches StaticData.teamname; otherwise it is blue, with the team name
	/// added unless that name is empty. Other modes are dropped.
	/// </summary>
	void Packet45(NetIncomingMessage inmsg){//Chat message
		byte mode;
		string msg;
		string username=string.Empty;
		string teamname=string.Empty;
		try{mode=inmsg.ReadByte();}catch{return;}
		try{msg=inmsg.ReadString();}catch{return;}
		try{username=inmsg.ReadString();}catch{return;}
		try{teamname=inmsg.ReadString();}catch{return;}
		if(mode==0){//LIve match
			matchManager.AddChatMessage(username + ": " + msg, matchManager._red);
		}
		if(mode==1){//team chat
			if(teamname==StaticData.teamname){
				matchManager.AddChatMessage(username + ": " + msg, matchManager._green);
			}else{
				if(teamname==string.Empty) matchManager.AddChatMessage(username + ": " + msg, matchManager._blue);
				else matchManager.AddChatMessage(username + " (" + teamname + "): " + msg, matchManager._blue);
			}
		}
		if(mode==2){//Match chat
			matchManager.AddChatMessage(username + ": " + msg, matchManager._white);
		}
		if(mode==3){//Private
			matchManager.AddChatMessage(username + ": " + msg, matchManager._yellow);
		}
	}
	/// <summary>
	/// Announces a newly created match from two team-name strings.
	/// </summary>
	void Packet52(NetIncomingMessage inmsg){
		string[] teamnames=new string[2];
		for(int i=0; i<2; i++){
			try{teamnames[i]=inmsg.ReadString();}catch{return;}
		}
		matchManager.AddChatMessage("Match " + teamnames[0] + " vs " +  teamnames[1] + " created. It will appear soon to matches section", matchManager._white);
	}
	/// <summary>
	/// The payload is not read; its arrival alone shows the invite notice.
	/// </summary>
	void Packet57(NetIncomingMessage inmsg){
		matchManager.AddChatMessage("You got invite. See My Profile->Invites", matchManager._white);
	}
	/// <summary>
	/// Goes back to the menu: leaves the game server, reconnects the ClientToBS component and loads
	/// the Menu scene.
	/// </summary>
	void Packet58(NetIncomingMessage inmsg){
		client.Disconnect("");
		clientToBS.Connect();
		Application.LoadLevel("Menu");
	}
	
	
	
	
	
	/// <summary>
	/// Sends the join request, id 9 followed by the server id, pID, uniqueID and spectator flag,
	/// reliably and in order on channel 0. The server's reply comes back as packet 5 or packet 10.
	/// </summary>
	void ConnectedToGameServer(){
		NetOutgoingMessage outmsg=client.CreateMessage();
		outmsg.Write((byte)9);
		outmsg.Write(StaticData.selectedServerUniqueID);
		outmsg.Write(StaticData.pID);
		outmsg.Write(StaticData.uniqueID);
		outmsg.Write(StaticData.isSpectator);
		client.SendMessage(outmsg, NetDeliveryMethod.ReliableOrdered, 0);
	}
	
	/// <summary>
	/// The server id is stored first, because the join request sent after connecting reads it. On
	/// mobile with isLocalHostForTablets set, and in the macOS editor, the given ip is replaced.
	/// Connect returns before the link is up; success arrives later as a StatusChanged message in
	/// Update.
	/// </summary>
	public void ConnectToGameServer(string ip, int uniqueServerID){
		StaticData.selectedServerUniqueID=uniqueServerID;
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			if(clientToBS.isLocalHostForTablets) ip=clientToBS.GetIpToBS();
		}
		if(Application.platform == RuntimePlatform.OSXEditor) ip=ClientToBS.localMacIP;
		client.Connect(ip, 14245);
	}
	
	/// <summary>
	/// Spectators send nothing. Otherwise only every second call sends: the first call raises
	/// udpSkip to 1 and returns, and the second raises it to 2, resets it and sends.
	/// </summary>
	public void SendControls(bool isMouseControl, Vector2 dir, float distance, bool mButton1, bool mButton2, bool mButton3){
		if(StaticData.isSpectator) return;
		udpSkip++;
		if(udpSkip<2)return;
		udpSkip=0;
		NetOutgoingMessage outmsg=client.CreateMessage();
		outmsg.Write((byte)11);
		outmsg.Write(isMouseControl);
		// Direction components are scaled by 30000 into int16, so values beyond about ±1.09 make
		// Convert.ToInt16 throw an OverflowException.
		outmsg.Write(Convert.ToInt16(Math.Round(dir.x*30000)));
		outmsg.Write(Convert.ToInt16(Math.Round(dir.y*30000)));
		// A distance whose ×10 value would leave the int16 range is sent as 0; a distance of
		// 12.34, for example, is sent as 123.
		if(distance*10>32767) distance=0;
		if(-distance*10<-32768) distance=0;
		outmsg.Write(Convert.ToInt16(Math.Round(distance*10)));
		// Buttons are packed as decimal digits worth 1, 10 and 100, so all three pressed give 111.
		byte buttonValue=0;
		if(mButton1) buttonValue=1;
		if(mButton2) buttonValue+=10;
		if(mButton3) buttonValue+=100;
		outmsg.Write(buttonValue);
		// UnreliableSequenced on channel 7 drops any packet that arrives after a newer one, so
		// only the latest input counts.
		client.SendMessage(outmsg, NetDeliveryMethod.UnreliableSequenced, 7);
	}
	
	public void SetReferenceToMatchManager(MatchManager matchManager){
		this.matchManager=matchManager;
	}
	
	/// <summary>
	/// Sends request id 17 with the spectator flag, reliably and in order.
	/// </summary>
	public void RequestBroadcastAboutPlayers(){
		NetOutgoingMessage outmsg=client.CreateMessage();
		outmsg.Write((byte)17);
		outmsg.Write(StaticData.isSpectator);
		client.SendMessage(outmsg, NetDeliveryMethod.ReliableOrdered, 0);
	}
	
	
	/// <summary>
	/// Returns while the panel is hidden. It clears 10 slots per team, then fills the slots in
	/// order with named players only; named players at indices 0 and 2, for example, land in User0
	/// and User1. There must be no more than 10 named players per team.
	/// </summary>
	void SetReadyScreen(){
		if(!matchManager.readyScreenPanel.activeSelf) return;
		GameObject.Find("ReadyTeamname0").GetComponent<Text>().text=StaticData.teamnames[0];
		GameObject.Find("ReadyTeamname1").GetComponent<Text>().text=StaticData.teamnames[1];

		for(int i=0; i<2; i++){
			Transform teamTransform=GameObject.Find("ReadyTeam" + i).transform;
			for(int i2=0; i2<10; i2++){
				Transform nodeTransform=teamTransform.FindChild("User" + i2);
				nodeTransform.FindChild("NumberText").GetComponent<Text>().text=string.Empty;
				nodeTransform.FindChild("UsernameText").GetComponent<Text>().text=string.Empty;
				nodeTransform.FindChild("FlagText").GetComponent<Text>().text=string.Empty;
				nodeTransform.FindChild("FlagImage").GetComponent<Image>().enabled=false;
				nodeTransform.FindChild("ReadyImage").GetComponent<Image>().enabled=false;
			}
		}
		for(int i=0; i<2; i++){
			int nodeNum=0;
			Transform teamTransform=GameObject.Find("ReadyTeam" + i).transform;
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				if(matchManager.playerScripts[i,i2].username==string.Empty) continue;
				SetNodeToReadyScreen(i, i2, nodeNum, teamTransform);
				nodeNum++;
			}
		}
	}
	void SetNodeToReadyScreen(int tID, int pID, int nodeID, Transform teamTransform){
		Transform nodeTransform=teamTransform.FindChild("User" + nodeID);
		// A number of 0 leaves the cleared slot blank.
		if(matchManager.playerScripts[tID,pID].number>0) nodeTransform.FindChild("NumberText").GetComponent<Text>().text=string.Empty + matchManager.playerScripts[tID,pID].number;
		nodeTransform.FindChild("UsernameText").GetComponent<Text>().text=matchManager.playerScripts[tID,pID].username;
		nodeTransform.FindChild("FlagText").GetComponent<Text>().text=StaticData.CountryCodeTo3Letter(matchManager.playerScripts[tID,pID].nation);
		
		string countryName=StaticData.CountryCodeToCountryName(matchManager.playerScripts[tID,pID].nation);
		if(countryName!=string.Empty){
			// The flag sprite is loaded from Resources under Flags and the country name.
			// "Flags/Unknown" is used when the nation code gives an empty name.
			nodeTransform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + countryName);
		}else{
			nodeTransform.FindChild("FlagImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/Unknown");
		}
		nodeTransform.FindChild("FlagImage").GetComponent<Image>().enabled=true;
		
		// The ready icon is only turned on here; SetReadyScreen has already turned it off for
		// every slot.
		if(matchManager.playerScripts[tID,pID].ready) nodeTransform.FindChild("ReadyImage").GetComponent<Image>().enabled=true;
	}
	
	/// <summary>
	/// Only the slot whose uniquePID matches the local player's gets the own-player shadow, and
	/// spectators get none.
	/// </summary>
	void SetOwnPlayerShadow(){
		for(int i=0; i<2; i++){
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				if(StaticData.uniquePID==matchManager.playerScripts[i,i2].uniquePID && !StaticData.isSpectator) matchManager.playerScripts[i,i2].SetOwnShadowEnabled(true);
				else matchManager.playerScripts[i,i2].SetOwnShadowEnabled(false);
			}
		}
	}
	
	/// <summary>
	/// Hides the shoot arrow on every player except the local one, and on every player for
	/// spectators. It never turns an arrow on.
	/// </summary>
	void DisableOpponentsPowerArrows(){
		for(int i=0; i<2; i++){
			for(int i2=0; i2<StaticData.maxPlayers; i2++){
				if(StaticData.uniquePID!=matchManager.playerScripts[i,i2].uniquePID || StaticData.isSpectator) matchManager.playerScripts[i,i2].shootArrow.gameObject.SetActive(false);
			}
		}
	}
	
}
