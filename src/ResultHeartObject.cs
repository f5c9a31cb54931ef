/*
 * Scale animation for a result-screen heart, driven by a state machine in Update. Init hides the
 * object and idles in NONE. StartAnimation stores the from and to scales, shrinks the object to
 * near zero and activates it. An elastic grow lasts about one second, then a pulse repeats
 * indefinitely. IsFinished turns true as soon as pulsing starts, while the pulse keeps running.
 */
using UnityEngine;
using Util;

public class ResultHeartObject : MonoBehaviour 
{
    public enum STATE : int
    {
        NONE = 0,
        SHOW_INIT,
        SHOW_LOOP,
        PINGPONG_INIT,
        PINGPONG_LOOP,
    }

    Transform m_CacheTransform;

    STATE m_State;

    float m_Ratio;

    float m_From;
    float m_To;

    public void Init()
    {        
        m_Ratio = 0.0f;
        m_CacheTransform = this.transform;

        this.gameObject.SetActive(false);
        ChangeState(STATE.NONE);
    }

    public void StartAnimation(float from, float to)
    {
        m_From = from;
        m_To = to;

        // Starts almost invisible so the object does not flash at full size before the first
        // Update sets the eased scale.
        m_CacheTransform.localScale = Vector3.one * 0.001f;
        
        this.gameObject.SetActive(true);
        ChangeState(STATE.SHOW_INIT);
    }

    public bool IsFinished()
    {
        return m_State == STATE.PINGPONG_LOOP;
    }

    void Update()
    {
        switch(m_State)
        {
            case STATE.SHOW_INIT:
            {
                m_Ratio = 0.0f;
                ChangeState(STATE.SHOW_LOOP);
            }
            break;

            case STATE.SHOW_LOOP:
            {
                // smoothDeltaTime accumulates to 1.0, so the grow phase lasts about one second of
                // smoothed time.
                m_Ratio += Time.smoothDeltaTime;

                if(m_Ratio >= 1.0f)
                {
                    m_Ratio = 1.0f;
                    ChangeState(STATE.PINGPONG_INIT);
                }

                // Eases from half of m_From up to m_To; for from 2 and to 1 the scale starts at 1.
                // On the frame the ratio clamps to 1 the final value is still applied.
                m_CacheTransform.localScale = Vector3.one * Lerp.EaseOutElastic(m_Ratio, m_From * 0.5f, m_To);
            }
            break;

            case STATE.PINGPONG_INIT:
            {
                m_Ratio = 0.0f;
                // Snaps to the exact target so the pulse starts from m_To, whatever the elastic
                // curve left behind.
                m_CacheTransform.localScale = Vector3.one * m_To;
                ChangeState(STATE.PINGPONG_LOOP);
            }
            break;

            case STATE.PINGPONG_LOOP:
            {
                m_Ratio += Time.smoothDeltaTime;

                if(m_Ratio >= 1.0f)
                {
                    m_Ratio = 0.0f;
                }

                // The ratio 0..1 maps to 0..180 degrees, so the sine goes 0→1→0 and the scale
                // rises from m_To to m_To+0.3 and back once per cycle. For example, ratio 0.5
                // gives sine 1 and scale m_To+0.3.
                float angle = Lerp.Linear(m_Ratio, 0.0f, 180.0f);
                float sine = Mathf.Sin(Mathf.Deg2Rad * angle); 

                m_CacheTransform.localScale = Vector3.one * Lerp.Linear(sine, m_To, m_To + 0.3f);
            }
            break;
        }
    }

    void ChangeState(STATE state)
    {
        m_State = state;
    }
}
