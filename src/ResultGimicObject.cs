/*
 * Result list entry that writes the given count into its text as a bare number.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultGimicObject : MonoBehaviour 
{
    [SerializeField]
    Image m_NpcImage;
    [SerializeField]
    Text m_CountText;

    public void Init(int npcId, int deadCount)
    {
        m_CountText.text = deadCount.ToString();
    }
}
