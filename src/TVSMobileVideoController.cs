/*
 * Drives a quiz round of four levels and sixteen questions by playing video clips through a movie
 * texture, keeping a 3D model and the music in step with them. Initialize wires GameController
 * callbacks that change the shared clip state, question and level. Each Update, while the game
 * runs, VideoStateMonitor waits until the current clip stops playing, builds the next clip's path
 * from that shared state, starts the clip, cues the matching model animation and sound, and moves
 * the state on to its follow-up. An answer therefore takes visible effect only when the running
 * clip ends. checkVideoFile checks that every expected clip exists on disk.
 */
using UnityEngine;
using System.Collections;
using MMT;
using System.IO;
using System;
using System.Collections.Generic;

public class TVSMobileVideoController : MonoBehaviour
{
    #region member
    /// <summary>
    /// Sixteen questions in groups of four, where the letter gives the level (A is LEVEL1 through D
    /// is LEVEL4); the integer values 0–15 are used in arithmetic by questionToRound2Level and
    /// onSuccess.
    /// </summary>
    public enum Question : int
    {
        A1,
        A2,
        A3,
        A4,
        B1,
        B2,
        B3,
        B4,
        C1,
        C2,
        C3,
        C4,
        D1,
        D2,
        D3,
        D4
    }

    /// <summary>
    /// Integer values 0–3 map to the file-name prefixes A_ to D_ in getLevelName.
    /// </summary>
    public enum Round2Level
    {
        LEVEL1,
        LEVEL2,
        LEVEL3,
        LEVEL4
    }

    /// <summary>
    /// The names are part of the clip file names that GenerateVideoPath builds.
    /// </summary>
    public enum SpriteState
    {
        START_WORMHOLE,
        FAIL,
        FAILTOIDLE,
        FAIL_M,
        IDLE,
        MISTAKE,
        SPEED,
        SUCCESSFUL_NEXT_OPEN,
        SUCCESSFUL_NEXT_WORMHOLE,
        SUCCESSFUL_LAST,
        SUCCESSFUL_IDLE
    }

    // external object
    private MobileMovieTexture mmTexture;
    /// <summary>
    /// musicController and modelController are never looked up in code, so they must be assigned in
    /// the scene; Awake already uses modelController.
    /// </summary>
    public MusicController musicController;
    /// <summary>
    /// Overwritten in Awake by the GameController found on the same object.
    /// </summary>
    public GameController gameController;
    public ModelController modelController;

    // Constan valuable
    const int timeConst = 35;
	/// <summary>
	/// Points that onSuccess adds for each correct answer.
	/// </summary>
	public int perRound2QuesScroe = 2;
	/// <summary>
	/// Lives restored by GameStart; onFail takes one per failure and stops at zero.
	/// </summary>
	public const int BaseHP = 4;
	/// <summary>
	/// Seconds that RecordVideo records for.
	/// </summary>
	public const float RecordTime = 5;

    // private variables
    private Question _question;
    /// <summary>
    /// _level, _question and _spritestate together select the clip that GenerateVideoPath names,
    /// and _spritestate is also the state VideoStateMonitor acts on.
    /// </summary>
    private Round2Level _level;
    private SpriteState _spritestate;
    /// <summary>
    /// The state before the latest change; MISTAKE and SUCCESSFUL_NEXT_OPEN use it to decide
    /// whether to go on and where.
    /// </summary>
    private SpriteState _preSpriteState;
    private bool isVideoReady = false;
    private bool isGameStart = false;
    public int round2Score = 0;
	public int round2HP = 0;
    /// <summary>
    /// Gates VideoStateMonitor; GameStart and GameResume set it, while GamePause, GameFinish and
    /// readyVideo clear it.
    /// </summary>
    bool gameStart = false;
    bool isCountTime = false;
    /// <summary>
    /// Counts down in playMovie while isCountTime is set; TimeStop refills it to timeConst (35).
    /// </summary>
    float timeCount = 0;
    ScreenCapture screenCP;
    public float delayCount321_time;
    #endregion
    /// <summary>
    /// Invoked from the IDLE case without a null check, so it must be assigned before play reaches
    /// IDLE; it receives the question index 0–15.
    /// </summary>
    public System.Action<int> OnShowQuestion;
    public Action OnShowScoreUI;
    public Action OnActualPlay;

    /// <summary>
    /// Fetches the movie texture and GameController from this object and hides the model until
    /// GameStart shows it.
    /// </summary>
    void Awake()
    {
        mmTexture = GetComponent<MobileMovieTexture>();
        gameController = GetComponent<GameController>();

        modelController.ShowModel(false);
    }
    // Use this for initialization
    void Start()
    {
        try
        {
            // Callbacks are wired first.
            Initialize();
            // These starting values match GameStart's, so readyVideo, if it runs, loads the A1
            // opening clip 'Round2/START_WORMHOLE_A_LEVEL1_A1_OPEN.ogv'.
            SetSpriteState((int)SpriteState.START_WORMHOLE);
            SetQuestion((int)Question.A1);
            SetLevel((int)Round2Level.LEVEL1);
            screenCP = GetComponent<ScreenCapture>();
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log("Exception throwed" + ex.ToString());
        }
    }


    /// <summary>
    /// Routes each GameController event to a handler: a correct answer goes through OnRightClick to
    /// onSuccess, a wrong one through OnErrorClick to onMistake, and the fail and speed events go
    /// straight to onFail and onSpeed.
    /// </summary>
    protected void Initialize()
    {
        gameController.OnIntialize = readyVideo;

        gameController.OnCorret = OnRightClick;
        gameController.OnError = OnErrorClick;

        gameController.OnPlay = GameResume;
        gameController.OnPause = GamePause;
        gameController.OnGameStart = GameStart;
        gameController.OnFinish = GameFinish;
        gameController.OnFail = onFail;
        gameController.OnSpeed = onSpeed;
    }
    /// <summary>
    /// Yields once and stores in isVideoReady whether every expected clip file exists.
    /// </summary>
    IEnumerator CheckVideo()
    {
        yield return isVideoReady = checkVideoFile();
    }




    void Update()
    {
        playMovie();
        keyMonitor();
    }

    void keyMonitor()
    {
    }

	#region Control Video
    public void playMovie()
    {
        try
        {
            // The countdown stops only after a step has taken it below zero, so it can end
            // slightly negative.
            if (isCountTime && timeCount >= 0)
            {
                timeCount -= Time.deltaTime;
            }
            // While the game is paused or finished nothing advances, so a state set by a handler
            // waits until play resumes.
            if (gameStart)
            {
                VideoStateMonitor();
            }
        }
        catch (Exception ex)
        {
            // An exception inside the state machine is logged, and the same state is tried again
            // on the next frame.
            UnityEngine.Debug.Log("VideoStateMonitor error" + ex.ToString());
        }
    }

    /// <summary>
    /// Resets the round to the A1 opening with a score of zero and BaseHP lives.
    /// </summary>
    public void GameStart()
    {
        Debug.Log("GameStart called");
        gameStart = true;
        isCountTime = false;
        SetSpriteState((int)SpriteState.START_WORMHOLE);
        SetLevel((int)Round2Level.LEVEL1);
        SetQuestion((int)Question.A1);
        setRound2Score(0);
        // Stopping the current clip lets the START_WORMHOLE case, which acts only when nothing is
        // playing, start the opening clip on the next Update.
        mmTexture.Stop();
        mmTexture.Pause = false;
        // Unpauses Unity's global audio.
        AudioListener.pause = false;
        round2HP = BaseHP;
        modelController.InitModel();
        modelController.ShowModel(true);
        musicController.InitMusic();
        musicController.PlayBackGroundMusic();
    }

    /// <summary>
    /// Clearing gameStart halts VideoStateMonitor, so no clip changes happen while paused.
    /// </summary>
    public void GamePause()
    {
        gameStart = false;
        mmTexture.Pause = true;
        modelController.Stop();
        modelController.ShowModel(false);
        musicController.PauseMusic();

    }

    public void GameResume()
    {
        Debug.Log("GameResume called");
        gameStart = true;
        mmTexture.Pause = false;
        modelController.Resume();
        modelController.ShowModel(true);
        musicController.ResumeMusic();
    }

    /// <summary>
    /// Unlike GamePause, this neither stops nor hides the model.
    /// </summary>
    public void GameFinish()
    {
        Debug.Log("GameFinish called");
        mmTexture.Pause = true;
        musicController.PauseMusic();
        gameStart = false;
    }
    #endregion


    /// <summary>
    /// Called by name through Invoke after the finale clip; the OnShowScoreUI callback must be set.
    /// </summary>
    public void ShowScoreUI()
    {
        OnShowScoreUI();
    }
    /// <summary>
    /// Negative values are ignored and the score keeps its old value.
    /// </summary>
    protected void setRound2Score(int newScore)
    {
        if (newScore >= 0)
        {
            round2Score = newScore;
        }
        else
        {

        }
    }

    //===========================================================

    public void SetQuestion(int newQuestion)
    {
        _question = (Question)newQuestion;
    }

    /// <summary>
    /// This relative path goes to the movie texture; AbsolutetPath builds the matching location on
    /// disk.
    /// </summary>
    public string PickUpVideoPath()
    {
        //calculate videoPath
        return "Round2/" + GenerateVideoPath();
    }

    /// <summary>
    /// Builds the clip file name from _spritestate, _level and _question. For example, IDLE at
    /// LEVEL2 on question B3 gives 'B_B3_IDLE.ogv', and SUCCESSFUL_NEXT_OPEN on A2 gives
    /// 'A_A2_SUCCESSFUL_A3_OPEN.ogv'.
    /// </summary>
    private string GenerateVideoPath()
    {
        switch (_spritestate)
        {
            case SpriteState.START_WORMHOLE:
                // The level appears twice, once as the prefix and once as the enum name, as in
                // 'START_WORMHOLE_A_LEVEL1_A1_OPEN.ogv'.
                return "START_WORMHOLE_" + getLevelName((int)_level) + _level.ToString() + "_" + _question.ToString() + "_OPEN.ogv";
            case SpriteState.FAIL:
            case SpriteState.FAILTOIDLE:
            case SpriteState.FAIL_M:
            case SpriteState.IDLE:
            case SpriteState.MISTAKE:
            case SpriteState.SPEED:
                return getLevelName((int)_level) + _question.ToString() + "_" + _spritestate.ToString() + ".ogv";
            case SpriteState.SUCCESSFUL_NEXT_OPEN:
                // The next question comes from casting the index plus one; for D4 the value 16
                // lies outside the enum and prints as '16', and isExistVideo excludes that
                // combination.
                return getLevelName((int)_level) + _question.ToString() + "_SUCCESSFUL_" + ((Question)((int)_question + 1)).ToString() + "_OPEN.ogv";
            case SpriteState.SUCCESSFUL_NEXT_WORMHOLE:
                // Both level and question advance by one, so LEVEL1 A4 gives
                // 'A_A4_SUCCESSFUL_WORMHOLE_B_LEVEL2_B1_OPEN.ogv'; isExistVideo allows this state
                // only for A4, B4 and C4, where both values stay inside their enums.
                return (getLevelName((int)_level) + _question.ToString() + "_SUCCESSFUL_WORMHOLE_" + getLevelName((int)_level + 1) + ((Round2Level)((int)_level + 1)).ToString() + "_" + ((Question)((int)_question + 1)).ToString() + "_OPEN.ogv");
            case SpriteState.SUCCESSFUL_LAST:
                return (getLevelName((int)_level) + _question.ToString() + "_SUCCESSFUL.ogv");
            case SpriteState.SUCCESSFUL_IDLE:
                return (getLevelName((int)_level) + _question.ToString() + "_SUCCESSFUL_IDLE.ogv");
            default:
                return "GET SPRITESTATENAME ERROR";
        }
    }

    /// <summary>
    /// Maps level index 0–3 to the prefixes A_ to D_; any other value puts an error marker into the
    /// name instead of throwing.
    /// </summary>
    private string getLevelName(int newLevel)
    {
        switch ((Round2Level)newLevel)
        {
            case Round2Level.LEVEL1:
                return "A_";
            case Round2Level.LEVEL2:
                return "B_";
            case Round2Level.LEVEL3:
                return "C_";
            case Round2Level.LEVEL4:
                return "D_";
            default:
                return "LEVEL ERROR";
        }
    }

    /// <summary>
    /// The int is cast without a range check, so a value outside 0–3 reaches getLevelName as an
    /// undefined level.
    /// </summary>
    public void SetLevel(int newLevel)
    {
        _level = (Round2Level)newLevel;
    }

    public void SetSpriteState(int newState)
    {
        _spritestate = (SpriteState)newState;
    }

    /// <summary>
    /// Groups the questions by four, so indices 0–3 give LEVEL1, 4–7 give LEVEL2 and so on. For B1
    /// (index 4), ceil(5/4) = 2 and minus 1 gives LEVEL2; for D4 (index 15), ceil(16/4) − 1 = 3
    /// gives LEVEL4.
    /// </summary>
    public static Round2Level questionToRound2Level(Question q)
    {
        return (Round2Level)(Mathf.CeilToInt(((int)q + 1) / 4.0f) - 1);
    }

    /// <summary>
    /// Names a clip for any level, question and state by swapping them into the fields
    /// GenerateVideoPath reads, then restores the old values before returning, so the running state
    /// machine sees no change.
    /// </summary>
    private string getVideoName(Round2Level level, Question question, SpriteState spriteState)
    {
        Round2Level oldLevel = _level;
        Question oldQuestion = _question;
        SpriteState oldSpriteState = _spritestate;
        _level = level;
        _question = question;
        _spritestate = spriteState;
        string result = GenerateVideoPath();
        _level = oldLevel;
        _question = oldQuestion;
        _spritestate = oldSpriteState;
        return result;
    }

    /// <summary>
    /// Walks all 16 questions and all 11 states and skips the pairs isExistVideo rejects, which
    /// leaves 114 clips: 96 for the six states every question has, 12 next-open, 3 wormhole, and
    /// one each for the opening, finale and success idle. Returns false if any file is missing from
    /// persistentDataPath/Round2, and keeps checking after the first missing file.
    /// </summary>
    public bool checkVideoFile()
    {
        bool hasFile = true;
        for (int questionIndex = 0; questionIndex <= (int)Question.D4; questionIndex++)
        {
            Question q = (Question)questionIndex;
            // The level is derived from the question so that the file name gets the right prefix.
            Round2Level level = questionToRound2Level(q);
            for (int spriteIndex = 0; spriteIndex <= (int)SpriteState.SUCCESSFUL_IDLE; spriteIndex++)
            {
                SpriteState spriteState = (SpriteState)spriteIndex;
                if (!isExistVideo(spriteState, q))
                {
                    continue;
                }

                string videoName = getVideoName(level, q, spriteState);
                if (videoName == null)
                {
                    UnityEngine.Debug.Log("getvideo name error:didn't have such video level=" + level + ",Question=" + q + ",level=" + level);
                }
                else if (!File.Exists(AbsolutetPath(videoName)))
                {
                    hasFile = false;
                }
                else
                {
                    UnityEngine.Debug.Log("Get File:" + videoName);
                }

            }
        }
        return hasFile;
    }

    public static string AbsolutetPath(string filename)
    {
        return Application.persistentDataPath + "/Round2/" + filename;
    }

    /// <summary>
    /// Only A1 has an opening clip, and only D4 has the finale and success-idle clips. The last
    /// question of a level has no next-open clip; A4, B4 and C4 have a wormhole clip instead.
    /// </summary>
    public static bool isExistVideo(SpriteState spriteState, Question question)
    {
        if (spriteState == SpriteState.START_WORMHOLE && question != Question.A1)
            return false;
        if (spriteState == SpriteState.SUCCESSFUL_LAST && question != Question.D4)
            return false;
        if (spriteState == SpriteState.SUCCESSFUL_NEXT_OPEN)
        {
            if (question == Question.A4 || question == Question.B4 || question == Question.C4 || question == Question.D4)
                return false;
        }
        if (spriteState == SpriteState.SUCCESSFUL_NEXT_WORMHOLE)
        {
            if (question != Question.A4 && question != Question.B4 && question != Question.C4)
                return false;
        }
        if (spriteState == SpriteState.SUCCESSFUL_IDLE && question != Question.D4)
            return false;
        return true;
    }

    /// <summary>
    /// Most cases follow one pattern. Nothing happens while a clip plays. Once none does, the case
    /// sets _spritestate to its own value so PickUpVideoPath names its clip, starts that clip with
    /// a loop setting, cues the model and music, and then sets a follow-up state, which is acted on
    /// only after this clip ends.
    /// </summary>
    private void VideoStateMonitor()
    {
        switch (_spritestate)
        {
            #region Open the Wormhole
            case SpriteState.START_WORMHOLE:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(0);
                    SetSpriteState((int)SpriteState.START_WORMHOLE);
                    mmTexture.SetPath(PickUpVideoPath());
                    mmTexture.Play();
                    // The animation offset is the clip's Duration minus two seconds, read just
                    // after Play.
                    modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.StartWormhole,
                        (float)mmTexture.Duration - 2);
                    musicController.Count321(delayCount321_time);
                    {
                        // The follow-up IDLE is stored now but starts only after the opening clip
                        // stops.
                        SetSpriteState((int)SpriteState.IDLE);
                        _preSpriteState = SpriteState.START_WORMHOLE;
                    }
                }
                break;
            #endregion
            #region Fail sequence
            case SpriteState.FAIL:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(1);
                    SetSpriteState((int)SpriteState.FAIL);
                    mmTexture.SetPath(PickUpVideoPath());
                    mmTexture.Play();
                    modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.Over,
                        0);
                    musicController.Fail();
                    // The score UI appears 3.65 s after the fail clip starts; the OnShowScoreUI
                    // delegate is read here, when the coroutine is created.
                    StartCoroutine(DelayShowScoreUI(OnShowScoreUI, 3.65f));
                    _preSpriteState = SpriteState.FAIL;
                    // FAIL_M keeps its own state, so each time its clip ends it starts again until
                    // another call changes the state.
                    SetSpriteState((int)SpriteState.FAIL_M);
                }
                break;
            case SpriteState.FAIL_M:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(-1);
                    SetSpriteState((int)SpriteState.FAIL_M);
                    mmTexture.SetPath(PickUpVideoPath());
                    mmTexture.Play();
                    _preSpriteState = SpriteState.FAIL_M;
                }
                break;
			// Plays the recovery clip once and queues IDLE to follow it.
			case SpriteState.FAILTOIDLE:
			    if(!mmTexture.IsPlaying)
			    {
            	    mmTexture.SetLoop(1);
            	    SetSpriteState((int)SpriteState.FAILTOIDLE);
                    mmTexture.SetPath(PickUpVideoPath());
                    mmTexture.Play();
            	    SetSpriteState((int)SpriteState.IDLE);
                    _preSpriteState = SpriteState.START_WORMHOLE;
                }
                break;
            #endregion
            #region Idle sequence
            case SpriteState.IDLE:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(-1);
                    SetSpriteState((int)SpriteState.IDLE);
                    mmTexture.SetPath(PickUpVideoPath());
                    mmTexture.Play();
                    modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.Idle,
                        0);
                    // IDLE keeps its own state, so whenever its clip ends it restarts and
                    // OnShowQuestion fires again with the current index.
                    OnShowQuestion((int)_question);
                   
                    _preSpriteState = SpriteState.IDLE;
                }
                break;
            #endregion
            #region Mistake sequence
            case SpriteState.MISTAKE:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(1);
                    SetSpriteState((int)SpriteState.MISTAKE);
                    mmTexture.SetPath(PickUpVideoPath());
                    mmTexture.Play();
                    modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.Mistake,
                        0);

                    musicController.Mistake();
                    // After IDLE or SPEED the state returns to IDLE; after any other previous
                    // state it stays MISTAKE, and the mistake clip plays again when it ends.
                    switch (_preSpriteState)
                    {
                        case SpriteState.IDLE:
                        case SpriteState.SPEED:
                            SetSpriteState((int)SpriteState.IDLE);
                            break;
                    }
                    _preSpriteState = SpriteState.MISTAKE;
                }
                break;
            #endregion
            #region Speed sequence
            case SpriteState.SPEED:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(-1);
                    SetSpriteState((int)SpriteState.SPEED);
                    mmTexture.SetPath(PickUpVideoPath());
                    mmTexture.Play();
                    modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.Speed,
                        0);
                    musicController.Speed();

                    _preSpriteState = SpriteState.SPEED;
                }
                break;
            #endregion
            #region Successful NEXT OPEN sequence
            case SpriteState.SUCCESSFUL_NEXT_OPEN:
                // Waits while the previous state was FAIL, and also requires the previous state to
                // be SPEED, MISTAKE or IDLE; otherwise the state stays here and nothing plays.
                if (!mmTexture.IsPlaying && _preSpriteState != SpriteState.FAIL)
                {
                    if (_preSpriteState == SpriteState.SPEED || _preSpriteState == SpriteState.MISTAKE || _preSpriteState == SpriteState.IDLE)
                    {
                        mmTexture.SetLoop(1);
                        SetSpriteState((int)SpriteState.SUCCESSFUL_NEXT_OPEN);
                        mmTexture.SetPath(PickUpVideoPath());
                        OnActualPlay();
                        mmTexture.Play();
                        modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.Exactitude,
                            0);
                        modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.Idle,
                            0);
                        musicController.Correct();
                        // The question advances only after the success clip has started; A2
                        // becomes A3, and the next IDLE clip is 'A_A3_IDLE.ogv'.
                        SetQuestion((int)_question + 1);
                        SetSpriteState((int)SpriteState.IDLE);
                        _preSpriteState = SpriteState.SUCCESSFUL_NEXT_OPEN;
                    }
                }
                break;
            #endregion
            #region Successful WORMHOLE sequence
            case SpriteState.SUCCESSFUL_NEXT_WORMHOLE:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(1);
                    SetSpriteState((int)SpriteState.SUCCESSFUL_NEXT_WORMHOLE);
                    mmTexture.SetPath(PickUpVideoPath());
                    // ScanDuration is set before Play, and Duration is read after Play to time the
                    // wormhole animation.
                    mmTexture.ScanDuration = true;
                    OnActualPlay();
                    mmTexture.Play();
                    modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.Exactitude,
                        0);
                    modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.OpenNextWormhole,
                        (float)mmTexture.Duration - 2);

                    musicController.Correct();
                    playActionFrame();
                    // Level and question both advance, so LEVEL1 A4 becomes LEVEL2 B1.
                    SetLevel((int)_level + 1);
                    SetQuestion((int)_question + 1);
                    SetSpriteState((int)SpriteState.IDLE);
                    _preSpriteState = SpriteState.SUCCESSFUL_NEXT_WORMHOLE;
                }
                break;
            #endregion
            #region Successful FINISH sequence
            case SpriteState.SUCCESSFUL_LAST:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(1);
                    SetSpriteState((int)SpriteState.SUCCESSFUL_LAST);
                    mmTexture.SetPath(PickUpVideoPath());
                    _preSpriteState = SpriteState.SUCCESSFUL_LAST;
					OnActualPlay();
                    mmTexture.Play();
                    modelController.PlayAnimation(modelController.GetGend(), ModelController.Motions.Successful,
                        0);
                    musicController.Successful();
                    // Invoke finds ShowScoreUI by name at run time, so renaming that method breaks
                    // this call without a compile error; the score UI appears 8 s after the finale
                    // starts.
                    Invoke("ShowScoreUI", 8.00f);
                    // The success idle clip follows and repeats, because SUCCESSFUL_IDLE keeps its
                    // own state.
                    SetSpriteState((int)SpriteState.SUCCESSFUL_IDLE);
                }
                break;
            #endregion
            #region Successful IDLE sequence
            case SpriteState.SUCCESSFUL_IDLE:
                if (!mmTexture.IsPlaying)
                {
                    mmTexture.SetLoop(-1);
                    // Unlike the other cases, the state is not reassigned first because it is
                    // already SUCCESSFUL_IDLE; after the D4 finale the path is
                    // 'Round2/D_D4_SUCCESSFUL_IDLE.ogv'.
                    mmTexture.SetPath(PickUpVideoPath());
                    mmTexture.Play();
                    _preSpriteState = SpriteState.SUCCESSFUL_IDLE;
                }
                break;
            #endregion
            #region SPRITE STATE
            default:
                break;
            #endregion
        }
    }
    protected void playActionFrame()
    {

    }
    /// <summary>
    /// Wired to OnIntialize. It loads the clip for the current state (the A1 opening after Start),
    /// starts it and pauses it at once, and clears gameStart so the state machine stays still until
    /// GameStart or GameResume.
    /// </summary>
    protected void readyVideo()
    {
        mmTexture.SetLoop(1);
        mmTexture.SetPath(PickUpVideoPath());
        mmTexture.Play();
        mmTexture.Pause = true;
        gameStart = false;
    }


    #region screen Capture
    /// <summary>
    /// Waits for the end of the current frame before the recording starts.
    /// </summary>
    IEnumerator EnableRecord()
    {
        yield return new WaitForEndOfFrame();
        StartCoroutine(RecordVideo(RecordTime));
    }
    /// <summary>
    /// Records audio and the screen for recordTime seconds, stops both, sets Time.captureFramerate
    /// back to 0 so frame time follows real time again, and then raises the rendering-done event.
    /// </summary>
    IEnumerator RecordVideo(float recordTime)
    {
        SavWav.Record("outputAudio");
        screenCP.start();
        yield return new WaitForSeconds(recordTime);
        Time.captureFramerate = 0;
        SavWav.StopRecord();
        screenCP.stop();
        ZALVILIOUtility.onUnityEvent(ZALVILIOUtility.UnityEvent.RenderingDone);
    }
    #endregion

    /// <summary>
    /// Handles a correct answer by adding perRound2QuesScroe points and choosing the next clip from
    /// the question index. If the index plus one is divisible by 4 and below 16 (A4, B4, C4), a
    /// wormhole opens to the next level; index 15 (D4) plays the finale; any other question plays
    /// the next-open clip.
    /// </summary>
    protected void onSuccess()
    {
        // The running clip's loop setting is changed to 0 before the state changes; the new clip
        // starts only once IsPlaying turns false.
        if (mmTexture.IsPlaying)
        {
           	mmTexture.SetLoop(0);
        }

		setRound2Score(round2Score + perRound2QuesScroe);

        if (((int)_question + 1) % 4 == 0 && ((int)_question + 1) < 16)
        {
			SetSpriteState((int)SpriteState.SUCCESSFUL_NEXT_WORMHOLE);
        }
        else if (((int)_question + 1) == 16)
        {
			SetSpriteState((int)SpriteState.SUCCESSFUL_LAST);
        }
        else
        {
            // Only this branch records the previous state, and SUCCESSFUL_NEXT_OPEN then requires
            // it to be SPEED, MISTAKE or IDLE.
            _preSpriteState = _spritestate;
			SetSpriteState((int)SpriteState.SUCCESSFUL_NEXT_OPEN);
        }
        isCountTime = false;
        // Invoke resolves SetRoundUIScore by name 3.7 s later, so the name must match a method on
        // this behaviour.
        Invoke("SetRoundUIScore",3.70f);
    }

    /// <summary>
    /// Switches to the fail clip, refills the countdown and takes one life; round2HP never goes
    /// below zero, so 4 becomes 3 and 0 stays 0.
    /// </summary>
    protected void onFail()
    {
        if (mmTexture.IsPlaying)
        {
           	mmTexture.SetLoop(0);
        }
        _preSpriteState = _spritestate;
		SetSpriteState((int)SpriteState.FAIL);
        TimeStop();
        isCountTime = false;
        if (round2HP > 0)
        {
            round2HP -= 1;
        }
        else if (round2HP == 0)
        {
        }
    }

    /// <summary>
    /// Runs operation after delayTime seconds of scaled game time.
    /// </summary>
    public IEnumerator DelayShowScoreUI(Action operation, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        operation();
    }

    /// <summary>
    /// Stops the countdown and refills it to timeConst (35).
    /// </summary>
    public void TimeStop()
    {
        isCountTime = false;
        timeCount = timeConst;
    }

    /// <summary>
    /// A wrong answer is ignored unless a clip is playing. A repeated wrong answer while already in
    /// MISTAKE does not overwrite _preSpriteState, so the return to IDLE still works.
    /// </summary>
    protected void onMistake()
    {
        if (mmTexture.IsPlaying)
		{
            mmTexture.SetLoop(0);
			if(_spritestate!=SpriteState.MISTAKE)
			{
				_preSpriteState = _spritestate;
				SetSpriteState((int)SpriteState.MISTAKE);
			}
        }

    }

    /// <summary>
    /// Unlike onMistake, this switches to SPEED whether or not a clip is playing.
    /// </summary>
    protected void onSpeed()
    {
        if (mmTexture.IsPlaying)
        {
            mmTexture.SetLoop(0);
        }
        _preSpriteState = _spritestate;
		SetSpriteState((int)SpriteState.SPEED);
    }

    public void OnRightClick()
    {
        onSuccess();
    }

    public void OnErrorClick()
    {
        onMistake();
    }

}
