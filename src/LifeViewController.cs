/*
 * Shows the player's lives as a serialized row of LifeObject hearts, where the slot index is the
 * life count. Init resets every slot and reads the current life count from GameSystem.
 * IncreaseLife and DecreaseLife start the animation on one slot. GetIncreaseHeartPosition finds
 * the world position where a gained heart should appear.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class LifeViewController : MonoBehaviour 
{
    [SerializeField]
    LifeObject[] m_LifeObjects = null;

    public void Init()
    {        
        for(int i = 0; i < m_LifeObjects.Length; i++)
        {
            m_LifeObjects[i].Init();
            m_LifeObjects[3].SetActiveObject(true);
        }
        
        // When the life count is exactly 3, the heart in slot 3 is hidden again.
        if(Singleton<GameSystem>.Instance.GetLifeCount() == 3)
        {
            m_LifeObjects[3].SetActiveObject(false);
        }
    }

    public void IncreaseLife(int lifeCount)
    {
        // Negative counts are ignored; there is no upper-bound check, so the index must be within
        // the array.
        if(lifeCount < 0) 
		{ 
			return;
		}
		
		m_LifeObjects[lifeCount].StartIncreaseLife();
    }

    /// <summary>
    /// フィールドのハートを減らす演出
    /// </summary>
    public void DecreaseLife(int lifeCount)
    {
        m_LifeObjects[lifeCount].StartDecreaseLife();
    }

    public Vector3 GetIncreaseHeartPosition()
    {
        int lifeCount = Singleton<GameSystem>.Instance.GetLifeCount();
        // Returns the first inactive slot among the first lifeCount slots. If all of them are
        // active, it falls back: lifeCount 0 gives slot 0, and lifeCount 2 with both slots active
        // gives slot 1.
        for(int i = 0; i < lifeCount; i++)
        {
            if(!m_LifeObjects[i].IsActive())
            {
                return m_LifeObjects[i].transform.position;
            }
        }

        if(lifeCount == 0)
        {
            return m_LifeObjects[0].transform.position;
        }

        return m_LifeObjects[lifeCount - 1].transform.position;
    }
}
