/*
 * Plays one "X{n}" combo label that rises 40 units from a start position over about one second
 * while its scale pulses, and then hides itself. StartAnimation sets the text and positions and
 * enters EFFECT_INIT. Update resets the ratio, then advances it in EFFECT_LOOP until it reaches 1,
 * when the state returns to NONE, which IsFinished reports. Init must run first because it caches
 * the transform that Update and StartAnimation use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboEffectObject : MonoBehaviour
{
    public enum STATE
    {
        NONE,
        EFFECT_INIT,
        EFFECT_LOOP,
    }

    [SerializeField]
    private Text m_ComboText;

    private Transform m_ThisTransform;

    private Vector3 m_StartPosition;
    private Vector3 m_EndPosition;

    private STATE m_State;
    private float m_EffectRatio;

    public void Init()
    {
        m_ThisTransform = transform;

        m_ComboText.text = "Combo";
        m_EffectRatio = 0.0f;
        m_StartPosition = Vector3.zero;
        m_EndPosition = Vector3.zero;
        gameObject.SetActive(false);

        ChangeState(STATE.NONE);
    }

    void Update()
    {
        switch (m_State)
        {
            case STATE.EFFECT_INIT:

                m_EffectRatio = 0.0f;
                ChangeState(STATE.EFFECT_LOOP);

                break;

            case STATE.EFFECT_LOOP:

                m_EffectRatio += Time.deltaTime;
                // The ratio grows by elapsed seconds, so the effect lasts about one second before
                // it is clamped and the object deactivated.
                if (m_EffectRatio >= 1.0f)
                {
                    m_EffectRatio = 1.0f;
                    ChangeState(STATE.NONE);
                    gameObject.SetActive(false);
                }

                m_ThisTransform.localPosition = Util.Lerp.Linear(m_EffectRatio, m_StartPosition, m_EndPosition);

                // The angle runs from 0 to 720 degrees, so the sine completes two cycles; for
                // example a ratio of 0.125 gives 90 degrees, a sine of 1 and a scale of 1.1.
                float angle = Util.Lerp.Linear(m_EffectRatio, 0, 360.0f) * 2.0f;
                float sine = Mathf.Sin(Mathf.Deg2Rad * angle);

                m_ThisTransform.localScale = Util.Lerp.Linear(sine, Vector3.one, Vector3.one * 1.1f);

                break;
        }
    }

    public void StartAnimation(int combo, Vector3 position)
    {
        // The label shows one more than the value passed in.
        m_ComboText.text = string.Format("X{0}", combo + 1);

        m_StartPosition = position;
        m_EndPosition = position + new Vector3(0.0f, 40.0f, 0.0f);

        m_ThisTransform.localPosition = m_StartPosition;

        gameObject.SetActive(true);
        ChangeState(STATE.EFFECT_INIT);
    }

    public bool IsFinished()
    {
        return (m_State == STATE.NONE);
    }

    private void ChangeState(STATE state)
    {
        m_State = state;
    }
}
