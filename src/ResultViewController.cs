/*
 * Drives the result panel shown after a run as a per-frame state machine. Show stores the home
 * callback, parks the panel above the screen and starts at SAVE_USER_DATA_INIT; Update then walks
 * through setup, a slide-in, counting rows, rank and heart animations, screenshot capture, an
 * optional review prompt and analytics sends until FINISH. The home, share and Facebook handlers
 * do nothing before FINISH. Leaving goes through OnClickHomeButton and GotoHome, which may open a
 * tutorial dialog or an interstitial ad. When an ad is shown, its close callback sets a flag that
 * the tail of Update polls, together with focus and pause state, before fading out and invoking
 * the home callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultViewController : MonoBehaviour {
    /// <summary>
    /// States mostly come in INIT/LOOP pairs: an INIT state does one-shot setup on a single frame
    /// and moves on, and its LOOP state either waits on a condition or advances on its first frame.
    /// </summary>
    public enum STATE {
        NONE,
        SAVE_USER_DATA_INIT,
        SAVE_USER_DATA_LOOP,
        SHOW_PARAM_INIT,
        SHOW_PARAM_LOOP,
        SHOW_RESULT_INIT,
        SHOW_RESULT_LOOP,
        VALUE_COUNT_INIT,
        VALUE_COUNT_LOOP,
        SHOW_RANK_INIT,
        SHOW_RANK_LOOP,
        SHOW_HEART_INIT,
        SHOW_HEART_LOOP,
        SAVE_SCREEN_SHOT_INIT,
        SAVE_SCREEN_SHOT_LOOP,
        SHOW_REVIEW_INIT,
        SHOW_REVIEW_LOOP,
        SEND_KPI_INIT,
        SEND_KPI_LOOP,
        FINISH
    }

    /// <summary>
    /// The panel starts 1200 units above its resting place and slides down to y = 0 during
    /// SHOW_RESULT_LOOP.
    /// </summary>
    private readonly Vector3 START_POSITION = new Vector3(0f, 1200f, 0f);

    [SerializeField] private GameObject m_OkButton;
    [SerializeField] private GameObject m_SnsButton;
    [SerializeField] private GameObject m_EveryPlayShareButton;

    [SerializeField] private ResultListObject m_ContinueObject;
    [SerializeField] private ResultListObject m_ScoreObject;
    [SerializeField] private ResultListObject m_StageObject;
    /// <summary>
    /// Each entry is paired by index with the item id list built in SHOW_PARAM_INIT.
    /// </summary>
    [SerializeField] private ResultGimicObject[] m_ResultUsedGimicObjects;
    [SerializeField] private ResultRankObject m_RankObject;
    [SerializeField] private ResultHeartObject m_HeartObject1;
    [SerializeField] private ResultHeartObject m_HeartObject2;
    [SerializeField] private ResultNoContinueObject m_NoContinueObject;

    [SerializeField] private RawImage m_IconImage;
    [SerializeField] private Text m_IconText;

    /// <summary>
    /// Set in Init, so Init must run before Show, which writes to it.
    /// </summary>
    private Transform m_CacheTransform;
    private Action m_CallbackHome;
    /// <summary>
    /// Set by the close callback of whichever interstitial was shown, from either AdmobManager or
    /// TapjoyManager; the tail of Update polls it to finish the trip home.
    /// </summary>
    private bool m_IsAdmobShow = false;
    /// <summary>
    /// Together with m_IsFocus, this holds back the return home while the app is still paused after
    /// an ad.
    /// </summary>
    private bool m_IsPause = false;
    private bool m_IsFocus = true;
    /// <summary>
    /// Gates OnApplicationFocus and OnApplicationPause, so focus changes are recorded only after
    /// GotoHome has started the ad flow.
    /// </summary>
    private bool m_IsShowInterstitial = false;
    /// <summary>
    /// Set when a TapjoyManager interstitial was shown; a later GotoHome call then skips the ad
    /// logic and fades straight home.
    /// </summary>
    private bool m_IsTapjoyShowInterstitial = false;

    private STATE m_State;
    /// <summary>
    /// Animation progress from 0 to 1 for the slide-in.
    /// </summary>
    private float m_Ratio;

    private bool m_IsClickButton = false;
    private Action m_CallbackTutorialStart;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(Action callbackTutorialStart) {
        // Stored for the tutorial dialog's accept action in OnClickHomeButton.
        m_CallbackTutorialStart = callbackTutorialStart;
        // Starts inactive; Unity does not call Update on an inactive object, so the state machine
        // is idle until Show activates it.
        gameObject.SetActive(false);
        m_CacheTransform = transform;
        Debug.Log("Created ResultData");
    }

    /// <summary>
    /// ステート変更
    /// </summary>
    /// <param name="state">チェンジステート</param>
    private void ChangeState(STATE state) {
        m_State = state;
    }

    /// <summary>
    /// 表示中かどうか
    /// </summary>
    /// <returns>表示中かどうか</returns>
    public bool IsShow() {
        // Reflects only this object's own active flag, not whether its parents are active.
        return gameObject.activeSelf;
    }

    /// <summary>
    /// アプリケーションがフォーカスされているかどうか
    /// </summary>
    /// <param name="focus">アプリケーションがフォーカスされているかどうか</param>
    private void OnApplicationFocus(bool focus) {
        // Ignored until an interstitial may be on screen, so focus changes during the result
        // animations cannot block the return home.
        if (!m_IsShowInterstitial) {
            return;
        }

        m_IsFocus = focus;
    }

    /// <summary>
    /// アプリケーションがポーズ状態であるかどうか
    /// </summary>
    /// <param name="pause">アプリケーションがポーズ状態であるかどうか</param>
    private void OnApplicationPause(bool pause) {
        if (!m_IsShowInterstitial) {
            return;
        }

        // Cleared again by the tail of Update or by GotoHome.
        m_IsPause = pause;
    }

    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="callbackHome">ゲームに戻れる処理のコールバック</param>
    public void Show(Action callbackHome) {
        // Kept for the fade callbacks in Update and GotoHome, which skip the call if it is null.
        m_CallbackHome = callbackHome;
        // Reset on each Show so flags from an earlier result screen do not trigger an early return
        // home.
        m_IsAdmobShow = false;
        m_IsTapjoyShowInterstitial = false;

        Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.RESULT);

        // The back key routes to OnClickHomeButton, which ignores presses until the state reaches
        // FINISH.
        Singleton<GameSystem>.Instance.PushBackKeyCallback(() => { OnClickHomeButton(); });

        //座標
        m_CacheTransform.localPosition = START_POSITION;
        // Activating the object starts Update; the state set next is picked up on the following
        // frame.
        gameObject.SetActive(true);

        ChangeState(STATE.SAVE_USER_DATA_INIT);
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// アップデート
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            ChangeState(STATE.SHOW_PARAM_INIT);
        }

        //切り替え
        switch (m_State) {
            // Reports the run's elapsed game time, with the fraction dropped by the int cast.
            case STATE.SAVE_USER_DATA_INIT :
                m_IsClickButton = false;
                Singleton<TapjoyManager>.Instance.Tracking(
                    "play_time",
                    "play_time-result",
                    null,
                    null,
                    (int)Singleton<GameSystem>.Instance.GetGameElapseTime()
                );
                ChangeState(STATE.SAVE_USER_DATA_LOOP);
                break;

            case STATE.SAVE_USER_DATA_LOOP :
                // No save work happens here; the state passes on one frame later.
                ChangeState(STATE.SHOW_PARAM_INIT);
                break;

            case STATE.SHOW_PARAM_INIT:
                // The rank object is initialised here, before GetResultIconId below reads its
                // rank.
                m_RankObject.Init();
                m_HeartObject1.Init();
                m_HeartObject2.Init();
                m_NoContinueObject.Init();

                // The continue row is hidden entirely when the run used no continues.
                m_ContinueObject.gameObject.SetActive(Singleton<GameSystem>.Instance.GetGameRecordData().GetContinueTotalCount() != 0);

                m_ContinueObject.Init();
                m_ScoreObject.Init();
                m_StageObject.Init();

                //初期値
                m_ContinueObject.Setup("CONTINUE", 0);
                m_ScoreObject.Setup("SCORE", 0);
                m_ScoreObject.SetNewRecord(Singleton<GameSystem>.Instance.GetGameRecordData().IsNewRecordScore());
                m_StageObject.Setup("STAGE", 0);
                m_StageObject.SetNewRecord(Singleton<GameSystem>.Instance.GetGameRecordData().IsNewRecordStage());

                // EveryPlay
                if (Singleton<EveryplayManager>.Instance.IsRecordingFinished()) {
                    m_EveryPlayShareButton.SetActive(true);
                } else {
                    m_EveryPlayShareButton.SetActive(false);
                }

                //アイテム効果回数の表示設定
                GameRecordData gameRecordData = Singleton<GameSystem>.Instance.GetGameRecordData();
                // The ids are paired by index with m_ResultUsedGimicObjects, so the serialized
                // array holds at most four entries; the same ids carry the labels ladder, dog,
                // banana and spring in the KPI sends below.
                int[] idList = {
                    101,
                    102,
                    104,
                    103
                };
                for (int i = 0; i < m_ResultUsedGimicObjects.Length; i++) {
                    m_ResultUsedGimicObjects[i].Init(idList[i], gameRecordData.GetUseGimicTotalCount(idList[i]));
                }

                // Picks one icon at random from every id the run qualifies for.
                int id = GetResultIconId();
                m_IconImage.texture = null;
                m_IconImage.texture = Singleton<ResourceManager>.Instance.LoadResultIconTexture(id);

                // The text key is built from the icon id, for example id 3 gives
                // "RESULT_ICON_MESSAGE_3".
                string key = string.Format("RESULT_ICON_MESSAGE_{0}", id);
                m_IconText.text = MasterData.TextResources.GetByKey(key);
                m_IconText.font = Singleton<ResourceManager>.Instance.GetFont();

                ChangeState(STATE.SHOW_PARAM_LOOP);
                break;

            case STATE.SHOW_PARAM_LOOP:
                // Holds the panel still while the continue dialog is open and resumes once it
                // closes.
                if (Singleton<DialogManager>.Instance.ContinueDialog.IsShow()) {
                    break;
                }
                ChangeState(STATE.SHOW_RESULT_INIT);
                break;

            case STATE.SHOW_RESULT_INIT:
                // Resets progress so each Show replays the slide-in from the top.
                m_Ratio = 0f;
                ChangeState(STATE.SHOW_RESULT_LOOP);
                break;

            case STATE.SHOW_RESULT_LOOP:
                // Progress grows by twice the frame time, so the slide lasts about half a second;
                // at 60 fps each frame adds about 0.033 and 1 is reached after roughly 30 frames.
                m_Ratio = m_Ratio + Time.deltaTime * 2f;
                if (m_Ratio >= 1f) {
                    // Clamped so the final frame lands exactly at y = 0 before moving on.
                    m_Ratio = 1f;
                    ChangeState(STATE.VALUE_COUNT_INIT);
                }
                // An ease-out-back curve moves y from 1200 toward 0 as the ratio goes from 0 to 1.
                float y = Util.Lerp.EaseOutBack(m_Ratio, START_POSITION.y, 0f);
                m_CacheTransform.localPosition = new Vector3(0f, y, 0f);
                break;

            case STATE.VALUE_COUNT_INIT:
                int continueCount = Singleton<GameSystem>.Instance.GetGameRecordData().GetContinueTotalCount();

                // A run without continues plays the no-continue animation instead.
                if (continueCount == 0) {
                    m_NoContinueObject.StartAnimation();
                }

                // The continue row shows the full count; the clamp below affects only the score
                // deduction.
                m_ContinueObject.Setup("CONTINUE", continueCount);
                
                // At most 99 is taken off the score, so with a score of 5 and 120 continues the
                // deduction is 99, 5 - 99 is negative, and the score shown is 0.
                if (continueCount >= 100) {
                    continueCount = 99;
                }
                int score = Singleton<ViewControllerManager>.Instance.ScoreViewController.GetScore() - continueCount;
                if (score < 0) {
                    score = 0;
                }
                m_ScoreObject.Setup("SCORE", score);

                // The stage row shows the current total stage number.
                m_StageObject.Setup("STAGE", Singleton<StageManager>.Instance.GetCurrentTotalStageNum());
                ChangeState(STATE.VALUE_COUNT_LOOP);
                break;

            case STATE.VALUE_COUNT_LOOP :
                // All three rows must finish counting before the rank appears; each is checked
                // again every frame until then.
                if (!m_ContinueObject.IsFinishCounting()) {
                    break;
                }
                if (!m_ScoreObject.IsFinishCounting()) {
                    break;
                }
                if (!m_StageObject.IsFinishCounting()) {
                    break;
                }
                ChangeState(STATE.SHOW_RANK_INIT);
                break;

            case STATE.SHOW_RANK_INIT:
                m_RankObject.StartAnimation();
                ChangeState(STATE.SHOW_RANK_LOOP);
                break;

            case STATE.SHOW_RANK_LOOP:
                // Polled every frame until the rank animation reports done.
                if (!m_RankObject.IsFinished()) {
                    break;
                }
                ChangeState(STATE.SHOW_HEART_INIT);
                break;

            case STATE.SHOW_HEART_INIT:
                int spawnCount = Singleton<GameSystem>.Instance.GetGameRecordData().GetAllySpawnCount();
                int npcDeadCount = Singleton<GameSystem>.Instance.GetGameRecordData().GetNpcDeadCount(101);
                // Hearts play only when at least six allies spawned and no NPC with id 101 died; a
                // run with 5 spawns, or with any such death, goes straight to the screenshot.
                if (spawnCount < 6) {
                    ChangeState(STATE.SAVE_SCREEN_SHOT_INIT);
                } else if (npcDeadCount != 0) {
                    ChangeState(STATE.SAVE_SCREEN_SHOT_INIT);
                } else {
                    // The two hearts get different parameter pairs, so their animations differ.
                    m_HeartObject1.StartAnimation(2.5f, 3f);
                    m_HeartObject2.StartAnimation(1.8f, 2f);
                    ChangeState(STATE.SHOW_HEART_LOOP);
                }
                break;

            case STATE.SHOW_HEART_LOOP:
                // Both hearts must finish before moving on.
                if (!m_HeartObject1.IsFinished() || !m_HeartObject2.IsFinished()) {
                    break;
                }
                ChangeState(STATE.SAVE_SCREEN_SHOT_INIT);
                break;

            case STATE.SAVE_SCREEN_SHOT_INIT:
                // The name is created first so that both Get calls below and the share handler
                // refer to the same file.
                Singleton<GameSystem>.Instance.CreateScreenShotFileName();
                // Unity writes the capture at the end of the frame, so the finished result panel
                // is what gets saved.
                Application.CaptureScreenshot(Singleton<GameSystem>.Instance.GetScreenShotFileName());
                // A new best score also saves a second capture under the new-record name.
                if (Singleton<GameSystem>.Instance.GetGameRecordData().IsNewRecordScore()) {
                    Application.CaptureScreenshot(Singleton<GameSystem>.Instance.GetScreenShotFileNameForNewRecord());
                }
                ChangeState(STATE.SAVE_SCREEN_SHOT_LOOP);
                break;

            case STATE.SAVE_SCREEN_SHOT_LOOP:
                ChangeState(STATE.SHOW_REVIEW_INIT);
                break;

            case STATE.SHOW_REVIEW_INIT:
                // The review dialog opens without blocking; the state machine carries on to the
                // KPI sends on the next frame.
                if (IsShowReview()) {
                    ShowReviewDialog();
                }
                ChangeState(STATE.SEND_KPI_INIT);
                break;

            case STATE.SEND_KPI_INIT :
                GameRecordData kpiRecordData = Singleton<GameSystem>.Instance.GetGameRecordData();
                Singleton<TapjoyManager>.Instance.Tracking(
                    "video",
                    "video-rec",
                    kpiRecordData.GetRecordingCount()
                );

                // Fast-forward time is sent as a whole number, with the fraction dropped by the
                // int cast.
                Singleton<TapjoyManager>.Instance.Tracking(
                    "stage",
                    "stage-speed_up",
                    string.Empty,
                    string.Empty,
                    "time",
                    (int)kpiRecordData.GetFastForwardTime(),
                    "count",
                    kpiRecordData.GetFastForwardCount()
                );

                // Each of the four item ids is reported only when its delete count is non-zero,
                // under the label tied to that id.
                int count = kpiRecordData.GetDeleteGimicCount(101);
                if (count != 0) {
                    Singleton<TapjoyManager>.Instance.Tracking(
                        "use_item_destroy",
                        "use_item_destroy",
                        string.Empty,
                        string.Empty,
                        "ladder",
                        count
                    );
                }
                count = kpiRecordData.GetDeleteGimicCount(102);
                if (count != 0) {
                    Singleton<TapjoyManager>.Instance.Tracking(
                        "use_item_destroy",
                        "use_item_destroy",
                        string.Empty,
                        string.Empty,
                        "dog",
                        count
                    );
                }
                count = kpiRecordData.GetDeleteGimicCount(103);
                if (count != 0) {
                    Singleton<TapjoyManager>.Instance.Tracking(
                        "use_item_destroy",
                        "use_item_destroy",
                        string.Empty,
                        string.Empty,
                        "spring",
                        count
                    );
                }
                count = kpiRecordData.GetDeleteGimicCount(104);
                if (count != 0) {
                    Singleton<TapjoyManager>.Instance.Tracking(
                        "use_item_destroy",
                        "use_item_destroy",
                        string.Empty,
                        string.Empty,
                        "banana",
                        count
                    );
                }

                // The score is sent once per result screen, on this frame.
                Singleton<ViewControllerManager>.Instance.ScoreViewController.SendScore();

                ChangeState(STATE.SEND_KPI_LOOP);
                break;

            case STATE.SEND_KPI_LOOP :
                // FINISH has no case in the switch, so the state machine idles and the button
                // handlers become active.
                ChangeState(STATE.FINISH);
                break;
        }

        // This tail runs every frame in every state, but does nothing until an interstitial's
        // close callback has set the flag.
        if (!m_IsAdmobShow) {
            return;
        }

        if (!Application.isPlaying) {
            return;
        }

        // Waits until the app has focus again and is no longer paused after the ad.
        if (!m_IsFocus) {
            return;
        }

        if (m_IsPause) {
            return;
        }

        // Resumes the music that GotoHome stopped before showing the ad.
        Singleton<SoundManager>.Instance.PlayBGM();

        // Cleared at once so the fade and home callback fire only once.
        m_IsAdmobShow = false;

        m_IsFocus = true;
        m_IsPause = false;
        m_IsClickButton = false;

        // The home callback runs once the one-second fade-out ends.
        Singleton<FadeManager>.Instance.FadeOut(
            1f,
            () => {
                if (m_CallbackHome == null) {
                    return;
                }

                m_CallbackHome();
            }
        );
    }

    public void OnClickHomeButton() {
        // Guards both the button and the back-key callback pushed in Show.
        if (m_State != STATE.FINISH) {
            return;
        }

        int stageNum = Singleton<StageManager>.Instance.GetCurrentTotalStageNum();
        // For example stage 12 gives "stage-12".
        string param = String.Format("stage-{0}", stageNum);
        Singleton<TapjoyManager>.Instance.Tracking(
            "result",
            "result-stage",
            param
        );

        // The first-play report is sent once; the flag is cleared before SaveData so that it is
        // persisted.
        if (Singleton<GameSystem>.Instance.GetUserData().IsFirstPlay) {
            Singleton<TapjoyManager>.Instance.Tracking(
                "stage",
                "stage-total",
                param,
                Singleton<GameSystem>.Instance.GetGameRecordData().GetContinueTotalCount().ToString(),
                param
            );
            Singleton<GameSystem>.Instance.GetUserData().IsFirstPlay = false;
        }

        Singleton<GameSystem>.Instance.SaveData();
        bool isTutorial = false;
        // The tutorial offer appears only for players with three or fewer total plays who have not
        // got past stage 1; a MaxStage of 2 suppresses it even on the second play.
        if (Singleton<GameSystem>.Instance.GetUserRecordData().TotalPlayCount <= 3) {
            isTutorial = true;
            if (Singleton<GameSystem>.Instance.GetUserRecordData().MaxStage > 1) {
                isTutorial = false;
            }
        }
        if (isTutorial) {
            Singleton<DialogManager>.Instance.MessageDialogViewController.ShowDialogForTutorial(
                () => {
                    // Accepting starts the tutorial through the callback stored in Init; declining
                    // goes home as usual.
                    m_CallbackTutorialStart();
                    Singleton<TutorialManager>.Instance.IsHelpTutorial = true;
                },
                () => {
                    GotoHome();
                }
            );
        } else {
            GotoHome();
        }
    }

    private void GotoHome() {
        // A second tap after a TapjoyManager interstitial skips the ad logic and only fades home.
        if (m_IsTapjoyShowInterstitial) {
            Singleton<FadeManager>.Instance.FadeOut(
                1f,
                () => {
                    if (m_CallbackHome == null) {
                        return;
                    }

                    m_CallbackHome();
                }
            );
        } else {
            m_IsClickButton = true;

            //広告表示設定
            m_IsShowInterstitial = true;

            m_IsFocus = true;
            m_IsPause = false;

            // Removes the back-key callback so a later back press cannot start this flow again.
            Singleton<GameSystem>.Instance.ClearBackKeyCallback();

            Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);

            // Ads are tried on every third play, when TotalPlayCount is 2, 5, 8 and so on; on
            // other plays both providers only preload.
            if (Singleton<GameSystem>.Instance.GetUserRecordData().TotalPlayCount % 3 == 2) {
                Singleton<SoundManager>.Instance.StopBGM();
                // Random.Range with ints excludes the upper bound, so this gives 0 to 99.
                int random = UnityEngine.Random.Range(0, 100);
                bool isShowAD = false;
                // Values 0 to 4, about 5 percent of cases, try TapjoyManager first, with
                // AdmobManager as the fallback.
                if (random < 5) {
                    isShowAD = Singleton<TapjoyManager>.Instance.ShowInterstitialPlacement(() => {
                        m_IsAdmobShow = true;
                    });
                    if (isShowAD) {
                        m_IsTapjoyShowInterstitial = true;
                    } else {
                        Singleton<AdmobManager>.Instance.ShowInterstitial(() => {
                            m_IsAdmobShow = true;
                        });
                    }
                    // Returns without fading in this branch whether or not an ad opened; the fade
                    // comes from the tail of Update once a close callback sets m_IsAdmobShow.
                    return;
                } else {
                    // The other 95 percent try AdmobManager first and fall back to TapjoyManager.
                    isShowAD = Singleton<AdmobManager>.Instance.ShowInterstitial(() => {
                        m_IsAdmobShow = true;
                    });
                    if (isShowAD) {
                        return;
                    }

                    isShowAD = Singleton<TapjoyManager>.Instance.ShowInterstitialPlacement(() => {
                        m_IsAdmobShow = true;
                    });
                    if (isShowAD) {
                        m_IsTapjoyShowInterstitial = true;
                        return;
                    }
                }
            } else {
                // Preloads interstitials so they are ready on the next ad-eligible play.
                Singleton<AdmobManager>.Instance.LoadInterstitial();
                Singleton<TapjoyManager>.Instance.LoadInterstitialPlacement();
            }

            // Reached when no ad was attempted or neither provider opened one, so the player goes
            // home straight away.
            Singleton<FadeManager>.Instance.FadeOut(
                1f,
                () => {
                    if (m_CallbackHome == null) {
                        return;
                    }

                    m_CallbackHome();
                }
            );
        }
    }

    private bool IsShowReview() {
        int totalPlayCount = 3;
        // ReviewedTime is stored as DateTime ticks.
        DateTime reviewedTime = new DateTime(Singleton<GameSystem>.Instance.GetUserData().ReviewedTime);
        // No review prompt within one month of the stored review time.
        DateTime reviewLimit = reviewedTime.AddMonths(1);
        if (reviewLimit > System.DateTime.Now) {
            return false;
        }
        // A rank of 1 or lower never gets the prompt.
        if (m_RankObject.GetRank() <= 1) {
            return false;
        }
        if (!Singleton<GameSystem>.Instance.GetUserData().IsLaterReview) {
            // Without the later-review flag, the prompt needs at least three total plays.
            if (Singleton<GameSystem>.Instance.GetUserRecordData().TotalPlayCount < totalPlayCount) {
                return false;
            }
        } else {
            // With the later-review flag, the prompt recurs every seven plays counted from three:
            // 10 - 3 = 7 gives true, and 11 - 3 = 4 gives false.
            totalPlayCount = Singleton<GameSystem>.Instance.GetUserRecordData().TotalPlayCount - totalPlayCount;
            if (totalPlayCount % 7 != 0) {
                return false;
            }
        }
        return true;
    }

    private int GetResultIconId() {
        List<int> list = new List<int>();

        // Ranks map to base icons: 1 to 1, 2 and 3 to 2, 4 and 5 to 3, and 6 to 4; any other rank
        // adds no base icon.
        switch (m_RankObject.GetRank()) {
            case 1:
                list.Add(1);
                break;
            case 2:
            case 3:
                list.Add(2);
                break;
            case 4:
            case 5:
                list.Add(3);
                break;
            case 6:
                list.Add(4);
                break;
        }

        GameRecordData gameRecordData = Singleton<GameSystem>.Instance.GetGameRecordData();

        // Each threshold the run meets adds a further candidate icon from 5 to 17, alongside the
        // rank icon.
        int useGimicCount = gameRecordData.GetUseGimicTotalCount(101);
        if (useGimicCount >= 100) {
            list.Add(5);
        }

        useGimicCount = gameRecordData.GetUseGimicTotalCount(102);
        if (useGimicCount >= 30) {
            list.Add(6);
        }

        useGimicCount = gameRecordData.GetUseGimicTotalCount(103);
        if (useGimicCount >= 25) {
            list.Add(7);
        }

        useGimicCount = gameRecordData.GetUseGimicTotalCount(104);
        if (useGimicCount >= 25) {
            list.Add(8);
        }

        int deadNpcByFoodCount = gameRecordData.GetDeadNpcByBeat(2);
        if (deadNpcByFoodCount >= 80) {
            list.Add(9);
        }

        deadNpcByFoodCount = gameRecordData.GetDeadNpcByBeat(4);
        if (deadNpcByFoodCount >= 40) {
            list.Add(10);
        }

        deadNpcByFoodCount = gameRecordData.GetDeadNpcByBeat(3);
        if (deadNpcByFoodCount >= 30) {
            list.Add(11);
        }

        deadNpcByFoodCount = gameRecordData.GetDeadNpcByBeat(5);
        if (deadNpcByFoodCount >= 15) {
            list.Add(12);
        }

        deadNpcByFoodCount = gameRecordData.GetDeadNpcByBeat(7);
        if (deadNpcByFoodCount >= 15) {
            list.Add(13);
        }

        // Icons 14 and 15 need at least five deployed NPCs of that kind, with the matching death
        // count equal to the number deployed.
        if (gameRecordData.GetDeployItemNpc() >= 5 && gameRecordData.GetNpcDeadCount(1001) == gameRecordData.GetDeployItemNpc()) {
            list.Add(14);
        }

        if (gameRecordData.GetDeployHeartItemNpc() >= 5 && gameRecordData.GetNpcDeadCount(1002) == gameRecordData.GetDeployHeartItemNpc()) {
            list.Add(15);
        }

        deadNpcByFoodCount = gameRecordData.GetDestroyNpcVehicleCount(2);
        if (deadNpcByFoodCount >= 15) {
            list.Add(16);
        }

        deadNpcByFoodCount = gameRecordData.GetNpcDeadCount(4);
        if (deadNpcByFoodCount >= 50) {
            list.Add(17);
        }

        // Random.Range with ints excludes its upper bound, so every candidate is equally likely;
        // for example rank 2 with 120 uses of id 101 gives the list {2, 5} and each has a
        // one-in-two chance.
        int i = UnityEngine.Random.Range(0, list.Count);
        return list[i];
    }

    private void ShowReviewDialog() {
        Singleton<DialogManager>.Instance.ReviewDialogViewController.Show();
    }

    public void OnClickShareButton() {
        if (m_State != STATE.FINISH) {
            return;
        }

        m_IsClickButton = true;

        Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);

        // The screenshot saved in SAVE_SCREEN_SHOT_INIT is read back from persistentDataPath.
        string filePath = Application.persistentDataPath + "/" + Singleton<GameSystem>.Instance.GetScreenShotFileName();
        int score = Singleton<ViewControllerManager>.Instance.ScoreViewController.GetScore();
        // The title text is a format string that takes the score.
        string text = string.Format(MasterData.TextResources.GetByKey("RESULT_SHARE_TITLE"), score);
        text = text + " #trapdagang";
        text = text + String.Format("\n{0}", Singleton<GameSystem>.Instance.GetIntentPublicUrlForResult());
        Singleton<ShareManager>.Instance.Share(
            text,
            filePath,
            Singleton<GameSystem>.Instance.GetIntentPublicUrlForResult(),
            string.Empty
        );

        // For Tapjoy
        Singleton<ShareManager>.Instance.CallSetCloseCallback(() => {
            // The close callback sends the share report when the share sheet closes.
            Singleton<TapjoyManager>.Instance.Tracking(
                "share",
                "share-total",
                "intent",
                "result"
            );
        });
    }

    public void OnClickFBButton() {
        if (m_State != STATE.FINISH) {
            return;
        }

        Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);

        // With no network, an error dialog is shown and nothing is uploaded or tracked.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Singleton<DialogManager>.Instance.MessageDialogViewController.ShowNetworkError(null);
            return;
        }

        Singleton<TapjoyManager>.Instance.Tracking(
            "share",
            "share-total",
            "facebook",
            null
        );

        Singleton<LoadingManager>.Instance.Show();
        // The saved screenshot is uploaded first, and a loading indicator covers the wait.
        Singleton<S3Manager>.Instance.PostObject(Singleton<GameSystem>.Instance.GetS3KeyName(), Singleton<GameSystem>.Instance.GetScreenShotFileName(), (isSuccess) => {
            Singleton<LoadingManager>.Instance.Hide();
            int score = Singleton<ViewControllerManager>.Instance.ScoreViewController.GetScore();
            string title = string.Format(MasterData.TextResources.GetByKey("RESULT_SHARE_TITLE"), score);
            string message = MasterData.TextResources.GetByKey("RESULT_SHARE_MESSAGE");
            // A failed upload still shares the link, only without an image URL.
            if (isSuccess) {
                Singleton<FacebookManager>.Instance.ShareLink(Singleton<GameSystem>.Instance.GetAppLink(), Singleton<GameSystem>.Instance.GetImageUrl(), title, message);
            } else {
                Singleton<FacebookManager>.Instance.ShareLink(Singleton<GameSystem>.Instance.GetAppLink(), string.Empty, title, message);
            }
        });
    }

    public void OnClickEveryPlayShare() {
        // There is no FINISH check here; the button is only made active in SHOW_PARAM_INIT once a
        // recording has finished.
        Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);
        Singleton<EveryplayManager>.Instance.ShowShare(Singleton<ViewControllerManager>.Instance.ScoreViewController.GetScore());
        Singleton<TapjoyManager>.Instance.Tracking(
            "share",
            "share-total",
            "video",
            "result"
        );
    }
}
