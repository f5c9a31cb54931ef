/*
 * Result-screen animation for the Text field m_Image. StartAnimation activates the object, and
 * Update then slides the text from x=1000 to the local origin with an ease-out-back over about
 * half a second. When the slide lands, the effect object turns on and the text color alternates
 * between the two COLOR_LIST entries indefinitely. IsFinished turns true once the color loop
 * begins, and Init hides everything and idles in NONE.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class ResultNoContinueObject : MonoBehaviour 
{
    public enum STATE : int
    {
        NONE = 0,
        SHOW_INIT,
        SHOW_LOOP,
        PINGPONG_INIT,
        PINGPONG_LOOP,
    }

    [SerializeField]
    Text m_Image;

    [SerializeField]
    GameObject m_EffectObject;

    Transform m_CacheTransform;

    STATE m_State;

    float m_Ratio;

    readonly Vector3 START_POSITION = new Vector3(1000.0f, 0.0f, 0.0f);

    /// <summary>
    /// Exactly two entries are read, because the loop index is computed mod 2.
    /// </summary>
    Color[] COLOR_LIST = new Color[]
    {
        new Color(1.0f, 200.0f / 255.0f, 45.0f / 255.0f),
        new Color(1.0f, 1.0f, 1.0f),
    };

    public void Init()
    {        
        m_Ratio = 0.0f;
        // The text's own transform is cached, so only the text slides, not this object.
        m_CacheTransform = m_Image.transform;

        m_Image.gameObject.SetActive(false);
        m_EffectObject.SetActive(false);
        this.gameObject.SetActive(false);
        ChangeState(STATE.NONE);
    }

    public void StartAnimation()
    {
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
                m_CacheTransform.localPosition = START_POSITION;
                m_Image.gameObject.SetActive(true);
                ChangeState(STATE.SHOW_LOOP);
            }
            break;

            case STATE.SHOW_LOOP:
            {
                // Doubled step, so the slide covers ratio 0..1 in about half a second.
                m_Ratio += Time.smoothDeltaTime * 2.0f;

                if(m_Ratio >= 1.0f)
                {
                    m_Ratio = 1.0f;
                    // The effect appears on the same frame the slide reaches its end.
                    m_EffectObject.SetActive(true);
                    ChangeState(STATE.PINGPONG_INIT);
                }

                m_CacheTransform.localPosition = Lerp.EaseOutBack(m_Ratio, START_POSITION, Vector3.zero);
            }
            break;

            case STATE.PINGPONG_INIT:
            {
                m_Ratio = 0.0f;
                ChangeState(STATE.PINGPONG_LOOP);
            }
            break;

            case STATE.PINGPONG_LOOP:
            {
                // The integer part mod 2 selects the color: 0.8 gives index 0 and 1.2 gives index
                // 1. At exactly 2.0 the index is 0 before the reset.
                m_Ratio += Singleton<GameSystem>.Instance.GetAnimationFrameRate();

                int index = ((int)m_Ratio) % 2;

                if(m_Ratio >= 2.0f)
                {
                    m_Ratio = 0.0f; // 浮動小数点数誤差によるサイズバグを防止
                }

                m_Image.color = COLOR_LIST[index];
            }
            break;
        }
    }

    void ChangeState(STATE state)
    {
        m_State = state;
    }
}
