/*
 * Tracks a target score that UpdateScore raises and a displayed score that Update counts up toward
 * it in random steps. The display is written as eight zero-padded digits. When the display catches
 * up outside the tutorial, it sends an achievement, updates the best scores and sets the run's
 * new-record flag. SendScore submits a separately adjusted score to GameCenter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreViewController : MonoBehaviour 
{
    [SerializeField]
    Text m_ParamText = null;
    [SerializeField]
    Text m_ScoreText = null;

    int m_ShowScore = 0;
    int m_CurrentScore = 0;
    int m_MaxGetScore = 0;

    /// <summary>
    /// Zero-pads to eight digits, so 1234 shows as "00001234".
    /// </summary>
    readonly string SCORE_FORMAT = "{0:D8}";

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        m_ShowScore = 0;
        m_CurrentScore = 0;
        m_MaxGetScore = 0;
        SetScore(0);
    }

    void Update()
    {
        if(m_ShowScore == m_CurrentScore)
        {
            return;
        }

        // The step limit is a tenth of the remaining gap, raised to at least 100. A gap of 5000
        // gives Random.Range(0, 500), which is 0..499, and a gap of 300 gives 100. A frame may add
        // 0.
        int add = (m_CurrentScore - m_ShowScore) / 10;

        if(add < 100)
        {
            add = 100;
        }
        
        m_ShowScore += Random.Range(0, add);

        // Reaching or overshooting the target lands the count on it, and only at that moment are
        // achievements, best scores and the new-record flag updated. That means these run again
        // after every later score gain catches up.
        if(m_ShowScore >= m_CurrentScore)
        {
            m_ShowScore = m_CurrentScore;

            if(!Singleton<GameSystem>.Instance.IsTutorial)
            {
                Singleton<GameCenterManager>.Instance.SendTotalGameScoreAchievement(m_CurrentScore);
                bool isNewRecord = Singleton<GameSystem>.Instance.GetUserRecordData().SetMaxScore(m_CurrentScore);
                Singleton<GameSystem>.Instance.GetGameRecordData().SetNewRecordScore(isNewRecord);

                if(!Singleton<GameSystem>.Instance.IsContinue)
                {
                    Singleton<GameSystem>.Instance.GetUserRecordData().SetMaxScoreWithOutContinue(m_CurrentScore);
                }
            }
        }

        SetScore(m_ShowScore);
    }

    public void SetScore(int score)
    {
        m_ScoreText.text = string.Format(SCORE_FORMAT, score);
    }

    public void UpdateScore(int score)
    {
        // Only the target moves here; the displayed number follows over later frames in Update.
        m_CurrentScore += score;
    }

    public int GetScore()
    {
        return m_CurrentScore;
    }

    /// <summary>
    /// m_MaxGetScore is left as is, so the best adjusted value from earlier SendScore calls
    /// remains.
    /// </summary>
    public void ResetScore()
    {
        m_ShowScore = 0;
        m_CurrentScore = 0;
        SetScore(m_CurrentScore);
    }

    public Vector3 GetScorePosition()
    {
        return m_ParamText.transform.position;
    }

    public void SendScore()
    {
        if(!Singleton<GameSystem>.Instance.IsTutorial)
        {
            int count = Singleton<GameSystem>.Instance.GetGameRecordData().GetContinueTotalCount();
            // Caps the deduction at 99; a score of 50000 with 3 continues becomes 49997.
            if(count >= 100) count = 99; // この内部点数の桁数を増やす場合は変更する必要あり

            int score = m_CurrentScore - count;
            // Keeps the highest adjusted score seen across calls, floored at 0, and submits that
            // value.
            if(m_MaxGetScore < score)
            {
                m_MaxGetScore = score;
            }
            if(m_MaxGetScore < 0)
            {
                m_MaxGetScore = 0;
            }
            int clearStageCount = Singleton<StageManager>.Instance.GetClearStageCount();
            int stageRecordScore = MasterData.GameDefines.GetByKey("KEY_MAX_STAGE_SCORE");
            // Submits only when this call's adjusted score does not exceed the cleared stage count
            // times the per-stage maximum from MasterData. For example, 3 stages at a maximum of
            // 10000 allow up to 30000.
            if(score <= clearStageCount * stageRecordScore)
            {
                Singleton<GameCenterManager>.Instance.SendScore(m_MaxGetScore);
            }
        }
    }
}
