using UnityEngine;
/// <summary>
/// This is a control class for all model. 
/// This class is responsible for initialize and handle motion of model.
/// </summary>
public class ModelController : MonoBehaviour {
    /// <summary>
    /// This enum is used to express type of motion, 
    /// all these statement should be same as animation clip name in animation component 
    /// delay 
    /// </summary>
    public enum Motions { StartWormhole, OpenNextWormhole, Exactitude, Mistake, Over, Idle, Speed,Successful };

    public enum Gend { GIRL, BOY }
    public GameObject BOY;
    public GameObject GIRL;

    public float startWormhole_delay_time;
    private float wormhole_loop_time;     /* This variable is used to calculate the time of the animation loop. */
    private bool isLoopStartWormhole;     /* This variable is used determine whether the model is looping, 
													 true: play animation(StartWormhole) */
    private Motions currentMotion = Motions.StartWormhole;
    public Animation BoyAnim;
    public Animation GirlAnim;

    /* current wormhole's type of motion, each type of number representative type of motion */
    private int motionVernier = 0;
    /// <summary>
    /// Null means nothing has been played since InitModel, and Resume then skips restoring a pose.
    /// </summary>
    private string currentAnimatinClipName;/* current animatin clip name, when pause model and resume. 
                                             It will be used to keep model's pose. */

    private float animationPauseTime = -1f;

    public int StepEnum {
        get { return motionVernier; }
        private set
        {
            // Values outside 1..typeOfMotion are ignored silently, so the previous value stays.
            if (value <= typeOfMotion && value >= 1)
            {
                motionVernier = value;
            }
        }
    }

    /// <summary>
    /// The start wormhole is delay (start_wormhole_delay), this var used to determine whether
    /// missing delay time count down to close.
    /// </summary>
    private bool isStartCrossWormHole = false;
    private float startWormholeTimeCount;

    /// <summary>
    /// Clip variants per motion; clips "_1" to "_3" must exist for each motion played through
    /// getAnimationClipName.
    /// </summary>
    private int typeOfMotion = 3;
    private Gend gend = Gend.BOY;

    /// <summary>
    /// the parameter is all model name
    /// </summary>
    /// <param name="mot"></param>
    /// <returns></returns>
    protected string getAnimationClipName(Motions mot)

    {
        // Builds names such as "Mistake_2"; each clip named this way must exist on the Animation
        // component, with suffixes 1 to typeOfMotion.
        return mot.ToString() + "_" + RandomMotion();
    }

    /// <summary>
    /// Random the motion of current type
    /// </summary>
    /// <returns>A random number from 1 to the number of motions of one type</returns>
    public int RandomMotion()
    {
        // Unity's int Random.Range excludes the upper bound, so the +1 makes typeOfMotion
        // reachable: with 3 the result is 1, 2 or 3.
        return Random.Range(1, typeOfMotion + 1);
    }

    // Use this for initialization
    void Awake()
    {
        Initialze();
    }

    /**
	 * Show or hide the current model.
	 **/
    public void ShowModel(bool showType)
    {
        this.gameObject.SetActive(showType);
    }

    private void initGend()
    {
        switch (gend)
        {
            case Gend.BOY:
                BOY.SetActive(true);
                GIRL.SetActive(false);
                break;
            case Gend.GIRL:
                BOY.SetActive(false);
                GIRL.SetActive(true);
                break;
            default:
                Debug.Log("Got wrong gend enum");
                break;
        }
    }

    private void Initialze()
    {
    }
    // Use this for initialization
    void Start()
    {
        initGend();
    }

    private void Update()
    {
        wormHoleTimer();
        KeyMonitor();
    }

    public void InitModel()
    {
        currentAnimatinClipName = null;
        isLoopStartWormhole = false;
        isStartCrossWormHole = false;
        switch (gend)
        {
            case Gend.BOY:
                // Rewinding, sampling and stopping leaves the model posed on the first frame of
                // Idle_1 without it playing on.
                BoyAnim["Idle_1"].time = 0;
                BoyAnim.Play("Idle_1");
                BoyAnim.Sample();
                BoyAnim.Stop();
                break;
            case Gend.GIRL:
                GirlAnim["Idle_1"].time = 0;
                GirlAnim.Play("Idle_1");
                GirlAnim.Sample();
                GirlAnim.Stop();
                break;
        }
    }

    private void wormHoleTimer()
    {
        //Control the animation loop time
        if (isLoopStartWormhole)
        {
            switch (currentMotion)
            {
                case Motions.StartWormhole:
                    //only loop animation(StartWormhole). loop time = wormhole_loop_time - start_wormhole_delay
                    if (wormhole_loop_time - startWormhole_delay_time >= 0)
                    {
                        wormhole_loop_time -= Time.deltaTime;
                    }
                    else
                    {
                        stopWormHoleLoop();
                        isLoopStartWormhole = false;
                    }
                    break;

                case Motions.OpenNextWormhole:
                    if (wormhole_loop_time >= 0)
                    {
                        wormhole_loop_time -= Time.deltaTime;
                    }
                    else
                    {
                        stopWormHoleLoop();
                        isLoopStartWormhole = false;
                    }
                    break;
            }

        }

        /* when player request cross wormhole, clip animation will be start, 
        * ,after missing delay time child timer will start. 
        */
        if (isStartCrossWormHole)
        {
            // Counts down the start delay first; only when it goes below zero does the wormhole
            // loop start, and the StartWormhole branch above then runs.
            if (startWormholeTimeCount >= 0)
            {
                startWormholeTimeCount -= Time.deltaTime;
            }
            else
            {
                isLoopStartWormhole = true;
                isStartCrossWormHole = false;
                // WormHoleLoop sets isLoopStartWormhole again, so the assignment above only
                // matters if gend matches neither case.
                WormHoleLoop();
            }
        }

    }

    /// <summary>
    /// Switch the gend from girl to boy, vice versa
    /// </summary>
    public void SwithGend()
    {
        // Unlike SetGend, this flips both the field and the active objects at once.
        switch (gend)
        {
            case Gend.BOY:
                gend = Gend.GIRL;
                BOY.SetActive(false);
                GIRL.SetActive(true);
                break;
            case Gend.GIRL:
                gend = Gend.BOY;
                BOY.SetActive(true);
                GIRL.SetActive(false);
                break;
        }
    }

    public void SetGend(Gend newGend)
    {
        this.gend = newGend;
        initGend();
    }

    public Gend GetGend()
    {
        return this.gend;
    }

    /// <summary>
    /// controlling the model animation.
    /// </summary>
    /// <param name="anim">Animation component</param>
    /// <param name="motion">current animation</param>
    /// <param name="duration">if current animation need loop, duration parameter will be used to control loop time</param>
    private void animationRouteSwith(Animation anim, Motions motion, float duration = 0)
    {
        currentMotion = motion;
        switch (motion)
        {
            /* If model is idle, then cross this animation */
            case Motions.Idle:
                // Queued so the idle clip waits for the current clip to finish instead of cutting
                // it.
                anim.CrossFadeQueued(currentAnimatinClipName = getAnimationClipName(motion));
                break;

            /* If request is start wormhole , then start the wormholeTimer. */
            case Motions.StartWormhole:
                // No clip starts here; Update plays the wormhole clips after
                // startWormhole_delay_time has run down.
                wormhole_loop_time = duration;
                startWormholeTimeCount = startWormhole_delay_time;
                isStartCrossWormHole = true;
                break;

            /* If one of mediator is cross the wormhole, loop the wormhole animation */
            case Motions.OpenNextWormhole:
                wormhole_loop_time = duration;
                WormHoleLoop();
                break;
            default:
                //Play the aniamtion have not played this is playing , otherwise cross the animation
                if (!anim.isPlaying)
                {
                    anim.Play(currentAnimatinClipName = getAnimationClipName(motion));
                }
                else
                {
                    anim.CrossFade(currentAnimatinClipName = getAnimationClipName(motion));
                }
                Debug.Log(currentAnimatinClipName);
                break;
        }
    }

    private void WormHoleLoop()
    {
        switch (gend)
        {
            case Gend.BOY:
                startWormmHole_Loop(BoyAnim, wormhole_loop_time);
                break;
            case Gend.GIRL:
                startWormmHole_Loop(GirlAnim, wormhole_loop_time);
                break;
        }

    }

    /* start_wormhole :fade in("Wormhole_B"); 
    * fadein then loop("Wormhole_M");
    * loop then end("Wormhole_L");
    */
    private void startWormmHole_Loop(Animation anim, float duration)
    {
        // Both calls are queued: the "_B" intro plays first, then "_M" fades in over duration
        // seconds.
        anim.PlayQueued(currentAnimatinClipName = "Wormhole_B");
        anim.CrossFadeQueued(currentAnimatinClipName = "Wormhole_M", duration);
        // wormHoleTimer counts wormhole_loop_time down from here and ends the loop with
        // "Wormhole_L".
        isLoopStartWormhole = true;
    }

    /* stop WormHole Loop. */
    private void stopWormHoleLoop()
    {
        isLoopStartWormhole = false;
        /* reset wormhole_loop_time value to zero */
        wormhole_loop_time = 0;

        switch (gend)
        {
            case Gend.BOY:
                BoyAnim.CrossFade(currentAnimatinClipName = "Wormhole_L");//stop animation("Wormhole_M")	
                break;
            case Gend.GIRL:
                GirlAnim.CrossFade(currentAnimatinClipName = "Wormhole_L");//stop animation("Wormhole_M")	
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Play animation for zC model, only play one animation clip at a time.
    /// If Play function invoke and have any clip of animation of current model 
    /// on playing, the clip which is on playing will stop, and then start new clip.
    /// </summary>
    /// <param name="gend">model's gend</param>
    /// <param name="motion">clip name, String type </param>
    /// <param name="duration">playing time</param>
    public void PlayAnimation(Gend gend, Motions motion, float duration = 0)
    {
        switch (gend)
        {
            case Gend.BOY:
                animationRouteSwith(BoyAnim, motion, duration);
                break;
            case Gend.GIRL:
                animationRouteSwith(GirlAnim, motion, duration);
                break;
        }
    }

    /// <summary>
    /// This function is used to pause animation. 
    /// When animation paused, animation will stop timer and pause at this moment
    /// </summary>
    public void Stop()
    {
        if (isStartCrossWormHole)
        {
            isStartCrossWormHole = false;
        }

        if (isLoopStartWormhole)
        {
            isLoopStartWormhole = false;
        }

        // Only the playing model records its time; if neither is playing, animationPauseTime keeps
        // its old value.
        if (BoyAnim.isPlaying)
        {
            animationPauseTime = BoyAnim[currentAnimatinClipName].time;
            BoyAnim.Stop();
        }
        if (GirlAnim.isPlaying)
        {
            animationPauseTime = GirlAnim[currentAnimatinClipName].time;
            GirlAnim.Stop();
        }
    }

    /// <summary>
    /// This function is used to resume animation. 
    /// </summary>
    public void Resume()
    {
        // Restarts the loop timer only for a wormhole loop that Stop cut short: stopWormHoleLoop
        // zeroes wormhole_loop_time when a loop ends.
        if (!isLoopStartWormhole && wormhole_loop_time != 0)
        {
            isLoopStartWormhole = true;
        }

        if (!isStartCrossWormHole && startWormholeTimeCount > 0)
        {
            isStartCrossWormHole = true;
        }


        if (gend == Gend.BOY && currentAnimatinClipName != null && animationPauseTime >= 0)
        {
            // The clip resumes from the time Stop recorded; when Stop saw nothing playing, it
            // stays stopped.
            BoyAnim[currentAnimatinClipName].time = animationPauseTime;
            BoyAnim.Play(currentAnimatinClipName);
            animationPauseTime = -1f;
        }

        if (gend == Gend.GIRL && currentAnimatinClipName != null && animationPauseTime >= 0)
        {
            GirlAnim[currentAnimatinClipName].time = animationPauseTime;
            GirlAnim.Play(currentAnimatinClipName);
            animationPauseTime = -1f;
        }
    }

    /// <summary>
    /// Number keys trigger each motion, and B and G both toggle the figure.
    /// </summary>
    private void KeyMonitor()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            PlayAnimation(gend, Motions.Exactitude);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            PlayAnimation(gend, Motions.Mistake);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            PlayAnimation(gend, Motions.Over);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            PlayAnimation(gend, Motions.Speed);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            PlayAnimation(gend, Motions.Successful);
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            PlayAnimation(gend, Motions.Idle);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            SwithGend();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            SwithGend();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            (gend == Gend.BOY ? BoyAnim : GirlAnim).CrossFade("Wormhole_L");
        }
    }


}
