/*
 * Plays a sequence of .ogv clips through the MMT.MobileMovieTexture on the same GameObject, for
 * the two rounds of a quiz game (Round2 and Round4), and steps a small state machine for each
 * round. Update dispatches on _round each frame to playRound2Movie or playRound4Movie, which run
 * Round2VideoStateMonitor or Round4VideoStateMonitor only while configReady, gameStart and
 * isLoadLevel4BundleSuccess are all true. A monitor acts only once the current clip is no longer
 * playing: it builds the next file name from the cached enum fields (camera, round, team, level,
 * question, sprite or player state, episode), plays it, and moves the state on. Server and UI
 * handlers only rewrite those fields and stop the current clip, or call SetLoop(0) on it, so the
 * monitor picks up the change once playback ends. checkRound2VideoFiles and checkRound4VideoFiles
 * rebuild every expected name with the same builders and test each one under StreamingAssets.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
public class MobileVideoController : MonoBehaviour
{
	/// <summary>
	/// Start replaces this with a new LogStream, and OnApplicationQuit closes it; every log line in
	/// this class goes through it.
	/// </summary>
	public LogStream logStrWriter;
	#region 枚举变量
	//播放器角色状态
	public enum SpriteState{
		Start_WormHole,
		Fail,
		FailToIdle,
		Fail_M,
		Idle,
		Mistake,
		Speed,
		Successful_Next_Open,
		Successful_Next_WormHole,
		Successful_Last,
		Successful_Idle
	}
	//枚举root的游戏状态
	public enum MBState{Start,Question1,Question2,End}
	//枚举游戏轮数
	public enum Round{Round2 = 1,Round4 = 3}
	
	/// <summary>
	/// teamA is 0 and teamB is 1. checkRound2VideoFiles, onJumpToLevel and
	/// onConsoleLevel2ReadyClick rely on exactly these two values.
	/// </summary>
	public enum Team{teamA,teamB}
	//题目
	public enum Question{A1,A2,A3,A4,B1,B2,B3,B4,C1,C2,C3,C4,D1,D2,D3,D4}
	//枚举难度等级
	public enum Round2Level{Level1,Level2,Level3,Level4}
	/// <summary>
	/// Round 4 level index from 0 to 3. getRound4LevelName maps 0 and 1 to the A scene and 2 and 3
	/// to the B scene, and an answer given at level4 leads to Wormhole_End instead of the next
	/// Open.
	/// </summary>
	public enum Round4Level{
		level1,
		level2,
		level3,
		level4
	}
	//枚举视频类型
	public enum VideoType{leftcamera,rightcamera,backcamera}
	/// <summary>
	/// Round 4 state. Its name plus ".ogv" is the clip file name, and checkRound4VideoFiles loops
	/// from 0 up to Wormhole_End, so Wormhole_End must stay the last member.
	/// </summary>
	public enum PlayerState
	{
		Exactitude_L,//选对左
		Exactitude_R,
		Mistake_L,
		Mistake_R,
		Open,
		TiMU,
		Wormhole_Start,
		Wormhole_End

	}
	#endregion
	/// <summary>
	/// Seconds that TimeRun and TimeStop both write into round2TimeCount.
	/// </summary>
	private const int round2TimeConst = 35;

	//每题奖分
	public int perRound2QuesScroe = 2;
	//每关容错
	public const int BaseHP = 4;
	//第四关选择题倒计时
	private const int round4BaseTime = 10;
	//第四关倒计时
	private float round4TimeCount = round4BaseTime;
	//第四局奖分
	private int perRound4QuesScore = 1;
	//配置载入状态
	private bool configReady = true;

	/// <summary>
	/// Set true by loadRound4Bundles and back to false by LoadResource once the bundle flag is set.
	/// </summary>
	private bool isLoad = false;

	/// <summary>
	/// Fetched in Start. Update fetches it again and restarts the default clip if it is ever null.
	/// </summary>
	private MMT.MobileMovieTexture mmTexture;
	//视频播放状态缓存
	private MobileVideoController.Round _round;
	/// <summary>
	/// Round 2 state the monitor acts on. When a clip ends, the monitor builds the name for this
	/// state, plays it, and usually advances the field at once to the follow-up state, so the field
	/// often names the next clip rather than the one on screen.
	/// </summary>
	private MobileVideoController.SpriteState _spritestate;
	private MobileVideoController.Team _team;
	private MobileVideoController.VideoType _videotype;
	private MobileVideoController.Question _question;
	/// <summary>
	/// Round 2 difficulty. It is kept in step with _question by the transitions: four questions per
	/// level, so A1 to A4 are Level1 and D1 to D4 are Level4.
	/// </summary>
	private MobileVideoController.Round2Level _level;

	/// <summary>
	/// Second of the three gates in the play methods. readyVideo, jump errors,
	/// onConsoleLevel2ReadyClick and the final Wormhole_End pass clear it; onEnterScene,
	/// onEnterLevel4 and onJumpToLevel set it.
	/// </summary>
	private bool gameStart = true;
	/// <summary>
	/// Last state whose clip the monitor started, or the state saved by a handler just before it
	/// switches. Mistake uses it to return to Idle or Speed, Successful_Next_Open uses it as a
	/// guard, onSynLifeScoreInfo skips syncing while it is Start_WormHole, and PadWriterMonitor
	/// reads it to show the answer pad.
	/// </summary>
	private MobileVideoController.SpriteState _preSpriteState;

	public UITexture AnswerTexture;
	public GameObject LoadProgress;
	public UITexture QuestionTexture;
	public UILabel MissFileLabel;
	/// <summary>
	/// While true, the next Idle clip start calls readyForQuestion once and then clears the flag,
	/// so the question timer starts only once per question even though Idle loops.
	/// </summary>
	private bool _readyForQuestion = false;

	/// <summary>
	/// Zero-based episode, written together with CurrentEpisode in onSelectEpisod. CheckVideoFiles
	/// shows it plus one in the missing-file label.
	/// </summary>
	protected int currentEpisode = 0;

	/// <summary>
	/// Changed through setRound2Score, which ignores negative values. onSuccessful adds
	/// perRound2QuesScroe for each right answer.
	/// </summary>
	public int round2Score;
	/// <summary>
	/// Lives left in round 2. onEnterScene resets it to BaseHP and onFail lowers it by one, never
	/// below 0. playActionFrame reads it to choose between failFrame and gameOverFrame.
	/// </summary>
	public int round2HP;

	//计时开始标识符
	private bool isRound2CountTime;
	/// <summary>
	/// Round 2 question countdown value; TimeRun and TimeStop reset it to round2TimeConst.
	/// </summary>
	private float round2TimeCount;

	public bool VideoState = false;

	/// <summary>
	/// Reset to 0 when round 4 starts, otherwise changed only through setRound4Score, which ignores
	/// negative values.
	/// </summary>
	private int round4Score = 0;
	//第四关难度索引
	private MobileVideoController.Round4Level _round4Level;

	/// <summary>
	/// Round 4 state the monitor acts on. As in round 2, it is advanced right after a clip starts.
	/// </summary>
	private MobileVideoController.PlayerState _playerState;
	/// <summary>
	/// Round 4 state whose clip was started last. onSuccessful and onFail accept an answer only
	/// while this is TiMU, and a second visit to Wormhole_End uses it to stop the game.
	/// </summary>
	private MobileVideoController.PlayerState _prePlayerState;

	
	//第四关倒计时启动
	private bool isRound4CountTime = false;
	/// <summary>
	/// Set by a right answer in round 4. The next score change seen by onSynLifeScoreInfo schedules
	/// delaySynRound4Score 7 seconds later and clears the flag, so one answer schedules at most one
	/// delayed sync.
	/// </summary>
	private bool isdelaySynRound4Score = false;
	/// <summary>
	/// Round 4 answer side. onSelectA and onSelectB keep at most one of the two flags true, and the
	/// flag decides between the _L and _R answer clips.
	/// </summary>
	private bool _isSelectA;
	private bool _isSelectB;
	public UILabel lb;
	/// <summary>
	/// Third gate of both play methods. onSelectEpisod clears it and round4BundleFinish sets it
	/// again, so no clip advances in between.
	/// </summary>
	private bool isLoadLevel4BundleSuccess = true;
	/// <summary>
	/// Seconds between starting the Wormhole_End clip and the ShowTreasureChest call.
	/// </summary>
	private float round4TreasureChests_delayTime = 8f;
	/// <summary>
	/// Delay before clearPad runs after failFrame or successFrame; HideQuestionPanel follows 0.3
	/// seconds after that.
	/// </summary>
	public float clearDelayTime = 1f;
	/// <summary>
	/// Sets the state fields to back camera, Round2, teamA, A1 and Level1, plays a fixed opening
	/// file once, then sets Idle. Since all three gates start true, the first Update already runs
	/// the round 2 monitor, which starts the looping Idle clip once this clip ends.
	/// </summary>
	public void Start()
	{
		Screen.showCursor = false;
		currentEpisode = 0;
		this.logStrWriter = new LogStream ();
		mmTexture = this.gameObject.GetComponent<MMT.MobileMovieTexture>();
		//初始化视频路径
		SetVideoType((int)MobileVideoController.VideoType.backcamera);
		SetRound((int)MobileVideoController.Round.Round2);
		SetTeam((int)MobileVideoController.Team.teamA);
		SetQuestion((int)MobileVideoController.Question.A1);
		SetLevel((int)MobileVideoController.Round2Level.Level1);

		// This is a literal name, not one built from the fields. The name logged below is built
		// after the switch to Idle, so with these fields it reads
		// B_CAM_Round2_teamA_A_A1_Idle.ogv.
		mmTexture.Path = "B_CAM_Round2_teamB_Start_Wormhole_A_level1_A1_Open.ogv";
		mmTexture.SetLoop(1);
		mmTexture.Play ();
		SetSpriteState((int)MobileVideoController.SpriteState.Idle);

		this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Init the video path:" + PickUpRound2Video ());



	}

	// Update is called once per frame
	public void Update()
	{
		// Repeats Start's setup but does not reset _spritestate, so the monitor continues from
		// whatever state was cached.
		if(mmTexture == null)
		{
			mmTexture = this.gameObject.GetComponent<MMT.MobileMovieTexture>();
			//初始化视频路径
			SetVideoType((int)MobileVideoController.VideoType.backcamera);
			SetRound((int)MobileVideoController.Round.Round2);
			SetTeam((int)MobileVideoController.Team.teamA);
			SetQuestion((int)MobileVideoController.Question.A1);
			SetLevel((int)MobileVideoController.Round2Level.Level1);
			
			mmTexture.Path = "B_CAM_Round2_teamB_Start_Wormhole_A_level1_A1_Open.ogv";
			mmTexture.SetLoop(1);
			mmTexture.Play ();
		}


		// A _round value that is neither Round2 (1) nor Round4 (3), for example one stored through
		// SetRound(2), runs no monitor at all.
		if(this._round == MobileVideoController.Round.Round2)
		{
			this.playRound2Movie();
		}
		else if(this._round == MobileVideoController.Round.Round4)
		{
			this.playRound4Movie();
		}

		KeyMnitor();
	}
	private void KeyMnitor(){
		// Local test key: enters the scene as team 0 (teamA). onEnterScene does not read the
		// string argument.
		if (Input.GetKeyDown (KeyCode.E)) {

			onEnterScene(0,"test");
		
		}
	}
	/// <summary>
	/// The &amp;&amp; skips the round 4 check when round 2 already failed. On any miss it shows the
	/// episode number (one-based) in the label and disables this component, which stops Update and
	/// so all playback stepping.
	/// </summary>
	public void CheckVideoFiles()
	{
		if(checkRound2VideoFiles() && checkRound4VideoFiles())
			return;
		else {
			MissFileLabel.text = "第" + (currentEpisode + 1) + "集视频文件缺失";
			MissFileLabel.gameObject.SetActive (true);
			logStrWriter.WriteLog(LogStream.LogType.COMMON,"###############Checking video files ........ERROR:Missing file\r\n");
			enabled = false;
		}
	}
	/// <summary>
	/// Maps 1 to 15 to "EP1" through "EP15" and every other value, including 0 and 16, to "EP0".
	/// Unlike getEpisodeName it does not add one, so an episode index of 3 gives "EP3" here but
	/// "EP4" there.
	/// </summary>
	protected string GetEpisode(int episode){
		
		if(episode > 0 && episode < 16)
		{
			return "EP" + episode.ToString();
		}
		
		return "EP" + 0.ToString();
	}

	/// <summary>
	/// Any exception from the monitors is logged and disables the component, so one bad state halts
	/// playback rather than repeating the error every frame.
	/// </summary>
	public void playRound2Movie()
	{
		try {

					if(configReady && gameStart && isLoadLevel4BundleSuccess)
                    {
                        Round2VideoStateMonitor();
						levelMonitor();
						QuestionMonitor();
						
					}
				
		}
		catch(Exception e)
		{
		this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"#######Serious error stoped the programe. POS:VideoController.cs FUN：playRound2Movie" + e.ToString() + "\r\n");
		enabled = false;
		}

	}
	public void playRound4Movie()
	{
		try {

				// Counts down before and whatever the gates are. The test is >= 0, so the last
				// step leaves a small negative value, e.g. 0.01 minus a 0.016 frame gives -0.006,
				// and counting then stops.
				if(isRound4CountTime && round4TimeCount >= 0)
				{   
					round4TimeCount -= Time.deltaTime;
					
				}
					
				if(configReady && gameStart && isLoadLevel4BundleSuccess)
					{
						Round4VideoStateMonitor();
					}

		}
		catch(Exception e)
		{
			this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######Serious error stoped the programe. POS:VideoController.cs FUN：playRound4Movie" + e.ToString() + "\r\n");
			enabled = false;
		}

	}
	
	#region 服务器指令API
	//服务器指令
	protected void onEnterScene(int team, string b)
	{
		// Server start of round 2 for the given team, from the opening at A1 and Level1 with score
		// 0 and BaseHP lives. All state changes happen only when configReady is set; otherwise
		// only the logs and the ScanDuration flag change.
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive the server message:Server called enterScene FUN");
		if(!mmTexture.ScanDuration)
		{
			mmTexture.ScanDuration = true;
		}
		this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Team is "+((MobileVideoController.Team)team));

		if(configReady)
		{
			this.gameStart = true;
			this.isRound2CountTime = false;
			// The Stop below makes the monitor start the opening clip on the next frame.
			SetSpriteState((int)SpriteState.Start_WormHole);
			SetTeam(team);
			SetRound((int)MobileVideoController.Round.Round2);

			SetLevel ((int)MobileVideoController.Round2Level.Level1);
			SetQuestion((int)MobileVideoController.Question.A1);
			this.setRound2Score(0);

			// Unpauses in case readyVideo left the opening clip paused, then stops it so the
			// monitor sees no clip playing.
			mmTexture.Pause = false;

			mmTexture.Stop();
			round2HP = BaseHP;
			// The Idle start that follows the opening will call readyForQuestion because of this
			// flag.
			_readyForQuestion = true;

		}

		
	}
	public void onEnterLevel4()
	{
		// Server start of round 4 at level1 from Wormhole_Start. ScanDuration is turned off here
		// and in the round 4 jump path, while the round 2 entry points turn it on.
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive the message from server:Server called onEneterlevel4 FUN");

		if(mmTexture.ScanDuration)
		{
			mmTexture.ScanDuration = false;
		}
		try{
			if(configReady)
			{
				this.isRound4CountTime = false;
				this.gameStart = true;
				SetRound((int)Round.Round4);
				SetRound4Level((int)Round4Level.level1);
				SetPlayerState ((int)PlayerState.Wormhole_Start);
				mmTexture.Pause = false;
				mmTexture.Stop();
				// Written directly rather than through setRound4Score; 0 would pass that setter
				// anyway.
				round4Score = 0;
			}
		}
		catch(Exception e)
		{
			this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Exception "+ e + "\r\nPOS:VideoController.cs FUN onEnterScene.");
		}
	}
	public void Pause()
	{
	}
	
	/// <summary>
	/// 工具方法，通过Round,Team,Question确定视频路径
	/// </summary>
	/// <returns>视频路径</returns>
	public string PickUpRound2Video()
	{
		// Takes no arguments: the name comes from the current fields, so callers set round, team,
		// level, question and state first.
		return generateRound2VideoPath();
	}
	
	public string PickUpRound4Video()
	{
		// Like PickUpRound2Video, this builds the name from the current fields, here the player
		// state, round 4 level and episode.
		return generateRound4VideoPath();
	}
	// 设置游戏大回合,client调用
	public void SetRound(int newRound)
	{
		// Each setter in this group casts the int without a range check. An out-of-range value is
		// stored as is, and the name builders then return their error text, e.g. SetTeam(2) makes
		// getTeamName return "Team error".
		this._round = (MobileVideoController.Round)newRound;
	}
	
	// 设置游戏团队,服务指令
	public void SetTeam(int newTeam)
	{
		this._team = (MobileVideoController.Team)newTeam;
	}
	
	// 设置游戏题目,client调用
	public void SetQuestion(int newQuestion)
	{
		this._question = (MobileVideoController.Question)newQuestion;
	}
	
	//设置要播放视频类型，client调用
	public void SetVideoType(int newVideoType)
	{
		this._videotype = (MobileVideoController.VideoType)newVideoType;

	}
	
	//设置精灵状态状态，client调用
	public void SetSpriteState(int newState)
	{
		this._spritestate = (MobileVideoController.SpriteState)newState;
	}
	
	//设置难度等级，client调用
	public void SetLevel(int newLevel)
	{
		// Successful_Next_WormHole raises this by one; a value of 4 would make getLevelName return
		// "Level error".
		this._level = (MobileVideoController.Round2Level)newLevel;
	}
	
	//Round4：设置游戏状态，client调用
	public void SetPlayerState(int newState)
	{
		this._playerState = (MobileVideoController.PlayerState)newState;
	}
	
	//Round4：设置游戏难度， client调用
	public void SetRound4Level(int newLevel)
	{
		this._round4Level = (MobileVideoController.Round4Level)newLevel;
	}
	
	#endregion
	
	//视频播放状态监控器

 	public void Round2VideoStateMonitor()
	{

			// Each case does nothing while a clip is playing. When the clip ends, it sets the
			// state again so the built name matches it, plays the clip, then moves to the
			// follow-up state. The looping states (Fail_M, Idle, Speed, Successful_Idle) use
			// SetLoop(-1) and the one-shot transitions use SetLoop(1).
			switch(this._spritestate)
			{
				// Opening clip for A1 plays once. The state then becomes Idle, and onRound2Ready
				// reports question 0.
				case MobileVideoController.SpriteState.Start_WormHole:
					Debug.Log("isPlaying:"+mmTexture.IsPlaying);
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(1);
						SetSpriteState((int)MobileVideoController.SpriteState.Start_WormHole);
						mmTexture.Path = PickUpRound2Video();
						mmTexture.Play ();
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Now playing " + mmTexture.Path);
						SetSpriteState((int)MobileVideoController.SpriteState.Idle);
						_readyForQuestion = true;
						_preSpriteState = MobileVideoController.SpriteState.Start_WormHole;
						onRound2Ready(0);
					}
					break;
				// One-shot fail clip. playActionFrame switches on _spritestate, so it must run
				// while the state is still Fail; once the state is Fail_M it would schedule
				// nothing. onFail has already lowered round2HP, so at 0 lives gameOverFrame is
				// scheduled.
				case MobileVideoController.SpriteState.Fail:
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(1);
						SetSpriteState((int)MobileVideoController.SpriteState.Fail);
						mmTexture.Path = PickUpRound2Video();
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Now playing " + mmTexture.Path);
						mmTexture.Play ();
						playActionFrame();
						_preSpriteState = MobileVideoController.SpriteState.Fail;
						SetSpriteState((int)MobileVideoController.SpriteState.Fail_M);
					}
					break;
				
				// The state stays Fail_M, so if this clip ever stops it is started again. Only a
				// handler such as ChangeAdventurer (FailToIdle) or onJumpToLevel moves on from
				// here.
				case MobileVideoController.SpriteState.Fail_M:
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(-1);
						SetSpriteState((int)MobileVideoController.SpriteState.Fail_M);
						Debug.Log(PickUpRound2Video());
						mmTexture.Path = PickUpRound2Video();
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
						mmTexture.Play ();
						_preSpriteState = MobileVideoController.SpriteState.Fail_M;
					}
					break;

				// Plays the recovery clip and then returns to Idle. _preSpriteState is set to
				// Start_WormHole, so until the Idle clip starts and overwrites it,
				// onSynLifeScoreInfo skips round 2 syncs.
				case MobileVideoController.SpriteState.FailToIdle:
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(1);
						SetSpriteState((int)MobileVideoController.SpriteState.FailToIdle);
						Debug.Log(PickUpRound2Video());
						mmTexture.Path = PickUpRound2Video();
						mmTexture.Play ();
						SetSpriteState((int)MobileVideoController.SpriteState.Idle);
						ShowGO();
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######"+ mmTexture.Path);
						_preSpriteState = MobileVideoController.SpriteState.Start_WormHole;
					}
					break;
				// Looping idle clip for the current question. With _question at B1 (index 4),
				// onRound2Ready receives 5, so the reported number is one-based.
				case MobileVideoController.SpriteState.Idle:
					
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(-1);
       
						SetSpriteState((int)MobileVideoController.SpriteState.Idle);
						mmTexture.Path = PickUpRound2Video();
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
						mmTexture.Play ();
						if(_readyForQuestion)
						{
							readyForQuestion();
							_readyForQuestion = false;
						}
						_preSpriteState = MobileVideoController.SpriteState.Idle;
						mmTexture.ScanDuration = true;
						onRound2Ready((int)_question+1);
					}
					break;
				// One-shot wrong-answer clip; failFrame is scheduled only while lives remain.
				// Afterwards the state returns to Idle or Speed, whichever onMistake saved. For
				// any other saved state _spritestate stays Mistake and _preSpriteState becomes
				// Mistake, so this clip plays again when it ends.
				case MobileVideoController.SpriteState.Mistake:
					
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(1);
						SetSpriteState((int)MobileVideoController.SpriteState.Mistake);
						mmTexture.Path = PickUpRound2Video();
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######"+ mmTexture.Path);
						mmTexture.Play ();
						_readyForQuestion = false;
						playActionFrame();
						switch(_preSpriteState)
						{
							case MobileVideoController.SpriteState.Idle:
								SetSpriteState((int)SpriteState.Idle);
								break;
							case MobileVideoController.SpriteState.Speed:
								SetSpriteState((int)MobileVideoController.SpriteState.Speed);
								break;
						}
						_preSpriteState = MobileVideoController.SpriteState.Mistake;
					}
					break;
				case MobileVideoController.SpriteState.Speed:
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(-1);
						SetSpriteState((int)MobileVideoController.SpriteState.Speed);
						mmTexture.Path = PickUpRound2Video();
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
						mmTexture.Play ();
						
						_preSpriteState = MobileVideoController.SpriteState.Speed;
					}
					break;
				// The clip plays only after Speed, Mistake or Idle; otherwise the state is kept
				// and nothing starts, frame after frame. For A2, the name ends in
				// A_A2_Successful_A3_Open.ogv, and the question then moves to A3 with the Idle
				// loop and the question timer next.
				case MobileVideoController.SpriteState.Successful_Next_Open:
					if(!mmTexture.IsPlaying && _preSpriteState != MobileVideoController.SpriteState.Fail)
					{
						//只有当之前状态是Speed、Mistake、Idle时，才可以到达Successful_Next_Open
						if(_preSpriteState == MobileVideoController.SpriteState.Speed ||
						   _preSpriteState == MobileVideoController.SpriteState.Mistake||
						   _preSpriteState == MobileVideoController.SpriteState.Idle)
						{
							mmTexture.SetLoop(1);
							SetSpriteState((int)MobileVideoController.SpriteState.Successful_Next_Open);
							mmTexture.Path = PickUpRound2Video();
							this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
							mmTexture.Play ();
							playActionFrame();
							_readyForQuestion = true;
							SetQuestion((int)_question + 1);
							SetSpriteState((int)MobileVideoController.SpriteState.Idle);
							_preSpriteState = MobileVideoController.SpriteState.Successful_Next_Open;
						}
					}
					break;
				// The log line shows the path of the clip that just ended, because the new path is
				// set after it. At A4 (Level1), the name is
				// ..._A_A4_Successful_Wormhole_B_Level2_B1_Open.ogv, and level and question then
				// become Level2 and B1.
				case MobileVideoController.SpriteState.Successful_Next_WormHole:
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(1);
						SetSpriteState((int)MobileVideoController.SpriteState.Successful_Next_WormHole);
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
						mmTexture.Path = PickUpRound2Video();
						mmTexture.Play ();
						_readyForQuestion = true;
						playActionFrame();
						SetLevel((int)_level + 1);
						SetQuestion((int)_question + 1);
						SetSpriteState((int)MobileVideoController.SpriteState.Idle);
						_preSpriteState = MobileVideoController.SpriteState.Successful_Next_WormHole;
					}
					break;
				// Only reached from D4. Plays the closing clip, runs Round2UIHideAll through
				// playActionFrame, then stays in Successful_Idle.
				case MobileVideoController.SpriteState.Successful_Last:
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(1);
						SetSpriteState((int)MobileVideoController.SpriteState.Successful_Last);
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
						mmTexture.Path = PickUpRound2Video();
						_preSpriteState = MobileVideoController.SpriteState.Successful_Last;
						mmTexture.Play ();
						playActionFrame();
						SetSpriteState((int)MobileVideoController.SpriteState.Successful_Idle);
					}
					break;
				// Does not set the state again because it is already Successful_Idle; this is the
				// final round 2 state until a handler restarts the round.
				case MobileVideoController.SpriteState.Successful_Idle:
					if(!mmTexture.IsPlaying)
					{
						mmTexture.SetLoop(-1);
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
						mmTexture.Path = PickUpRound2Video();
						mmTexture.Play ();
						Debug.Log("Player Successful_Idle" + mmTexture.Path);
						_preSpriteState = MobileVideoController.SpriteState.Successful_Idle;
					}
					break;
			}
		
	}
	protected void ProccessResult()
	{
		switch(_prePlayerState)
		{
		case MobileVideoController.PlayerState.Exactitude_L:
		case MobileVideoController.PlayerState.Exactitude_R:
			break;
		}
	}
	// 视频播放状态监控器
	public void Round4VideoStateMonitor()
	{

		// Round 4 cycle: Wormhole_Start, then Open, then TiMU (question). An answer handler then
		// sets an Exactitude or Mistake state and stops the clip. After the answer clip, the level
		// goes up and the cycle returns to Open, or at level4 moves to Wormhole_End. Names are set
		// with SetPath here, not the Path property.
		switch(this._playerState)
		{
		// The answer clip name uses the level before it is raised; at level2 (index 1)
		// Exactitude_L gives MovieSamples/Round4/EP1/B_CAM_Round4_A_Sence_Exactitude_L.ogv. The
		// countdown stops because an answer has arrived.
		case MobileVideoController.PlayerState.Exactitude_L:
			case MobileVideoController.PlayerState.Exactitude_R:
			case MobileVideoController.PlayerState.Mistake_L:
			case MobileVideoController.PlayerState.Mistake_R:
			if(!mmTexture.IsPlaying)
			{
				isRound4CountTime = false;
				mmTexture.SetPath(PickUpRound4Video());
					this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
				mmTexture.SetLoop(1);
				mmTexture.Play ();
				_prePlayerState = _playerState;
				if(_round4Level == MobileVideoController.Round4Level.level4)
				{
					SetPlayerState((int)MobileVideoController.PlayerState.Wormhole_End);
				}
				else
				{
					SetPlayerState((int)MobileVideoController.PlayerState.Open);
					SetRound4Level(((int)_round4Level) + 1);
				}

			}

			break;
		case MobileVideoController.PlayerState.Open:
			if(!mmTexture.IsPlaying)
			{
				mmTexture.SetPath(PickUpRound4Video());
					this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
				mmTexture.SetLoop(1);
				mmTexture.Play ();
				_prePlayerState = _playerState;
				SetPlayerState((int)MobileVideoController.PlayerState.TiMU);
				// Only even level indices report: index 0 (level1) sends 1, index 2 (level3) sends
				// 2, and indices 1 and 3 send nothing.
				if(((int)_round4Level) < 2 && (((int)_round4Level)%2) == 0)
				{
					onRound4Ready(1);
				}
				else if(((int)_round4Level)%2 == 0)
				{
					onRound4Ready(2);
				}
			}
			
			break;
		// The state stays TiMU, so if the question clip ends before an answer, it starts again and
		// the 10-second countdown restarts. readyForQuestion runs only when the countdown was not
		// already running, so a repeat does not call it again.
		case MobileVideoController.PlayerState.TiMU:
			if(!mmTexture.IsPlaying)
			{
				mmTexture.SetPath(PickUpRound4Video());
					this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
				mmTexture.SetLoop(1);
				mmTexture.Play ();
				if(!isRound4CountTime)
				{
					readyForQuestion();
				}
				_prePlayerState = _playerState;
				Debug.Log("Round4Level test:"+_round4Level);
				round4TimeCount = round4BaseTime;
				isRound4CountTime = true;
			}
			break;
		// The first pass plays the closing clip, schedules ShowTreasureChest and records
		// Wormhole_End. When that clip ends, the second pass finds _prePlayerState equal to
		// Wormhole_End, stops playback and clears gameStart, which halts both monitors until a
		// start command.
		case MobileVideoController.PlayerState.Wormhole_End:
			if(!mmTexture.IsPlaying)
			{
				mmTexture.SetPath(PickUpRound4Video());
					this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
				if(_prePlayerState == MobileVideoController.PlayerState.Wormhole_End)
				{
					mmTexture.Stop();
					gameStart = false;
				}
				else
				{
					mmTexture.SetLoop(1);
					mmTexture.Play ();
					Invoke("ShowTreasureChest",round4TreasureChests_delayTime);
					_prePlayerState = _playerState;
					onRound4Ready(3);
				}
			}
			break;
		// Intro clip with no level in its name, e.g.
		// MovieSamples/Round4/EP1/B_CAM_Round4_Wormhole_Start.ogv; it leads to Open at the current
		// level.
		case MobileVideoController.PlayerState.Wormhole_Start:
			if(!mmTexture.IsPlaying)
			{    
				mmTexture.SetPath(PickUpRound4Video());
				this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"######"+ mmTexture.Path);
				mmTexture.SetLoop(1);
				mmTexture.Play ();
				_prePlayerState = _playerState;
				SetPlayerState((int)MobileVideoController.PlayerState.Open);
				onRound4Ready(0);
			}
			break;
		}

		
	}
	
	public void levelMonitor()
	{
	}
	
	protected void ShowTreasureChest()
	{
	}
	//play Movie一直调用
	public void QuestionMonitor()
	{

	}
	
	#region
	private System.Collections.IEnumerator loadConfig(Action callback)
	{
		string path =  Path.Combine(System.Environment.CurrentDirectory ,"Config.json").Replace("\\", "/"); 
		
		WWW www = new WWW("file://"+ path);
		
		yield return www;
		
		// On a load error the callback is not called, so configReady keeps its previous value,
		// which is true from the field initializer. On success the file contents are not read
		// here: only readyVideo and the callback run.
		if(www.error != null)
		{
			this.logStrWriter.WriteLog (LogStream.LogType.COMMON,"load config error, " + www.error);
		}
		else
		{
			readyVideo();
			if(callback != null)
			{
				callback();
			}
			
		}
		
		www.Dispose();
		
	}
	
	/// <summary>
	/// Loads the first clip of the current round, plays it and pauses it at once, and clears
	/// gameStart. The clip stays frozen until a command such as onEnterScene, onEnterLevel4 or
	/// onJumpToLevel unpauses it and reopens the gate. An undefined _round matches neither case,
	/// and nothing changes.
	/// </summary>
	protected void readyVideo()
	{
		switch(_round)
		{
			case Round.Round2:
				mmTexture.SetLoop(1);
				mmTexture.Path = PickUpRound2Video();
				mmTexture.Play ();
				mmTexture.Pause = true;
				gameStart = false;
				break;
				
			case Round.Round4:
				mmTexture.SetLoop(1);
				mmTexture.Stop();
				mmTexture.SetPath(PickUpRound4Video());
				mmTexture.Play ();
				mmTexture.Pause = true;
				gameStart = false;
				break;
		}
	}
	#endregion
	
	#region
	//generate video path  
	private string getVideoTypeName()
	{
		switch(_videotype)
		{
			case MobileVideoController.VideoType.leftcamera:
				return "L_CAM_";
			case MobileVideoController.VideoType.rightcamera:
				return "R_CAM_";
			case MobileVideoController.VideoType.backcamera:
				return "B_CAM_";
			default:
				return "camera string error";		
		}
	}
	private string getRoundName()
	{
		switch(_round)
		{
			case MobileVideoController.Round.Round2:
				return "Round2_";	
			case MobileVideoController.Round.Round4:
				return "Round4_";
			default:
				return "Round error";
		}		

	}
	private string getTeamName()
	{
		switch(_team)
		{
			case MobileVideoController.Team.teamA:
				return "teamA_";
			case MobileVideoController.Team.teamB:
				return "teamB_";
			default:
				return "Team error";
		}
	}
	/// <summary>
	/// Takes an int so callers can ask for the next level with _level + 1. Values 0 to 3 give "A_"
	/// to "D_", and anything else gives "Level error".
	/// </summary>
	private string getLevelName(int newLevel)
	{
		switch((MobileVideoController.Round2Level)newLevel)
		{
			case MobileVideoController.Round2Level.Level1:
				return "A_";
			case MobileVideoController.Round2Level.Level2:
				return "B_";
			case MobileVideoController.Round2Level.Level3:
				return "C_";
			case MobileVideoController.Round2Level.Level4:
				return "D_";
			default:
				return "Level error";
		}
	}
	/// <summary>
	/// The enum names are inserted with ToString, so Start_WormHole at A1 gives
	/// Start_Wormhole_A_Level1_A1_Open.ogv and Fail at B2 gives B_B2_Fail.ogv. The Next cases name
	/// the following question with _question + 1.
	/// </summary>
	private string getSpriteStateName()
	{
		switch(_spritestate)
		{
			case MobileVideoController.SpriteState.Start_WormHole:
				return "Start_Wormhole_"+getLevelName((int)_level)+_level+"_"+_question+"_Open.ogv";
			case MobileVideoController.SpriteState.Fail:
			case MobileVideoController.SpriteState.FailToIdle:
			case MobileVideoController.SpriteState.Fail_M:
			case MobileVideoController.SpriteState.Idle:
			case MobileVideoController.SpriteState.Mistake:
			case MobileVideoController.SpriteState.Speed:
				return getLevelName((int)_level)+_question+"_"+_spritestate+".ogv";
			case MobileVideoController.SpriteState.Successful_Next_Open:	
				return getLevelName((int)_level)+_question+"_Successful_"
					+((MobileVideoController.Question)(_question+1))+"_Open.ogv";
			case MobileVideoController.SpriteState.Successful_Next_WormHole:
				return  getLevelName((int)_level)+_question+"_Successful_Wormhole_"+
					getLevelName((int)_level+1)+((MobileVideoController.Round2Level)((int)_level+1))+"_"+((MobileVideoController.Question)(_question+1))+"_Open.ogv";
			case MobileVideoController.SpriteState.Successful_Last:
				return getLevelName((int)_level)+_question+"_Successful.ogv";
			case MobileVideoController.SpriteState.Successful_Idle:
				return getLevelName((int)_level)+_question+"_Successful_Idle.ogv";
			default:
				return "Get SpriteStateName error";
			
		}
		
	}
	
	private string getPlayerStateName()
	{
		return _playerState+".ogv";
	}
	
	private string getRound4LevelName()
	{
		// Level indices 0 and 1 share the A scene and 2 and 3 share the B scene, so only two file
		// sets exist for the six level-dependent states.
		return ((int)_round4Level)<2?"A_Sence_":"B_Sence_";
	}
	
	/// <summary>
	/// Answer, Open and TiMU names include the scene part, while the two wormhole names do not. All
	/// round 4 names live under MovieSamples/Round4/EPn/, while round 2 names have no folder.
	/// </summary>
	private string generateRound4VideoPath()
	{
	
		switch(_playerState)
		{
			
			case MobileVideoController.PlayerState.Exactitude_L:
			case MobileVideoController.PlayerState.Exactitude_R:
			case MobileVideoController.PlayerState.Mistake_L:
			case MobileVideoController.PlayerState.Mistake_R:
			case MobileVideoController.PlayerState.Open:
			case MobileVideoController.PlayerState.TiMU:
				return "MovieSamples/Round4/" + getEpisodeName()+"/"+getVideoTypeName()+ getRoundName() + getRound4LevelName()+getPlayerStateName();
				
			case MobileVideoController.PlayerState.Wormhole_Start:
			case MobileVideoController.PlayerState.Wormhole_End:
				return "MovieSamples/Round4/" + getEpisodeName()+"/"+getVideoTypeName()+ getRoundName()+getPlayerStateName();
			default:
				return "can't generate the Round4 video path";
		}
	}
	

	/// <summary>
	/// Reads the CurrentEpisode property, not the currentEpisode field, and adds one, so episode 0
	/// gives "EP1".
	/// </summary>
	private string getEpisodeName(){

		return "EP" + (CurrentEpisode+1).ToString().Trim();
	}
	
	private string getPrefixOfRound4Bundle(){
		
		// One-based episode number as text, e.g. "1" for episode 0.
		return (CurrentEpisode+1).ToString();
	}
	//生成第二关的视频路径
	private string generateRound2VideoPath()
	{
		// Concatenates camera, round, team and state parts, e.g. B_CAM_Round2_teamB_C_C3_Speed.ogv
		// for teamB, C3 and Speed.
		return getVideoTypeName()+ getRoundName()+getTeamName()+getSpriteStateName();
	}
	/// <summary>
	/// Builds a name for arbitrary values by overwriting six shared fields, calling the normal
	/// builder and restoring them. The restore must follow immediately, or the monitor would see
	/// the borrowed state on the next frame. _round is forced to Round2 because it is not a
	/// parameter.
	/// </summary>
	private string getRound2VideoName(MobileVideoController.VideoType videoType,
	                                  MobileVideoController.Team team,
	                                  MobileVideoController.Round2Level level,
	                                  MobileVideoController.Question question,
	                                  MobileVideoController.SpriteState spriteState)
	{
		MobileVideoController.VideoType old_videoType = this._videotype;
		MobileVideoController.Round old_round = this._round;
		MobileVideoController.Team old_team = this._team;
		MobileVideoController.Round2Level old_level = this._level;
		MobileVideoController.Question old_question = this._question;
		MobileVideoController.SpriteState old_spriteState = this._spritestate;
		
		this._videotype = videoType;
		this._round = MobileVideoController.Round.Round2;
		this._team = team;
		this._level = level;
		this._question = question;
		this._spritestate = spriteState;
		
		string videoName = generateRound2VideoPath();
		
		this._videotype = old_videoType;
		this._round = old_round;
		this._team = old_team;
		this._level = old_level;
		this._question = old_question;
		this._spritestate = old_spriteState;
		
		return videoName;
	
	}
	/// <summary>
	/// Same borrow-and-restore pattern for round 4. The episode is not a parameter, so the name
	/// always uses the current CurrentEpisode.
	/// </summary>
	private string getRound4VideoName(MobileVideoController.VideoType videoType,
	                                    MobileVideoController.Round round,
	                                    MobileVideoController.Round4Level level,
	                                    MobileVideoController.PlayerState playerState)
	{
		MobileVideoController.VideoType old_videoType = this._videotype;
		MobileVideoController.Round old_round = this._round;
		MobileVideoController.Round4Level old_level = this._round4Level;
		MobileVideoController.PlayerState old_playerState = this._playerState;
		
		this._videotype = videoType;
		this._round = round;
		this._round4Level = level;
		this._playerState = playerState;
		
		string videoName = generateRound4VideoPath();
		
		this._videotype = old_videoType;
		this._round = old_round;
		this._round4Level = old_level;
		this._playerState = old_playerState;
		
		return videoName;
	
	}

	#endregion
	
	#region
	public static MobileVideoController.Round2Level questionToRound2Level(MobileVideoController.Question q)
	{
		// Groups questions in fours: A1 (0) gives ceil(1/4) - 1 = 0, Level1; A4 (3) gives ceil(1)
		// - 1 = 0; B1 (4) gives ceil(1.25) - 1 = 1, Level2; D4 (15) gives 3, Level4.
		return (MobileVideoController.Round2Level)(Mathf.CeilToInt(((int)q + 1)/4f) - 1);
	}
	/// <summary>
	/// Checks back-camera names for the current episode only. Each of the 4 levels checks the 6
	/// level-dependent states, and each wormhole clip is checked once: 26 checks in all. Because
	/// levels share scenes, each scene file is checked twice. It keeps going after a miss so every
	/// missing file is logged.
	/// </summary>
	public bool checkRound4VideoFiles()
	{
		MobileVideoController.VideoType videoType = MobileVideoController.VideoType.backcamera;
		MobileVideoController.Round round = MobileVideoController.Round.Round4;
		
		bool checkSum = true;
		
		// Wormhole_Start is checked only at level4 and Wormhole_End only at level1.
		// Their paths contain no level, so each is checked exactly once.
		for(int roundLevel = 0 ; roundLevel <= (int)Round4Level.level4 ; ++roundLevel)
		{
			for(int playerState = 0 ; playerState <= (int)PlayerState.Wormhole_End ; ++playerState)
			{
				if(roundLevel != (int)Round4Level.level1 && playerState == (int)PlayerState.Wormhole_End)
					continue;
				if(roundLevel != (int)Round4Level.level4 && playerState == (int)PlayerState.Wormhole_Start)
					continue;
				string videoName = getRound4VideoName(videoType, round ,
				                                             (MobileVideoController.Round4Level)roundLevel, 
				                                             (MobileVideoController.PlayerState)playerState);
		
				if(videoName == null)
				{
					this.logStrWriter.WriteLog (LogStream.LogType.CAN_NOT_OPEN ,"??????getRound4VideoName, 不存在这样的视频：videoType = "
					                    + videoType + ", Round = " 
					                    + round.ToString()
					                    + ", round4level = " + (MobileVideoController.Round4Level)roundLevel 
					                    + ", playerState = " + (MobileVideoController.PlayerState)playerState);
				}
				else if(!File.Exists(Path.Combine(Application.streamingAssetsPath ,  videoName).Replace("\\", "/")))
				{
					checkSum = false;
					this.logStrWriter.WriteLog (LogStream.LogType.MISSFILE,"??????Missing file"
					                    + (MobileVideoController.Round4Level)roundLevel + ","
					                    + (MobileVideoController.PlayerState)playerState + ","
					                    + videoName);
				}
				
			}
		}
		return checkSum;
	
	}

	/// <summary>
	/// Rules for which round 2 clips exist: the opening only at A1; Successful_Last and
	/// Successful_Idle only at D4; Successful_Next_Open everywhere except A4, B4, C4 and D4;
	/// Successful_Next_WormHole only at A4, B4 and C4. Fail, FailToIdle, Fail_M, Idle, Mistake and
	/// Speed exist for every question.
	/// </summary>
	public static bool isExistRound2Video(MobileVideoController.SpriteState spriteState, MobileVideoController.Question question)
	{
		if(spriteState == MobileVideoController.SpriteState.Start_WormHole && question != MobileVideoController.Question.A1)
			return false;
		if(spriteState == MobileVideoController.SpriteState.Successful_Last && question != MobileVideoController.Question.D4)
		{
			
			return false;
		}
		if(spriteState == MobileVideoController.SpriteState.Successful_Next_Open)
		{
			if(question == MobileVideoController.Question.A4 || question == MobileVideoController.Question.B4
			   || question == MobileVideoController.Question.C4 || question == MobileVideoController.Question.D4)
			{
				return false;
			}
			
		}
		if(spriteState == MobileVideoController.SpriteState.Successful_Next_WormHole)
		{
			if(question == MobileVideoController.Question.A1 || question == MobileVideoController.Question.A2 || question == MobileVideoController.Question.A3
			   || question == MobileVideoController.Question.B1 || question == MobileVideoController.Question.B2 || question == MobileVideoController.Question.B3
			   || question == MobileVideoController.Question.C1 || question == MobileVideoController.Question.C2 || question == MobileVideoController.Question.C3
			   || question == MobileVideoController.Question.D1 || question == MobileVideoController.Question.D2 || question == MobileVideoController.Question.D3
			   || question == MobileVideoController.Question.D4 )
			{
				return false;
			}
			
		}
		if(spriteState == MobileVideoController.SpriteState.Successful_Idle && question != MobileVideoController.Question.D4)
		{
			return false;
		}

		return true;

	}
	/// <summary>
	/// With the rules in isExistRound2Video, each team needs 96 + 12 + 3 + 1 + 1 + 1 = 114 files,
	/// so 228 names are tested. Names sit directly under Application.streamingAssetsPath, since
	/// round 2 names carry no folder.
	/// </summary>
	public bool checkRound2VideoFiles()
	{
		//检查所有角色状态是否存在
		this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######checkRound2VideoFiles....Pending......");
		MobileVideoController.VideoType videoType = MobileVideoController.VideoType.backcamera;
		
		bool checkSum = true;
		for(int teamNum = 0 ; teamNum < 2 ; ++teamNum)
		{
			MobileVideoController.Team team = (MobileVideoController.Team) teamNum;
			//Question获取Level
			for(int questionIdx = 0 ; questionIdx < 16 ; ++ questionIdx)
			{
				MobileVideoController.Question question = (MobileVideoController.Question)questionIdx;
				MobileVideoController.Round2Level level = questionToRound2Level(question);
				// The bound 11 is the member count of SpriteState, so a state added after
				// Successful_Idle would not be checked unless this bound changes.
				for(int spriteStat = 0 ; spriteStat < 11 ; ++spriteStat)
				{
					MobileVideoController.SpriteState spriteState = (MobileVideoController.SpriteState)spriteStat;
					if(!isExistRound2Video(spriteState, question))
					{
						continue;
					}
					
					string videoName = getRound2VideoName(videoType,
					                                      team,
					                                      level,
					                                      question,
					                                      spriteState);
		
					//report error
					if(videoName == null)
					{			
						this.logStrWriter.WriteLog (LogStream.LogType.CAN_NOT_OPEN ,"??????getRound2VideoName, 不存在这样的视频：videoType="
						                    + videoType + ",team="
						                    + team + ",round2level="
						                    + level + ",question="
						                    + question + ",spriteState="
						                    + spriteState);
					}
					else if(!File.Exists(Path.Combine(Application.streamingAssetsPath ,  videoName).Replace("\\", "/")))
					{
						checkSum = false;
						this.logStrWriter.WriteLog (LogStream.LogType.MISSFILE,"??????checkRound2VideoFiles, 找不到视频，VideoName = " + videoName);
					}
				}
			}
		}
		if(checkSum)
		{
			this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "checkRound2VideoFiles Successful!!");
		}
		return checkSum;

		
	}
	#endregion
	#region 
	public virtual void Awake()
	{
		// Starts the Config.json load at Awake. The callback logs the camera type and sets
		// configReady, the first of the three play gates.
		this.StartCoroutine(loadConfig(delegate(){
			Debug.Log(_videotype);
			configReady = true;
		}));
	}
	protected void onCmdInitialized()
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_SEND_TO_SERVER, "######Send videotype to Server");
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_SEND_TO_SERVER, "######successful!!");

	}
	
	/// <summary>
	/// Server jump. It accepts round 1 or 3, team 0 or 1, and a question index of 0 to 15 for round
	/// 2 or 0 to 3 for round 4. It sets _preSpriteState to Idle so that a jump into
	/// Successful_Next_Open passes that state's guard, and it reopens gameStart. A bad question
	/// index logs, clears gameStart and stops the clip; a bad team or round only logs.
	/// </summary>
	protected void onJumpToLevel(int round,int team,int question)
	{
		Debug.Log("the jumptolevel");
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message from server:onJumpToLevel was called");
		if(round == (int)MobileVideoController.Round.Round2 ||round == (int)MobileVideoController.Round.Round4 )
		{
			if(team == (int)MobileVideoController.Team.teamA || team == (int)MobileVideoController.Team.teamB)
			{
				if(!mmTexture.ScanDuration)
				{
					mmTexture.ScanDuration = true;
				}
				_preSpriteState = MobileVideoController.SpriteState.Idle;
				this.gameStart = true;
				mmTexture.Pause = false;

				if(round == (int)MobileVideoController.Round.Round2)
				{
					if(question >= 0 &&question <= (int)Question.D4)
					{
						onJumpToQuestion(round,team,question,round2HP,round2Score);
					}
					else
					{
						this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######the Question parameter error out of range POS:VideoController.cs FUN:onJumpToLevel");
						gameStart = false;
						mmTexture.Stop();
					}
				}
				else if(round == (int)MobileVideoController.Round.Round4)
				{
					if(mmTexture.ScanDuration)
					{
						mmTexture.ScanDuration = false;
					}
					if(question >=0 && question <= (int)Round4Level.level4)
					{
						onJumpToQuestion(round,team,question,round2HP,round4Score);
					}
					else
					{
						this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######the Question parameter error out of range POS:VideoController.cs FUN:onJumpToLevel");
						gameStart = false;
						mmTexture.Stop();
					}
				}
			}
			else
			{
				this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######the team or round parameter error  POS:VideoController.cs FUN:onJumpToLevel");
			}
		}
		else
		{
			this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######the team or round parameter error  POS:VideoController.cs FUN:onJumpToLevel");
		}
		
			// Runs for every call, valid or not, and always casts the question to the round 2
			// Question enum.
			this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######test OnJumptoLevel round:" + (Round)round + "@@team:" + (Team)team + "@@question:" + (Question)question);

	}


	/// <summary>
	/// Round 2 syncs are skipped while _preSpriteState is Start_WormHole, and only changed values
	/// are written. A negative score is refused by setRound2Score, but life is copied as given. In
	/// round 4, only the score is synced and life is ignored.
	/// </summary>
	protected void onSynLifeScoreInfo(int life, int score)
	{

		if(this._round == MobileVideoController.Round.Round2)
		{
			if(_preSpriteState != MobileVideoController.SpriteState.Start_WormHole)
			{
				if(round2Score != score || round2HP != life)
				{
					this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######syn...... life:"+life+"$$score:"+score+" in round:"+_round);

					if(round2Score != score)
					{
						setRound2Score(score);
					}
					if(round2HP != life)
					{
						round2HP = life;
					}
				}
			}
		}
		else if(this._round == MobileVideoController.Round.Round4)
		{
			if(round4Score != score)
			{

				this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######syn...... life:"+life+"$$score:"+score+" in round:"+_round);
				setRound4Score(score);
				if(isdelaySynRound4Score)
				{
					Invoke ("delaySynRound4Score",7f);
					isdelaySynRound4Score = false;
				}

			}
		}


	}
	protected void delaySynRound4Score()
	{
	}
	/// <summary>
	/// For round 2, question is the index to land on, and the monitor plays the transition into it.
	/// Question 0 plays the opening. For 4 (B1), 4 % 4 == 0, so question becomes A4 and level 0,
	/// and the A4-to-B1 wormhole plays. For 6 (B3), question becomes B2 and level 1, and B2-to-B3
	/// plays. life and score are not read here.
	/// </summary>
	protected void onJumpToQuestion(int newRound,int newTeam,int question,int life,int score)
	{
		this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######JumpToQuestion was called");

		if(newRound == (int)Round.Round2)
		{
			//启动第二关
			try{
				isRound2CountTime = false;
				SetRound((int)Round.Round2);
				SetTeam(newTeam);
				if(question == 0)
				{
					SetQuestion(question);
					SetLevel(question/4);
					SetSpriteState((int)SpriteState.Start_WormHole);
				}
				else
				{
					SetQuestion(question-1);
					if(question % 4 == 0 )
					{
						SetLevel(question/4 - 1);
						SetSpriteState((int)SpriteState.Successful_Next_WormHole);
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######OnJumpToLevel Test:" + SpriteState.Successful_Next_WormHole);
					}
					else
					{
						SetLevel(question/4);
						SetSpriteState((int)SpriteState.Successful_Next_Open);
						this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######OnJumpToLevel Test:" + SpriteState.Successful_Next_Open);
					}
				}
				// Stopping a playing clip lets the monitor start the jump clip; if nothing is
				// playing, the monitor already starts it on its next check.
				if(mmTexture.IsPlaying)
				{
					mmTexture.Stop();
				}
			}catch(Exception e)
			{
				this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Round2 onJumpToQuestion Error，POS：VideoPlayer.cs FUN:OnJumpToQuestion");
			}


		}
		else if(newRound == (int)Round.Round4)
		{
			try{
				isRound4CountTime = false;
				mmTexture.Stop();
				SetRound((int)Round.Round4);
				// Written directly, not through SetRound4Level. Level1 starts from the wormhole
				// intro; any other level starts at its Open clip.
				_round4Level = (Round4Level)question;
				if(_round4Level == Round4Level.level1)
				{
					SetPlayerState((int)MobileVideoController.PlayerState.Wormhole_Start);
				}
				else
				{
					SetPlayerState((int)MobileVideoController.PlayerState.Open);
				}
			}catch(Exception e)
			{
				this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Round4 onJumpToQuestion Error，POS：VideoPlayer.cs FUN:OnJumpToQuestion");
			}

			mmTexture.Stop();
		}
	}
	/// <summary>
	/// Switches to the FailToIdle recovery clip and sets the flag, so the Idle start after it calls
	/// readyForQuestion.
	/// </summary>
	protected void onReady()
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_SEND_TO_SERVER, "######Send message to server:onReady was called");
		ChangeAdventurer();
		_readyForQuestion = true;
		
	}

	protected void onRound4Ready(int state)
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_SEND_TO_SERVER, "######Send message to server:onRound4Ready was called");
				
	}
	protected void onRound2Ready(int questionNum)
	{
		//并不发送消息，节省连接资源
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_SEND_TO_SERVER, "######Send message to server:onRound2Ready was called");
		
	}

	/// <summary>
	/// Always records the current state as the one to return to and switches to Speed. A clip that
	/// is still playing gets SetLoop(0), and the monitor starts the Speed clip once IsPlaying turns
	/// false.
	/// </summary>
	protected void onSpeed()
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message to server:onSpeed was called");
		if(mmTexture.IsPlaying)
		{
			mmTexture.SetLoop(0);
		}

		_preSpriteState = _spritestate;
		SetSpriteState((int)MobileVideoController.SpriteState.Speed);
	}
	
	/// <summary>
	/// Acts only while a clip is playing and the state is not already Mistake. A repeated mistake
	/// therefore keeps _preSpriteState at the Idle or Speed state the Mistake case returns to.
	/// </summary>
	protected void onMistake()
		//用户答错
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message to server:onSpeed was onMistake");

		if(mmTexture.IsPlaying)
			{
				mmTexture.SetLoop(0);
			if(_spritestate != MobileVideoController.SpriteState.Mistake)
				{
					_preSpriteState = _spritestate;
					SetSpriteState((int)MobileVideoController.SpriteState.Mistake);

				}
			}

	}
	
	/// <summary>
	/// Schedules UI steps by method name through Invoke, so renaming failFrame, gameOverFrame,
	/// Round2UIHideAll or successFrame means changing the strings here. The fail delays are a
	/// quarter of mmTexture.Duration, e.g. 1.5 seconds for a 6-second clip.
	/// </summary>
	protected void playActionFrame()
	{
		this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######PlayActionFrame:"+_spritestate);

		switch(_spritestate)
		{
			case MobileVideoController.SpriteState.Mistake:
				if(round2HP > 0)
				{
					Invoke("failFrame",(float)mmTexture.Duration/4);
				}
				break;
			case MobileVideoController.SpriteState.Fail:
				if(round2HP == 0)
				{
					Invoke("gameOverFrame",(float)mmTexture.Duration/4f);
				}
				break;
			case MobileVideoController.SpriteState.Successful_Last:
				Invoke("Round2UIHideAll",0);
				break;
			case MobileVideoController.SpriteState.Successful_Next_Open:
			case MobileVideoController.SpriteState.Successful_Next_WormHole:
				Invoke("successFrame",0);
				break;
		}
		
	}
	protected void Round2UIHideAll()
	{
	}
	/// <summary>
	/// With the default clearDelayTime of 1, clearPad runs one second later.
	/// </summary>
	protected void failFrame()
	{

		Invoke("clearPad",clearDelayTime);
	}
	
	protected void gameOverFrame()
	{
	}
	/// <summary>
	/// With the default clearDelayTime of 1, clearPad runs at 1 second and HideQuestionPanel at 1.3
	/// seconds.
	/// </summary>
	protected void successFrame()
	{

		Invoke("clearPad",clearDelayTime);

		Invoke("HideQuestionPanel",clearDelayTime+0.3f);
	}
	protected void HideQuestionPanel()
	{
	}
	protected void clearPad()
	{


	}
	protected void SetRoundUIScore()
	{


	}

	/// <summary>
	/// In round 2, lives drop right away, before the monitor starts the Fail clip, so the Fail case
	/// sees the new count: 1 life goes to 0 and gameOverFrame is scheduled. In round 4, the answer
	/// counts only after a question clip (TiMU). With no side selected, the state stays TiMU and
	/// the stop just replays the question.
	/// </summary>
	protected void onFail()
	{

		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message from server:the onfail was called");
		if(_round == MobileVideoController.Round.Round2)
		{
			if(mmTexture.IsPlaying)
			{
				mmTexture.SetLoop(0);
			}
			_preSpriteState = _spritestate;
			SetSpriteState((int)MobileVideoController.SpriteState.Fail);

			TimeStop ();
			isRound2CountTime = false;
			if(round2HP > 0)
			{
				round2HP--;
			}
		}
		else if(_round == MobileVideoController.Round.Round4)
		{
			try{
				if(_prePlayerState == MobileVideoController.PlayerState.TiMU)
				{
					if(_isSelectA)
					{
						SetPlayerState((int)MobileVideoController.PlayerState.Mistake_L);
						_isSelectA = false;
					}
					if(_isSelectB)
					{
						SetPlayerState((int)MobileVideoController.PlayerState.Mistake_R);
						_isSelectB = false;
					}
					mmTexture.Stop();
					
				}
			}catch(Exception e)
			{
				this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message from server : error OnFail was called round:" + Round.Round4 + "POS:VideoController FUN:onFail");
			}
		}

	}
	/// <summary>
	/// Round 2 picks the transition from the one-based question number: 4, 8 or 12 (A4, B4, C4) go
	/// through a wormhole, 16 (D4) plays Successful_Last, and any other number goes on to the next
	/// question. Only the last branch saves _preSpriteState, which the Successful_Next_Open guard
	/// needs. The round 4 branch mirrors onFail with the Exactitude clips.
	/// </summary>
	protected void onSuccessful()
		//答对题目
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message from server:onSuccessful was called");
		if(_round == MobileVideoController.Round.Round2)
		{
			if(mmTexture.IsPlaying)
			{
				mmTexture.SetLoop(0);
			}
			setRound2Score(round2Score + perRound2QuesScroe);
			if(((int)(_question+1))%4 == 0 && ((int)_question+1)<16)
			{
				SetSpriteState((int)MobileVideoController.SpriteState.Successful_Next_WormHole);
			}
			else if(((int)_question+1) == 16)
			{

				SetSpriteState((int)MobileVideoController.SpriteState.Successful_Last);

			}
			else
			{
				_preSpriteState = _spritestate;
				SetSpriteState((int)MobileVideoController.SpriteState.Successful_Next_Open);
			}
			isRound2CountTime = false;
			mmTexture.ScanDuration = false;
		    // Runs SetRoundUIScore by name 3.7 seconds after the answer.
		    Invoke ("SetRoundUIScore",3.7f);
		}
		else if(_round == MobileVideoController.Round.Round4)
		{
			// Set even when the answer is not accepted, so the next round 4 score change schedules
			// a delayed sync either way.
			isdelaySynRound4Score = true;
			try{
				if(_prePlayerState == MobileVideoController.PlayerState.TiMU)
				{
					if(_isSelectA)
					{
						SetPlayerState((int)MobileVideoController.PlayerState.Exactitude_L);
					}
					if(_isSelectB)
					{
						SetPlayerState((int)MobileVideoController.PlayerState.Exactitude_R);
					}
					mmTexture.Stop();
				_isSelectA = false;
				_isSelectB= false;

					
				}
			}catch(Exception e)
			{
				this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message from server : error OnFail was called round:" + MobileVideoController.Round.Round4 + "POS:VideoController FUN:onSuccessful");
			}
		}
	}
	
	/// <summary>
	/// Saves the current state and switches to FailToIdle, whatever the state was; a playing clip
	/// gets SetLoop(0) first.
	/// </summary>
	protected void ChangeAdventurer()
	{
		this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Change Adventurer");
		if(mmTexture.IsPlaying)
		{
			mmTexture.SetLoop(0);
		}
		_preSpriteState = _spritestate;
		SetSpriteState((int)MobileVideoController.SpriteState.FailToIdle);
	}
	
	protected void ShowGO()
	{
	}
	
	/// <summary>
	/// Set only by onSelectEpisod. Until then it is 0, so round 4 paths use EP1.
	/// </summary>
	public int CurrentEpisode {
		get;
		private set;
	}


	/// <summary>
	/// Keeps the two side flags exclusive; onSuccessful and onFail use and clear them.
	/// </summary>
	protected void onSelectA()
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive from server:onSelectA was called");
		_isSelectA = true;
		_isSelectB = false;

	}
	protected void onSelectB()
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive from server:onSelectB was called");

		_isSelectB = true;
		_isSelectA= false;
	}
	/// <summary>
	/// Also reached from the round 4 TiMU case, so round 4 questions start the round 2 timer fields
	/// too.
	/// </summary>
	protected void readyForQuestion()
	{

		this.logStrWriter.WriteLog (LogStream.LogType.CMD_SEND_TO_SERVER, "######Send message to server:readyForQuestion was called");
		TimeRun();
	}

	
	public void TimeRun()
	{
		this.isRound2CountTime = true;
		this.round2TimeCount = round2TimeConst;
	}
	
	/// <summary>
	/// Unlike TimeRun, this leaves the counter stopped, though the value is reset the same way.
	/// </summary>
	public void TimeStop()
	{
		this.isRound2CountTime = false;
		this.round2TimeCount = round2TimeConst;
	}


	/// <summary>
	/// Zero is accepted and a negative value is only logged, so the old score stays.
	/// </summary>
	protected void setRound2Score(int newScore)
	{
		if(newScore >=0)
		{
			round2Score = newScore;
		}
		else
		{
			this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Illegal Score value:setRound2Score was called newScore=" + newScore );
		}
	}
	
	
	protected void setRound4Score(int newScore)
	{
		if(newScore >=0)
		{
			round4Score = newScore;
		}
		else
		{
			this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Illegal Score value:setRound4Score was called newScore=" + newScore );
		}
	}

	#endregion

	#region  Load Video
	/// <summary>
	/// Reopens the third play gate that onSelectEpisod closed.
	/// </summary>
	protected void round4BundleFinish()
	{
		
			isLoadLevel4BundleSuccess = true;
			this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######LoadLevel4Bundle Successs");
			this.logStrWriter.WriteLog (LogStream.LogType.CMD_SEND_TO_SERVER, "######Send message to server:round4BundleFinish was called");

			Debug.Log("adskfjlaskdgadgads");
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_SEND_TO_SERVER, "######Successful!");

	}
	#endregion

	/// <summary>
	/// Shows the answer pad only when the last started clip was Idle, Mistake or Speed, the states
	/// in which an answer is awaited.
	/// </summary>
	protected void PadWriterMonitor()
	{
		if(_preSpriteState == MobileVideoController.SpriteState.Idle || 
		   _preSpriteState == MobileVideoController.SpriteState.Mistake||
		   _preSpriteState == MobileVideoController.SpriteState.Speed)
		{
			AnswerTexture.gameObject.SetActive(true);
		}
		else
		{
			AnswerTexture.gameObject.SetActive(false);
		}
	}
	protected void LoadResource()
	{
		try{

		// The progress object is hidden again at once when the bundle flag is already set. Any
		// exception disables the component.
		LoadProgress.gameObject.SetActive( true);
		if(isLoadLevel4BundleSuccess)
			{

			LoadProgress.gameObject.SetActive(false);
			isLoad = false;

		}
		}catch(Exception e)
		{
			this.logStrWriter.WriteLog (LogStream.LogType.COMMON, "######Load resource error! POS:VideoController FUN:LoadResource" + e.ToString());
			enabled = false;
		}
	}

	//goto round2 head
	private void goToRound2Head()
	{
		SetRound((int)Round.Round2);
		SetQuestion((int)Question.A1);
		SetLevel((int)Round2Level.Level1);
		SetTeam((int)Team.teamA);
		SetSpriteState((int)SpriteState.Start_WormHole);
	}
	#region synUI  
	/// <summary>
	/// Only the episode number is read; teamNum, levelNum and backupNum are not. It resets to the
	/// round 2 opening, which readyVideo loads paused, and closes the bundle gate, so nothing
	/// advances until round4BundleFinish and a start command.
	/// </summary>
	protected void onSelectEpisod(int episodeNum,int teamNum,int levelNum,int backupNum)
	{
		currentEpisode = episodeNum;
		CurrentEpisode = episodeNum;
		Debug.Log("currentEpisode:"+currentEpisode);
		Debug.Log("episode:"+episodeNum);
		Debug.Log("CheckFile!!!!!");
		goToRound2Head();
		mmTexture.Path = PickUpRound2Video();

		TimeStop();
		readyVideo();
		isLoadLevel4BundleSuccess = false;
		loadRound4Bundles();

	}
	
	protected void loadRound4Bundles()
	{
		Debug.LogError("loadRound4Bundles call start");
		isLoad = true;
		Debug.Log("bundles of episode:"+currentEpisode);
	

		Debug.LogError("loadRound4Bundles call end");
	}
	
	
	#region
	
	/// <summary>
	/// Unlike onSynLifeScoreInfo, this applies the values without the opening-state guard or the
	/// changed-value checks.
	/// </summary>
	protected void onReconnectSysLifeScore(int life,int score)
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message from server:onReconnectSysLifeScore was called life=" + life + "$score=" + score);
		if(_round == MobileVideoController.Round.Round2)
		{
			round2HP = life;
			setRound2Score(score);

		}
		if(_round == MobileVideoController.Round.Round4)
		{
			setRound4Score(score);

		}

	}
	#endregion
	/// <summary>
	/// Cancels a pending delayed round 4 sync, stops both countdowns and loads the paused round 2
	/// opening for the given team. Lives are not reset here; onEnterScene does that.
	/// </summary>
	protected void onConsoleLevel2ReadyClick(int team)
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message from server:onConsoleLevel2ReadyClick was called");
		//根据服务器发来的准备队伍切换
		if(team == (int)Team.teamA || team == (int)Team.teamB)
		{
			if(IsInvoking("delaySynRound4Score"))
			{
				CancelInvoke("delaySynRound4Score");
			}
			isRound4CountTime = false;
			gameStart = false;
			TimeStop();
			setRound2Score(0);
			SetRound((int)Round.Round2);
			SetQuestion((int)Question.A1);
			SetLevel((int)Round2Level.Level1);
			SetSpriteState((int)SpriteState.Start_WormHole);
			SetTeam(team);
			mmTexture.Path = PickUpRound2Video();
			readyVideo();

		}
		else
		{
			this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "######Receive message from server:The team number are illegal POS:VideoController.cs FUN onConsoleLevel2ReadyClick");
		}
		
	}
	
	/// <summary>
	/// Resets round 4 to level1 and loads the paused Wormhole_Start clip. readyVideo clears
	/// gameStart, so onEnterLevel4 or a jump is needed to start it.
	/// </summary>
	protected void onConsoleLevel4ReadyClick()
	{
		this.logStrWriter.WriteLog (LogStream.LogType.CMD_FROM_SERVER, "Receive message from server:onConsoleLevel4ReadyClick was called");
		isRound4CountTime = false;
		SetRound((int)Round.Round4);
		SetRound4Level((int)Round4Level.level1);
		SetPlayerState((int)PlayerState.Wormhole_Start);
		round4Score = 0;
		
		readyVideo();
	}
	
	#endregion
	private void OnApplicationQuit()
	{
		// Closes the log before stopping the video, so nothing is logged after this point.
		this.logStrWriter.LogClose ();
		mmTexture.Stop();
	}

	public void OnRightClick()
	{
		// Local button for a right answer; it runs the same path as the server's success command.
		onSuccessful ();
		Debug.Log ("OnRightClick click");
	}
	public void OnErrorClick()
	{
		// Local button for a wrong answer; like the server command, it only acts while a clip is
		// playing.
		onMistake ();
		Debug.Log ("OnErrorClick click");
	}
	public void QuitTVS()
	{
		Debug.Log ("Quit click");
	}
	public void GamePause()
	{
	}
	public void GameResume()
	{
	}
	private void OnGUI()
	{
	}
}
