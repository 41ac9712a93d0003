/*
 * Holds the in-game panel's widgets and turns values from GameController into what the player
 * sees: question and answer text, four option buttons and labels, life and progress grids, and
 * score and countdown labels. Clicks leave through two events: OnAnswerClick carries the trimmed
 * label text, and OnOptionClick requests a pause. Update feeds a movie texture from a material
 * every frame, showing it only while the material holds a _YTex texture.
 */
using UnityEngine;
using System;


//游戏UI总控制
public class GameUIController : MonoBehaviour {

    public enum AnswerType {
        First,
        Second,
        Third,
        Fourth
    }

    //四个按钮对应的label，设置分别为 1.词组图片 2.短句  3.听力音效 4.词组图片
    //Apple  Candy  Water  Juice
    public UILabel firstLabel;
    public UILabel secondLabel;
    public UILabel thirdLabel;
    public UILabel fourthLabel;

    //备选词组按钮
    public GameObject firstButton;
    public GameObject secondButton;
    public GameObject thirdButton;
    public GameObject fourthButton;

    public UILabel questionLabel;
    public UILabel answerLabel;
    public UILabel scoreLabel;
    //生命条,5格
    public UIGrid lifeGrid;
    //进度条，16格
    public UIGrid scheduleGrid;
    //倒计时
    public UILabel timeLabel;

    //视频播放界面
    public UITexture movieTexture;
    //视频播放材质,（仅在真机上生效）
    public Material movieMat;
    /// <summary>
    /// True once movieMat has been put on movieTexture, so the material is assigned once per clip
    /// rather than every frame.
    /// </summary>
    private bool m_hasMaterial = false;


    //操作集合
    private string m_answerStr;
    private GameObject m_mainUiRoot;


    //暂停游戏、保存游戏
    public Action OnOptionClick;
    //点击答案
    public Action<string> OnAnswerClick;

    private void Awake() {
        // Main panel root, activated by RiseOptionUI.
        m_mainUiRoot = VeryFunnyUIController.self.MainUI;
    }

    //视频显示放在Update里
    private void Update() {
        // Polls the movie material each frame. The material is assigned once a clip, while mainTexture
        // is repointed every frame to the current _YTex.
        if (movieMat.GetTexture("_YTex") != null) {//准备播放
            if (!m_hasMaterial) {
                movieTexture.material = movieMat;
                m_hasMaterial = true;
            }
            movieTexture.mainTexture = movieMat.GetTexture("_YTex");
        }
        else {//释放资源
            // When _YTex is gone, the material is dropped and the flag cleared, so the next clip
            // assigns it again.
            movieTexture.material = null;
            m_hasMaterial = false;
        }
    }

    //设置血条
    public void SetLife(int life) {
        // Shows the first life children and hides the rest. For example, life 3 on a five-cell
        // grid keeps cells 0 to 2 and hides 3 and 4, and zero or less hides them all.
        if (lifeGrid) {
            GameObject go = null;
            var list = lifeGrid.GetChildList();
            for (int i = 0; i < list.Count; i++) {
                go = lifeGrid.GetChild(i).gameObject;
                if (i < life) {
                    go.SetActive(true);
                }
                else {
                    go.SetActive(false);
                }
               
            }
        }
        else {
            Debug.LogWarning("The life grid is null!");
        }
    }

    //设置进度
    public void SetSchedule(int schedule) {
        // Same pattern as SetLife but swaps sprites: with schedule 4, the first four cells use
        // progress_light and the rest progress_black.
        if (scheduleGrid) {

            UISprite sprite = null;
            var list = scheduleGrid.GetChildList();
            for (int i = 0; i < list.Count; i++) {
                sprite = scheduleGrid.GetChild(i).GetComponent<UISprite>();
                if (i < schedule) {
                    sprite.spriteName = "progress_light";
                }
                else {
                    sprite.spriteName = "progress_black";
                }
            }
        }
        else {
            Debug.LogWarning("The schedule grid is null!");
        }
    }

    //设置分数
    public void SetScore(int score) {
        if (scoreLabel) {
            // A score of 30 shows as x30.
            scoreLabel.text = "x" + score;
        }
        else {
            Debug.LogWarning("The score label is null!");
        }
    }

    //设置时间
    public void SetTime(float time) {
        if (timeLabel) {
            // The 00.00 format pads to two integer digits and rounds to two decimals, so 7.456
            // shows as 07.46.
            timeLabel.text = time.ToString("00.00");
        }
        else {
            Debug.LogWarning("The time label is null!");
        }
    }

    //设置题目
    public void SetQuestionText(string questionStr) {
        if (questionLabel) {
            questionLabel.text = questionStr;
        }
        else {
            Debug.LogWarning("The question label is null!");
        }
    }

    //题目置空
    public void ClearQuestionText() {
        if (questionLabel) {
            questionLabel.text = string.Empty;
        }
        else {
            Debug.LogWarning("The question label is null!");
        }
    }

    //设置回答正确后上方位置的回答选项
    public void SetAnswerText(string answerStr) {
        if (answerLabel) {
            answerLabel.text = answerStr;
        }
        else {
            Debug.LogWarning("The answer label is null!");
        }
    }

    //置空
    public void ClearAnswerText() {
        if (answerLabel) {
            answerLabel.text = string.Empty;
        }
        else {
            Debug.LogWarning("The answer label is null!");
        }
    }


    //所有选项设为不可见
    public void DisableAllOptions() {
        // Hidden buttons cannot be clicked, so no answers come in until EnableOption turns buttons
        // back on.
        firstButton.SetActive(false);
        secondButton.SetActive(false);
        thirdButton.SetActive(false);
        fourthButton.SetActive(false);
    }

    /// <summary>
    /// Maps the enum to its button in declaration order; GameController passes option indexes cast
    /// to this enum.
    /// </summary>
    public void EnableOption(AnswerType type) {
        GameObject go = null;
        switch (type) {
            case AnswerType.First:
                go = firstButton;
                break;
            case AnswerType.Second:
                go = secondButton;
                break;
            case AnswerType.Third:
                go = thirdButton;
                break;
            case AnswerType.Fourth:
                go = fourthButton;
                break;
            default:
                break;
        }

        go.SetActive(true);
    }


    //备选答案置空
    public void ClearAllOptionsText() {
        // Restores every option label to the default color, undoing the red that SetOptionsColor
        // sets for a wrong answer.
        firstLabel.color = new Color32(196, 254, 254, 255);
        secondLabel.color = new Color32(196, 254, 254, 255);
        thirdLabel.color = new Color32(196, 254, 254, 255);
        fourthLabel.color = new Color32(196, 254, 254, 255);

        firstLabel.text = string.Empty;
        secondLabel.text = string.Empty;
        thirdLabel.text = string.Empty;
        fourthLabel.text = string.Empty;

    }

    //设置备选Options
    public void SetOptionsText(AnswerType type, string answerStr) {
        UILabel label = null;
        switch (type) {
            case AnswerType.First:
                label = firstLabel;
                break;
            case AnswerType.Second:
                label = secondLabel;
                break;
            case AnswerType.Third:
                label = thirdLabel;
                break;
            case AnswerType.Fourth:
                label = fourthLabel;
                break;
            default:
                break;
        }

        if (label) {
            label.text = answerStr;
        }
        else {
            Debug.LogWarning("The argument is error.");
        }
    }

    //设置答案选项颜色
    public void SetOptionsColor(string optionStr) {

        // Compares trimmed texts, so every label whose text equals the chosen option turns red,
        // and none turns red if nothing matches.
        var answerStr = optionStr.Trim();

        if (answerStr.Equals(firstLabel.text.Trim())) {
            firstLabel.color = Color.red;
        }

        if (answerStr.Equals(secondLabel.text.Trim())) {
            secondLabel.color = Color.red;
        }

        if (answerStr.Equals(thirdLabel.text.Trim())) {
            thirdLabel.color = Color.red;
        }

        if (answerStr.Equals(fourthLabel.text.Trim())) {
            fourthLabel.color = Color.red;
        }
    }

    //保存暂停游戏界面
    public void RiseOptionUI() {
        //暂停
        if (OnOptionClick != null) {
            // Raised before the panel shows; GameController handles it with Pause.
            OnOptionClick();
        }

        m_mainUiRoot.SetActive(true);
    }

    //答题选项点击
    public void AnswerClick(UILabel label) {
        // This trimmed text is what GameController.Handle compares with the stored answer.
        m_answerStr = label.text.Trim();
        if (OnAnswerClick != null) {
            OnAnswerClick(m_answerStr);
        }
    }


}
