/*
 * Result entry that shows a death count prefixed with X, so 5 shows as "X5".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultNpcObject : MonoBehaviour 
{
    [SerializeField]
    Image m_NpcImage;
    [SerializeField]
    Text m_DeadCountText;

    public void Init(int npcId, int deadCount)
    {
        m_DeadCountText.text = string.Format("X{0}", deadCount);
    }
}
