/*
 * Runs one quiz round. Awake wires the video, in-game, score, begin and main panels to this
 * class's handlers, and Initialize loads a face texture and a question set over the network when a
 * game starts. Update then counts down each question. The video controller decides when a question
 * appears, when the gem reward plays and when the final score shows, while the game UI sends
 * clicks back into Handle and Pause. Life, progress, score and the question index are shared state
 * that only Initialize resets, and Handle reads them to decide whether an answer still counts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Set in the constructor so other components, such as GemEffect in its Awake, can reach this
    /// instance.
    /// </summary>
    public static GameController self;

    private NetworkController m_networkController;
    private MainUIController m_mainController;
    private GameUIController m_gameUiController;
    private BeginUIController m_beginController;
    private ScoreUIController m_scoreController;
    private TVSMobileVideoController m_tvsMobileVideoController;
    private ModelController m_modelController;

    private SubjectModel m_subjectModel;

    private FaceController m_faceController;

    /// <summary>
    /// Index of the current question; it advances only on a right answer, together with m_progress.
    /// </summary>
    private int m_index;
    private bool m_isDie;
    private int m_life;
    private int m_progress;
    private int m_score;

    private float m_monitoredTimer;
    private bool m_isPlaySpeed;
    /// <summary>
    /// Set after any handled answer so the next Update with the countdown running restarts it from
    /// m_timeOnce.
    /// </summary>
    private bool m_isAnswer;
    private bool m_isTimeStart;
    private float m_gemEffectDelay = 4f;
    

    public int initLife = 5;
    public int totalProgress = 16;

    //单道题得分
    public int scoreDelta = 10;

    //倒计时时长
    private float m_timeOnce = 35f;

    //倒计时10秒时，数字开始跳动。跳动速度以及音效速度很快
    private float m_startSpeedTime = 10f;

    private bool m_isPause = false;

    public Action OnIntialize;

    public Action OnGameStart;

    public Action OnFinish;

    public Action OnFail;

    public Action OnCorret;

    public Action OnError;

    public Action OnPlay;

    public Action OnPause;

    public Action OnSpeed;

    private GemEffect m_gemEffect;

    public GameController() {
        self = this;
    }

    private void Awake() {

        m_subjectModel = new SubjectModel();

        m_networkController = GetComponent<NetworkController>();

        m_tvsMobileVideoController = GetComponent<TVSMobileVideoController>();
        // These three events let video playback drive the round: show a question, show the final
        // score, play the gem reward.
        m_tvsMobileVideoController.OnShowQuestion += ShowQuestion;
        m_tvsMobileVideoController.OnShowScoreUI += ShowScoreUI;
        m_tvsMobileVideoController.OnActualPlay += PlayGemEffect;

        m_modelController = m_tvsMobileVideoController.modelController;

        m_faceController = m_modelController.gameObject.GetComponent<FaceController>();

        m_gameUiController = VeryFunnyUIController.self.GameUI.GetComponent<GameUIController>();
        m_gameUiController.OnOptionClick += Pause;
        m_gameUiController.OnAnswerClick += Handle;

        m_gemEffect = VeryFunnyUIController.self.GameUI.GetComponent<GemEffect>();

        m_scoreController = VeryFunnyUIController.self.ScoreSharedUI.GetComponent<ScoreUIController>();
        // Both handlers run on the same click, in the order added: pause first, then the camera
        // reset.
        m_scoreController.OnEnsureClick += Pause;
        m_scoreController.OnEnsureClick += ResetDisplayModel;

        m_beginController = VeryFunnyUIController.self.BeginUI.GetComponent<BeginUIController>();
        m_beginController.OnStartGameClick += Initialize;

        m_mainController = VeryFunnyUIController.self.MainUI.GetComponent<MainUIController>();
        m_mainController.OnResumeClick += Play;

        // The gender is picked once, and any value other than Sex.Girl selects the boy model.
        var playerSex = ZALVILIOUtility.GetPlayerSex();

        if (playerSex == Sex.Girl) {
            m_modelController.SetGend(ModelController.Gend.GIRL);//男女绑定
        }
        else {
            m_modelController.SetGend(ModelController.Gend.BOY);//男女绑定
        }
    }

    private void Update() {
        // The countdown runs only between ShowQuestion and the next right answer, and it freezes
        // while paused. With m_timeOnce 35 and m_startSpeedTime 10, OnSpeed fires once after 25 s,
        // and at 0 the timeout is handled as an answer.
        if (m_isTimeStart && !m_isPause) {
            //倒计时
            m_monitoredTimer += Time.deltaTime;
            var remainedTimer = m_timeOnce - m_monitoredTimer;
            m_gameUiController.SetTime(remainedTimer);

            if (remainedTimer <= m_startSpeedTime && !m_isPlaySpeed) {
                if (OnSpeed != null) {
                    OnSpeed();
                    m_isPlaySpeed = true;
                }
            }
            else if (remainedTimer <= 0 || m_isAnswer) {//时间到
                if (remainedTimer <= 0) {
                    // A timeout submits an empty option, so IsAnswerRight judges it like a click
                    // and it normally costs a life.
                    Handle(string.Empty);
                }
                m_isPlaySpeed = false;
                m_isAnswer = false;
                m_monitoredTimer = 0;
            }
        }
    }

    //初始化
    private void Initialize() {

        m_life = initLife;
        m_progress = 0;
        m_score = 0;
        m_index = 0;
        m_isDie = false;
        m_isTimeStart = false;
        m_monitoredTimer = 0;
        m_isPlaySpeed = false;
        m_isAnswer = false;
        // Finish leaves this flag set at the end of the previous game, and Update's countdown
        // would stay frozen without this reset.
        m_isPause = false;//会影响game初始化

        StartCoroutine(ClearScreen(0));
        m_gameUiController.SetScore(m_score);
        m_gameUiController.SetLife(m_life);
        m_gameUiController.SetSchedule(m_progress);
        m_gameUiController.SetTime(0);

        //加载脸
        m_networkController.LoadFaceResource(
        tex => {
            m_faceController.PasteHumanFace(tex);
        },
        () => {
            m_faceController.PasteSelfFace();
            Debug.LogWarning("The face model is load fail!");
        });

        //加载题目  参数：异步请求失败
        m_networkController.LoadTopicResource(
        sbjModel => {
            SetModel(sbjModel);
        },
        () => {
            Debug.LogWarning("The subject model is load fail!");
        });

        // OnIntialize fires before OnGameStart; GemEffect uses it to cancel any gem flight left
        // over from the previous game.
        if (OnIntialize != null) {
            OnIntialize();
        }

        if (OnGameStart != null) {
            OnGameStart();
        }
    }

    //设置题目
    private void SetModel(SubjectModel sbjModel) {
        this.m_subjectModel = sbjModel;
    }

    //清屏
    private IEnumerator ClearScreen(float delay) {

        // The delay keeps the answer visible before the wipe, and the options stay hidden until
        // SetAllOptions enables them again.
        yield return new WaitForSeconds(delay);

        m_gameUiController.ClearQuestionText();
        m_gameUiController.ClearAnswerText();
        m_gameUiController.ClearAllOptionsText();

        m_gameUiController.DisableAllOptions();
        m_gameUiController.SetTime(0);
    }

    //设置所有备选答案选项
    private void SetAllOptions(int index) {
        //获取备选答案选项集
        var options = m_subjectModel.GetOptions(index);

        // Option i fills button i in enum order, so the first string goes to AnswerType.First.
        // Buttons past options.Length stay hidden from the last ClearScreen.
        for (int i = 0; i < options.Length; i++) {
            m_gameUiController.EnableOption((GameUIController.AnswerType)i);
            m_gameUiController.SetOptionsText((GameUIController.AnswerType)i, options[i]);
        }
    }

    //设置对应的题目和选项
    public void ShowQuestion(int index) {
        // Starting the timer here also reopens Handle, which ignores input while m_isTimeStart is
        // false.
        m_gameUiController.SetQuestionText(m_subjectModel.GetQuestion(m_index));
        SetAllOptions(m_index);
        m_isTimeStart = true;
    }

    //显示最终得分
    public void ShowScoreUI() {
        RiseScoreUI();
    }

    //显示整个3D骨骼模型
    private void DisplayWholeModel() {
        CameraController.self.SetCameraToDisplayWholeModel();
    }

    //重置模型视角
    private void ResetDisplayModel() {
        CameraController.self.ResetCamera();
    }

    //显示获得钻石效果，延迟包括小钻石运动时间  4f对应时间为：全部钻石显示时间+小钻石运动时间
    public void PlayGemEffect() {
        StartCoroutine(PlayGemEffectImpl(m_gemEffectDelay));
    }

    //显示获得钻石效果，延迟包括小钻石运动时间  
    private IEnumerator PlayGemEffectImpl(float delay) {

        // The score label is refreshed only when the flight ends, so it lags behind m_score, which
        // AnswerRight raises at once.
        yield return new WaitForSeconds(delay);

        m_gemEffect.PlayGemPath(() => {
            m_gemEffect.PlayGemFlash();
            m_gameUiController.SetScore(m_score);
        });
    }

    //继续
    private void Play() {
        // m_isPause changes only when OnPlay has at least one subscriber; GemEffect subscribes to
        // OnPlay and OnPause in its Awake.
        if (OnPlay != null) {
            OnPlay();
            m_isPause = false;
        }
    }

    //暂停
    private void Pause() {
        if (OnPause != null) {
            OnPause();
            m_isPause = true;
        }
    }

    //结束
    private void Finish() {
        if (OnFinish != null) {
            OnFinish();
        }

        // Unlike Pause, this sets the flag even with no listeners, so the countdown always stops
        // once the score screen appears.
        m_isPause = true;
    }

    //判断选项是否正确
    private bool IsAnswerRight(string optionStr) {
        // Only the stored answer is trimmed here, because AnswerClick already trims the clicked
        // text. The comparison is ordinal and case-sensitive.
        var answerStr = m_subjectModel.GetAnswer(m_index).Trim();
        if (answerStr.Equals(optionStr)) {
            return true;
        }
        return false;
    }

    //判断玩家答案
    public void Handle(string optionStr) {
        // After the last question, once lives run out, or between a right answer and the next
        // question, answers and timeouts change nothing.
        if (m_index >= m_subjectModel.Count || m_isDie || !m_isTimeStart) {
            return;
        }

        m_gameUiController.SetAnswerText(optionStr);
        if (IsAnswerRight(optionStr)) {
            AnswerRight();
        }
        else {
            AnswerError(optionStr);
        }

        //答题用时非常短，不管对错时间都会跳动
        m_isAnswer = true;
    }

    //回答正确处理
    private void AnswerRight() {
        // The index advances before the delayed wipe, so the next ShowQuestion reads the following
        // question. With scoreDelta 10, the third right answer gives progress 3 and score 30.
        m_index++;
        m_gameUiController.SetSchedule(++m_progress);
        StartCoroutine(ClearScreen(1.21f));//答案正确后，延迟1.21秒切换
        m_score += scoreDelta;
        // Stopping the countdown keeps Update from timing out and makes Handle ignore clicks until
        // ShowQuestion starts the next question.
        m_isTimeStart = false;


        if (OnCorret != null) {
            OnCorret();
        }
    }

    //回答错误处理
    private void AnswerError(string optionStr) {
        // Life drops before the check below. With initLife 5, the fifth wrong answer or timeout
        // brings it to 0, which sets m_isDie and fires OnFail after OnError.
        m_gameUiController.SetLife(--m_life);
        m_gameUiController.SetOptionsColor(optionStr);

        if (OnError != null) {
            OnError();
        }

        if (m_life <= 0) {
            StartCoroutine(ClearScreen(2.5f));//游戏结束后2.5秒切换.
            m_isDie = true;

            if (OnFail != null) {
                OnFail();
            }
        }
    }

    //显示得分UI
    private void RiseScoreUI() {
        // The camera moves first, then Finish stops the countdown and notifies listeners, and the
        // final m_score is set before the panel is activated.
        DisplayWholeModel();
        Finish();

        m_scoreController.SetScore(m_score);
        m_scoreController.gameObject.SetActive(true);
    }
}
