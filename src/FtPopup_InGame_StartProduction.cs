/*
 * Drives a scripted intro shown before a stage's waves begin: a banner slides in, a countdown
 * reads the remaining wave delay from the scene's StageWave timer each frame, and a closing banner
 * crosses the screen before the widgets hide. SetUpStart must run first to reset the phase flags
 * and park the widgets. StartAnimation then waits for the quiz and top UI, and each later phase is
 * a coroutine started from the previous phase's loop or tween callback. The flags in Production
 * gate those loops: each phase clears its own flag before setting the next one, and
 * ProductionAllComplete is raised when the last tween finishes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtPopup_InGame_StartProduction : JWindow_base
    {
        /// <summary>
        /// Scene widgets the sequence animates; Text_Timer carries the countdown until the final
        /// phase, where FakeTimer takes over the same text.
        /// </summary>
        [System.Serializable]
        public class NIcon
        {
            public RectTransform Background;
            public Image		Timer;
            public Text			Text_Timer;
            public Text         Text_Comment1;

            public Text         Text_Comment2;
            public RectTransform         GameStart;

            public Text FakeTimer;
        }

        /// <summary>
        /// Tuning values and the phase flags shared by the coroutines; start and end positions keep
        /// the resting y and shift x to either side.
        /// </summary>
        [System.Serializable]
        public class NProduction
        {
            /// <summary>
            /// Only its anchored position is read, as the spot the middle phase moves the half-size
            /// timer to.
            /// </summary>
            public RectTransform DstTimer;

            public Vector2 OriTimerPos = new Vector2( -408.3f, 140.7f );

            public Vector2	OriPos_Background = new Vector2( 0f, 88.5f );
            public Vector2	StartPos_Background = new Vector2( -1920f, 88.5f );
            public Vector2	EndPos_Background = new Vector2( 1920f, 88.5f );

            public Vector2	OriPos_GameStart = new Vector2(19.5f, 4.4f );
            public Vector2	StartPos_GameStart = new Vector2( -1387f, 4.4f );
            public Vector2	EndPos_GameStart = new Vector2( 1387f, 4.4f );

            /// <summary>
            /// BackgroundMoveTime and BackgroundMoveCurve apply only to the first slide-in; later
            /// background moves use TimerMoveTime with InOutExpo.
            /// </summary>
            public float    BackgroundMoveTime = 0.5f;
            public float	TimerMoveTime = 1f;
            public Ease		BackgroundMoveCurve = Ease.InExpo;



            /// <summary>
            /// Channels are written as 0–255 and divided by 255, so the normal colour is about
            /// (0.21, 0.39, 0.92, 1).
            /// </summary>
            public Color TimerTextNormalColor = new Color( 53f, 99f, 235f, 255f ) / 255f;
            public Color TimerTextWarnningColor = new Color( 235f, 59f, 53f, 255f ) / 255f;

            public string	Comment1 = "동안 문제를 풀고 타워를 건설해보아요!";
            public string	Comment2 = "잠시 후에 게임을 시작합니다!";
            /// <summary>
            /// Set once Comment1 finishes typing and cleared again by SetUpStart.
            /// </summary>
            public bool     CompleteSetUp;

            /// <summary>
            /// Loop gates for the three countdown phases in order; each phase clears its own flag
            /// before setting the next.
            /// </summary>
            public bool CheckSmallTimer;
            public bool CheckCommnet2;
            public bool	CheckEndAnimation;

            /// <summary>
            /// Marks the end of the whole sequence, after the closing banner and background fade
            /// finish.
            /// </summary>
            public bool ProductionAllComplete;
        }

        public NIcon	Icon = new NIcon();
        public NProduction Production = new NProduction();

        /// <summary>
        /// Resolved through the window manager singleton on each access rather than cached.
        /// </summary>
        public FtWindow_InGame InGame { get { return JSingleton<FtWindowManager>.Instance.InGame; } }

        public override void Awake()
        {
        }

        public override void OnEnable()
        {
        }

        public override void OnDisable()
        {
            base.OnDisable();
        }

        /// <summary>
        /// Must run before StartAnimation: it clears every phase flag, parks the background at
        /// StartPos_Background so the first tween slides it in, makes the timer image transparent
        /// and hides all texts and the closing banner.
        /// </summary>
        public void SetUpStart()
        {
            Production.CompleteSetUp = false;

            Production.CheckSmallTimer = false;
            Production.CheckCommnet2 = false;
            Production.CheckEndAnimation = false;

            Production.ProductionAllComplete = false;

            Icon.Background.anchoredPosition = Production.StartPos_Background;

            var color = Icon.Timer.color;
            color.a = 0f;
            Icon.Timer.color = color;

            Icon.Text_Timer.gameObject.SetActive( false );
            // Starts the countdown in the normal colour even if a previous run stopped after
            // switching to the warning colour.
            Icon.Text_Timer.color = Production.TimerTextNormalColor;

            Icon.FakeTimer.gameObject.SetActive( false );

            Icon.Text_Comment1.gameObject.SetActive( false );
            Icon.Text_Comment2.gameObject.SetActive( false );
            Icon.GameStart.gameObject.SetActive( false );
        }

        /// <summary>
        /// Polls once per frame until the quiz reports QuestStartComplete and the top UI is not
        /// playing, then builds a chain of tween callbacks and ends; the rest of the sequence runs
        /// in those callbacks and the coroutines they start.
        /// </summary>
        public IEnumerator StartAnimation()
        {
            bool check = true;

            // Restores size and place because the middle phase leaves the timer at half scale at
            // DstTimer.
            RectTransform timer = Icon.Timer.gameObject.GetComponent<RectTransform>();
            timer.localScale = new Vector3(1,1,1);
            timer.anchoredPosition = Production.OriTimerPos;


            Icon.Background.gameObject.SetActive( true );
            var image = Icon.Background.gameObject.GetComponent<Image>();
            // Forces the background opaque again, since the final phase fades this image to zero
            // alpha.
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
            Icon.Timer.gameObject.SetActive( true );


            while( check )
            {
                int prevTime = -999;

                if( InGame.Popup.Quiz.Production.QuestStartComplete == true && InGame.Popup.TopUI.Production.IsProductionPlaying == false )
                {
                    // With default times the chain is a 0.5 s slide-in, a 0.5 s fade of timer
                    // image and text, then 0.5 s of Comment1 typing, so the countdown phase starts
                    // about 1.5 s after the condition holds.
                    Icon.Background.DOAnchorPos( Production.OriPos_Background, Production.BackgroundMoveTime ).SetEase( Production.BackgroundMoveCurve ).OnComplete( () => {
                        Icon.Background.DOPunchAnchorPos( new Vector2( 10f, 0f ), 0.5f).SetEase(Ease.InOutExpo);
                        Icon.Timer.gameObject.SetActive( true );

                        var timerColor = Icon.Timer.color;
                        timerColor.a = 0f;
                        Icon.Timer.color = timerColor;
                        Icon.Timer.DOFade( 1f, 0.5f).SetEase( Ease.OutQuart );
                        Icon.Text_Timer.gameObject.SetActive( true );
                        // Remaining seconds are NextWaveStartTime minus the elapsed NextWaveTimer,
                        // read once here; e.g. 60 − 2.7 = 57.3 shows as 57.
                        float remainTime = (FtScene_InGame.Instance.StageWave.WSetting.NextWaveStartTime - FtScene_InGame.Instance.StageWave.WTimer.NextWaveTimer);
                        // prevTime starts at -999, so this first display always plays the count
                        // sound.
                        if (prevTime != (int) remainTime)
                        {
                            JSoundManager.Instance.PlayEffectSync("InGame_Count"); 
                        }

                        Icon.Text_Timer.text = string.Format( "{0}초", (int)(remainTime) );

                        prevTime = (int) remainTime;

                        Icon.Text_Timer.DOFade( 1f, 0.5f).SetEase( Ease.OutQuart ).OnComplete( () => {

                            Icon.Text_Comment1.gameObject.SetActive( true );
                            Icon.Text_Comment1.text = "";
                            Icon.Text_Comment1.DOText( Production.Comment1, 0.5f ).OnComplete( () =>  {


                                Production.CompleteSetUp = true;

                                Production.CheckSmallTimer = true;
                                // Passing the truncated second keeps the next phase from replaying
                                // the sound for the second already announced.
                                StartCoroutine( checkInnerAnimation_SmallTimer((int)remainTime) );

                                JSingleton<FtWindowManager>.Instance.FadeInOutPannel.gameObject.SetActive( false );
                                FtScene_InGame.Instance.InnerData.StartStage = true;
                                // On wave index 0 the game is paused and the help popup shown as
                                // soon as the intro text is done.
                                if(FtScene_InGame.Instance.StageWave.WState.CurrentWave == 0)
                                {
                                    

                                    InGame.OnGamePause();
                                    InGame.Popup.Help.gameObject.SetActive( true );
                                }
                                
                                 

                            } );

                        } );
                    } );

                    yield break;
                }

                yield return null;
            }

            yield return null;
        }

        /// <summary>
        /// Keeps the countdown text current each frame until the wave timer passes 3 seconds
        /// elapsed, then sends the timer to DstTimer at half scale, slides the background out and
        /// hands over to the Comment2 phase.
        /// </summary>
        public IEnumerator checkInnerAnimation_SmallTimer(int setTime)
        {
            int prevTime = setTime;
            while( Production.CheckSmallTimer )
            {
                float maxTime = FtScene_InGame.Instance.StageWave.WSetting.NextWaveStartTime;
                float elapsedTime = FtScene_InGame.Instance.StageWave.WTimer.NextWaveTimer;

                Icon.Text_Timer.text = string.Format( "{0}초", (int)(maxTime - elapsedTime) );

                // The sound follows changes in the displayed remaining seconds.
                if (prevTime != (int)(maxTime - elapsedTime))
                {
                    JSoundManager.Instance.PlayEffectSync("InGame_Count");
                    prevTime = (int)(maxTime - elapsedTime);
                }

                // Example: once NextWaveTimer reads 3.02, the timer and background tweens both
                // start and run for TimerMoveTime.
                if( elapsedTime > 3f )
                {
                    Production.CheckSmallTimer = false;
                    Production.CheckCommnet2 = true;

                    RectTransform rt = Icon.Timer.gameObject.GetComponent<RectTransform>();
                    rt.DOAnchorPos( Production.DstTimer.anchoredPosition, Production.TimerMoveTime ).SetEase( Ease.InOutExpo );
                    rt.DOScale( new Vector3( 0.5f, 0.5f, 0.5f ), Production.TimerMoveTime ).SetEase( Ease.InOutExpo );

                    Icon.Background.DOAnchorPos( Production.EndPos_Background, Production.TimerMoveTime ).SetEase( Ease.InOutExpo );

                    // CheckSmallTimer is already cleared and this loop ends at the yield break, so
                    // only one loop updates the text.
                    StartCoroutine( checkInnerAnimation_Comment2( (int)(maxTime - elapsedTime) ) );

                    yield break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Keeps the small timer ticking until fewer than 10 seconds remain, playing the sound on
        /// each new whole second.
        /// </summary>
        public IEnumerator checkInnerAnimation_Comment2( int setTime )
        {
            int prevTime = setTime;

            while( Production.CheckCommnet2 )
            {
                float maxTime = FtScene_InGame.Instance.StageWave.WSetting.NextWaveStartTime;
                float elapsedTime = FtScene_InGame.Instance.StageWave.WTimer.NextWaveTimer;

                Icon.Text_Timer.text = string.Format( "{0}초", (int)(maxTime - elapsedTime) );

                if (prevTime != (int)(maxTime - elapsedTime))
                {
                    JSoundManager.Instance.PlayEffectSync("InGame_Count");
                    prevTime = (int) (maxTime - elapsedTime);
                }

                // Example: NextWaveStartTime 60 and NextWaveTimer 50.5 leave 9.5, below 10, so the
                // warning starts and shows 9.
                if( maxTime - elapsedTime < 10f )
                {
                    Production.CheckCommnet2 = false;
                    Production.CheckEndAnimation = true;

                    Icon.Text_Timer.text = string.Format( "{0}초", (int)(maxTime - elapsedTime) );
                    // The warning colour lasts only while the timer returns; the callback below
                    // sets it back to normal once FakeTimer, also in the warning colour, is shown.
                    Icon.Text_Timer.color = Production.TimerTextWarnningColor;

                    RectTransform rt = Icon.Timer.gameObject.GetComponent<RectTransform>();
                    rt.DOAnchorPos( Production.OriTimerPos, Production.TimerMoveTime ).SetEase( Ease.InOutExpo );
                    rt.DOScale( Vector3.one, Production.TimerMoveTime ).SetEase( Ease.InOutExpo );

                    Icon.Text_Comment1.gameObject.SetActive( false  );
                    // The end phase starts only after this background slide completes, yet it
                    // receives the remaining time measured when the threshold was crossed.
                    Icon.Background.DOAnchorPos( Production.OriPos_Background, Production.TimerMoveTime ).SetEase( Ease.InOutExpo ).OnComplete( () => {
                        Icon.Text_Timer.color = Production.TimerTextNormalColor;

                        Icon.Text_Comment2.gameObject.SetActive( true );
                        Icon.Text_Comment2.text = "";
                        Icon.Text_Comment2.DOText( Production.Comment2, 0.5f );

                        

                        Icon.FakeTimer.gameObject.SetActive( true );
                        Icon.FakeTimer.color = Production.TimerTextWarnningColor;

                        StartCoroutine( checkInnerAnimation_EndAnimation(maxTime - elapsedTime));
                    } );

                    yield break;
                }

                yield return null;
            }

            yield return null;
        }

        /// <summary>
        /// Shakes the timer, mirrors the countdown into FakeTimer each frame, and once
        /// NextWaveTimer reads below 1 plays the closing banner and hides the widgets.
        /// </summary>
        public IEnumerator checkInnerAnimation_EndAnimation(float duration)
        {
            RectTransform rt = Icon.Timer.gameObject.GetComponent<RectTransform>();

            // The shake length is duration truncated to whole seconds, e.g. 9.5 gives a 9 second
            // shake with 10 vibrations.
            rt.DOPunchRotation(new Vector3(0, 0, 10), (int)duration, 10).SetEase(Ease.InExpo);

            float prevTime = duration;
            while( Production.CheckEndAnimation )
            {
                float maxTime = FtScene_InGame.Instance.StageWave.WSetting.NextWaveStartTime;
                float elapsedTime = FtScene_InGame.Instance.StageWave.WTimer.NextWaveTimer;

                // Repeated every frame so the real countdown stays hidden while FakeTimer shows
                // the value.
                Icon.Text_Timer.gameObject.SetActive( false );
                Icon.FakeTimer.gameObject.SetActive( true );
                Icon.FakeTimer.text = string.Format( "{0}초", (int)(maxTime - elapsedTime) );

                
                // No count sound for the last displayed seconds 1 and 0; going from 3 to 2 ticks,
                // from 2 to 1 does not.
                if (prevTime != (int)(maxTime - elapsedTime) && (int)(maxTime - elapsedTime) > 1)
                {
                    JSoundManager.Instance.PlayEffectSync("InGame_Count"); 
                    prevTime = (int)(maxTime - elapsedTime);
                }

                if ( elapsedTime < 1.0f )
                {
                    // Kills every tween targeting the timer transform, which stops the shake, and
                    // zeroes the rotation because a killed punch leaves it mid-swing.
                    DG.Tweening.DOTween.Kill(rt);
                    rt.localEulerAngles = Vector3.zero;
                    Icon.FakeTimer.gameObject.SetActive( false );

                    Icon.Timer.DOFade( 0f, 1f).SetEase( Ease.InCubic );
                    Icon.Text_Comment2.gameObject.SetActive( false );
                    Icon.GameStart.gameObject.SetActive( true );
                    Icon.GameStart.anchoredPosition = Production.StartPos_GameStart;
                    
                    JSoundManager.Instance.PlayEffectSync("InGame_GameStart");

                    // Closing banner: 0.5 s slide in, 0.5 s punch, 0.5 s wait, 0.5 s slide out,
                    // then a 0.3 s background fade, about 2.3 s in total, while the timer image
                    // fades out over 1 s.
                    Icon.GameStart.DOAnchorPos(Production.OriPos_GameStart, 0.5f).SetEase(Ease.InExpo).OnComplete(() =>
                    {
                        Icon.GameStart.DOPunchAnchorPos(new Vector2(10f, 0f), 0.5f).SetEase(Ease.InOutExpo).OnComplete(() =>
                        {
                            Icon.GameStart.DOAnchorPos(Production.EndPos_GameStart, 0.5f).SetDelay(0.5f).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                Icon.Background.gameObject.GetComponent<Image>().DOFade( 0f, 0.3f ).OnComplete( () =>  {
                                    Icon.GameStart.gameObject.SetActive( false );

                                    Icon.Background.gameObject.SetActive( false );
                                    Icon.Timer.gameObject.SetActive( false );

                                    // The loop already returned at its yield break, so clearing
                                    // the flag here only records the finished state alongside
                                    // ProductionAllComplete.
                                    Production.CheckEndAnimation = false;
                                    Production.ProductionAllComplete = true;
                                } );
                            });
                        });
                    });

                    yield break;
                }

                yield return null;
            }

            yield return null;
        }
    }
}
