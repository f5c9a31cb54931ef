/*
 * One row of the result list, with a label, a ValueCountingObject that counts up to a value, and
 * an optional flashing new-record badge. Init resets the row and hides the badge before Setup
 * fills it in. Once SetNewRecord receives true, the badge stays shown and Update alternates its
 * sprite each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultListObject : MonoBehaviour 
{
    [SerializeField]
    Sprite[] m_NewRecordSprites;
    [SerializeField]
    Image m_NewRecord;
    [SerializeField]
    Text m_TextParam;
    [SerializeField]
    ValueCountingObject m_Value;

    bool m_IsNewRecord;

    // 新記録用アニメーションパラメータ
    float m_AnimationFrame;
    int m_AnimationIndex;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        m_IsNewRecord = false;

        m_AnimationFrame = 0.0f;
        m_AnimationIndex = 0;
        
        m_NewRecord.gameObject.SetActive(false);
        m_Value.Init();
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    public void Setup(string param, int value)
    {
        m_TextParam.text = param;
        m_Value.SetValue(value);
    }

    public void SetNewRecord(bool isNewRecord)
    {
        if(m_IsNewRecord) { return; } // 1回trueになったら以降変更できないようにする
        m_IsNewRecord = isNewRecord;
        m_NewRecord.gameObject.SetActive(m_IsNewRecord);
    }

    public bool IsFinishCounting()
    {
        return m_Value.IsFinishCounting();
    }

    void Update()
    {
        if(m_IsNewRecord)
        {
            // Advances by GameSystem's animation frame rate; the integer part mod 2 picks sprite 0
            // or 1, so 1.3 gives index 1. At least two sprites are required.
            m_AnimationFrame += Singleton<GameSystem>.Instance.GetAnimationFrameRate();
           
            m_AnimationIndex = (int)m_AnimationFrame % 2;

            if(m_AnimationFrame >= 2.0f)
            {
                m_AnimationFrame = 0.0f; // 浮動小数点数誤差によるサイズバグを防止
            }

            m_NewRecord.sprite = m_NewRecordSprites[m_AnimationIndex];
            // Resizes the badge to each sprite's native size, because the two sprites may differ
            // in size.
            m_NewRecord.SetNativeSize();
        }
    }
}
