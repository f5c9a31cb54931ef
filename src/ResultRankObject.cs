/*
 * Chooses a rank from 1 to 6 once at Init, based on the current score and MasterData thresholds,
 * and then plays a stamp animation. After StartAnimation, the rank image flies in from (-600,-500)
 * while its scale eases from 5 to 1.5 over about half a second. The stamp sound then plays, and a
 * copy of the sprite grows from 1.5 to 1.8 while fading out over about a third of a second.
 * IsShowFinished reports when the stamp has landed, and IsFinished reports when the effect ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class ResultRankObject : MonoBehaviour 
{
    public enum STATE : int
    {
        NONE = 0,
        SHOW_RANK_INIT,
        SHOW_RANK_LOOP,
        SHOW_RANK_EFFECT_INIT,
        SHOW_RANK_EFFECT_LOOP,
        FINISH,
    }

    [SerializeField]
    Sprite[] m_RankSprites;
    [SerializeField]
    Image m_RankImage;
    [SerializeField]
    Image m_RankEffectImage;

    STATE m_State;

    float m_Ratio;

    int m_Rank;

    public void Init()
    {        
        m_Rank = 0;
        m_Ratio = 0.0f;
        
        this.gameObject.SetActive(false);

        // The score is read only here, so Init must run after the final score; later gains do not
        // change the rank.
        int score = Singleton<ViewControllerManager>.Instance.ScoreViewController.GetScore();
        SetRankImage(score);
        m_RankImage.gameObject.SetActive(false);
        m_RankEffectImage.gameObject.SetActive(false);
        ChangeState(STATE.NONE);
    }

    public void StartAnimation()
    {
        this.gameObject.SetActive(true);
        ChangeState(STATE.SHOW_RANK_INIT);
    }

    public int GetRank()
    {
        return m_Rank;
    }

    void SetRankImage(int score)
    {
        // Defaults to rank 1, and thresholds are tested from rank 6 downward so the first one met
        // wins. A score at or above the rank 3 minimum but below the rank 4 minimum gives 3.
        m_Rank = 1;

        if(score >= MasterData.GameDefines.GetByKey("KEY_RESULT_RANK_6_SCORE_MIN"))
        {
            m_Rank = 6;
        }
        else if(score >= MasterData.GameDefines.GetByKey("KEY_RESULT_RANK_5_SCORE_MIN"))
        {
            m_Rank = 5;
        }
        else if(score >= MasterData.GameDefines.GetByKey("KEY_RESULT_RANK_4_SCORE_MIN"))
        {
            m_Rank = 4;
        }
        else if(score >= MasterData.GameDefines.GetByKey("KEY_RESULT_RANK_3_SCORE_MIN"))
        {
            m_Rank = 3;
        }
        else if(score >= MasterData.GameDefines.GetByKey("KEY_RESULT_RANK_2_SCORE_MIN"))
        {
            m_Rank = 2;
        }

        // Sprites are indexed by rank minus one, so at least six are needed; both images get the
        // same sprite so the effect overlays the stamp exactly.
        m_RankImage.sprite = m_RankSprites[m_Rank - 1];
        m_RankEffectImage.sprite = m_RankSprites[m_Rank - 1];
    }

    void Update()
    {
        switch(m_State)
        {
            case STATE.SHOW_RANK_INIT:
            {
                m_Ratio = 0.0f;
                m_RankImage.transform.localPosition = new Vector3(-600.0f, -500.0f, 0.0f);
                m_RankImage.gameObject.SetActive(true);
                ChangeState(STATE.SHOW_RANK_LOOP);
            }
            break;

            case STATE.SHOW_RANK_LOOP:
            {
                // The factor 2 makes the fly-in take about half a second.
                m_Ratio += Time.deltaTime * 2.0f;

                if(m_Ratio >= 1.0f)
                {
                    m_Ratio = 1.0f;
                    
                    Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_45_STAMP, 0.5f);
                    ChangeState(STATE.SHOW_RANK_EFFECT_INIT);
                }

                // Ends at 1.5, which is the effect image's starting scale below, so the two images
                // line up when the effect appears.
                m_RankImage.transform.localScale = Vector3.one * Lerp.EaseInBack(m_Ratio, 5.0f, 1.5f);
                m_RankImage.transform.localPosition = Lerp.EaseOutQnt(m_Ratio, new Vector3(-600.0f, -500.0f, 0.0f), Vector3.zero);
            }
            break;
            
            case STATE.SHOW_RANK_EFFECT_INIT:
            {
                m_Ratio = 0.0f;
                m_RankEffectImage.color = Color.white;
                m_RankEffectImage.gameObject.SetActive(true);
                ChangeState(STATE.SHOW_RANK_EFFECT_LOOP);
            }
            break;

            case STATE.SHOW_RANK_EFFECT_LOOP:
            {
                // The factor 3 makes the effect take about a third of a second.
                m_Ratio += Time.deltaTime * 3.0f;

                if(m_Ratio >= 1.0f)
                {
                    m_Ratio = 1.0f;
                    ChangeState(STATE.FINISH);
                }

                Color color = m_RankEffectImage.color;
                // Alpha fades from 1 to 0 while the scale grows from 1.5 to 1.8.
                color.a = Lerp.Linear(m_Ratio, 1.0f, 0.0f);
                m_RankEffectImage.color = color;
                m_RankEffectImage.transform.localScale = Vector3.one * Lerp.Linear(m_Ratio, 1.5f, 1.8f);
            }
            break;
        }
    }

    public bool IsShowFinished()
    {
        // Also true in NONE, so it reports finished before StartAnimation has been called.
        return (m_State != STATE.SHOW_RANK_INIT && m_State != STATE.SHOW_RANK_LOOP);
    }

    public bool IsFinished()
    {
        return m_State == STATE.FINISH;
    }

    void ChangeState(STATE state)
    {
        m_State = state;
    }
}
