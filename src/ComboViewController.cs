/*
 * Counts hits that arrive within a set number of seconds of each other and plays a combo label
 * from a pool of ComboEffectObject for every hit after the first. Update ends the combo once the
 * gap since the last hit reaches the duration. If two or more hits were counted, it updates the
 * game and user records and sends achievement values, except in the tutorial. Init must run first
 * to initialise the pool and read the duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboViewController : MonoBehaviour
{
    [SerializeField]
    private ComboEffectObject[] m_ComboEffectObject;

    private float m_ElapseTime;

    private int m_ComboCount;
    /// <summary>
    /// Seconds allowed between hits, read from master data; a zero or negative value falls back to
    /// 2.
    /// </summary>
    private int m_ComboDuration;

    public void Init()
    {
        for (int i = 0; i < m_ComboEffectObject.Length; ++i)
        {
            m_ComboEffectObject[i].Init();
        }

        m_ComboCount = 0;
        m_ElapseTime = 0.0f;

        m_ComboDuration = MasterData.GameDefines.GetByKey("KEY_COMBO_DURATION");
        if (m_ComboDuration <= 0)
        {
            m_ComboDuration = 2;
        }
    }

    void Update()
    {
        if (m_ComboCount >= 1)
        {
            // StartAnimation resets this timer on each hit, so it measures the time since the last
            // hit.
            m_ElapseTime += Time.deltaTime;
            if (m_ElapseTime >= m_ComboDuration)
            {
                bool isComboPlay = m_ComboCount >= 2;
                if (isComboPlay == true)
                {
                    // In the tutorial the combo ends without being recorded.
                    if (Singleton<GameSystem>.Instance.IsTutorial == true)
                    {
                        m_ElapseTime = 0.0f;
                        m_ComboCount = 0;
                        return;
                    }

                    Singleton<GameSystem>.Instance.GetGameRecordData().AddTotalComboCount();
                    Singleton<GameSystem>.Instance.GetUserRecordData().AddComboPlayCount();

                    // Example: with 3 hits the combo achievement receives 2 while SetMaxCombo
                    // receives 3.
                    Singleton<GameCenterManager>.Instance.SendComboNumAchievement(m_ComboCount - 1);
                    Singleton<GameCenterManager>.Instance.SendTotalComboAchievement(Singleton<GameSystem>.Instance.GetUserRecordData().TotalComboPlayCount);

                    Singleton<GameSystem>.Instance.GetUserRecordData().SetMaxCombo(m_ComboCount);
                }

                m_ElapseTime = 0.0f;
                m_ComboCount = 0;
            }
        }
    }

    public int GetCurrentComboNum()
    {
        return m_ComboCount;
    }

    public void StartAnimation(Vector3 position)
    {
        for (int i = 0; i < m_ComboEffectObject.Length; ++i)
        {
            // A hit is counted only when some effect in the pool is free; if every effect is still
            // playing, the hit is ignored.
            if (m_ComboEffectObject[i].IsFinished() == true)
            {
                m_ComboCount += 1;
                m_ElapseTime = 0.0f;

                if (m_ComboCount >= 2)
                {
                    // The first hit shows nothing; the second passes 1, which ComboEffectObject
                    // displays as "X2".
                    m_ComboEffectObject[i].StartAnimation(m_ComboCount - 1, position + new Vector3(60.0f, 50.0f, 0.0f));
                }
                break;
            }
        }
    }

    public bool IsFinished()
    {
        for (int i = 0; i < m_ComboEffectObject.Length; ++i)
        {
            if (m_ComboEffectObject[i].IsFinished() == false)
            {
                return false;
            }
        }

        return true;
    }
}
