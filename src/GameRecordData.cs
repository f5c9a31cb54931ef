/*
 * Collects statistics for a single play. Per-id counters live in dictionaries, with gimmick use
 * nested by stage and then by gimmick id, and plain integers count play-wide events. Add methods
 * insert a key with 1 on first use and increment it after that. Set methods overwrite, except the
 * two new-record flags, which stay true once set. Getters return 0 for ids never recorded, so
 * callers need no presence check, and totals are summed on demand from the stored values. Nothing
 * here clears values, so starting over means creating a new instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameRecordData
{
    Dictionary<int, int> m_DeadNpcCount;  // NPCごとの死亡回数
    Dictionary<int, int> m_DeadNpcCountByBeat;  // 1回の爆発で倒したNPCの数
    /// <summary>
    /// Outer key is stage id and inner key is gimmick id, holding a use count; AddUseGimicCount
    /// creates each inner dictionary the first time its stage is seen.
    /// </summary>
    Dictionary<int, Dictionary<int, int>> m_UseGimicCount; // ステージごとのギミック使用回数
    Dictionary<int, int> m_DeleteGimicCount; // ギミック削除の数
    Dictionary<int, int> m_DestroyNpcVehicleCount; // NPCの乗り物を破壊した数
    /// <summary>
    /// Holds the latest value passed per stage, not a running sum, because SetStageElapseTime
    /// replaces it.
    /// </summary>
    Dictionary<int, float> m_StageElapseTime; // ステージごとの進行時間
    int m_UseFreeGimicCount;  // 無料ギミックの使用回数
    int m_TotalComboCount;  // 合計コンボ回数
    int m_ContinueTotalCount; //総コンティニュー回数
    int m_ContinueShowAdCount; //コンティニューするときに広告を見た回数
    int m_AllySpawnCount;  // 自動出現した仲間の数
    bool m_IsNewRecordScore; // スコアのベスト更新（１回にすべてのプレイでベスト更新した場合のみtrue）
    bool m_IsNewRecordStage;  // ステージ数のベスト更新
	/// <summary>
	/// Incremented by AddDeployItemNpc and read by GetDeployItemNpc.
	/// </summary>
	int m_DeployItemNpcCount;
	int m_DeployHeartItemNpcCount;
    /// <summary>
    /// Only AddRecordingCount changes this, one step per call.
    /// </summary>
    int m_RecordingCount;
    int m_FastForwardCount;
	/// <summary>
	/// Running sum of every value passed to AddFastForwardTime; no sign check is made, so a
	/// negative argument lowers it.
	/// </summary>
	float m_FastForwardTime;

    ///<summary>コンストラクタ</summary>
    public GameRecordData()
    {
        m_DeadNpcCount = new Dictionary<int, int>();
        m_DeadNpcCountByBeat = new Dictionary<int, int>();
        m_UseGimicCount = new Dictionary<int, Dictionary<int, int>>();
        m_DeleteGimicCount = new Dictionary<int, int>();
        m_DestroyNpcVehicleCount = new Dictionary<int, int>();
        m_StageElapseTime = new Dictionary<int, float>();
        m_UseFreeGimicCount = 0;
        m_TotalComboCount = 0;
        m_ContinueTotalCount = 0;
        m_ContinueShowAdCount = 0;
        m_AllySpawnCount = 0;
        m_IsNewRecordScore = false;
        m_IsNewRecordStage = false;
        m_DeployItemNpcCount = 0;
        m_DeployHeartItemNpcCount = 0;
        m_RecordingCount = 0;
        m_FastForwardCount = 0;
        m_FastForwardTime = 0.0f;
    }

    public void AddFastForwardTime(float elapseTime)
    {
        this.m_FastForwardTime += elapseTime;
    }

    public void AddFastForwardCount()
    {
        this.m_FastForwardCount++;
    }

    public void AddRecordingCount()
    {
        this.m_RecordingCount++;
    }

    /// <summary>
    /// NPCの死亡回数を加算する
    /// </summary>
    public void AddDeadNpcCount(int npcId)
    {
        // The first call for an id inserts 1 and later calls increment it, so three calls with id
        // 5 give 5 → 3.
        if(!m_DeadNpcCount.ContainsKey(npcId))
        {
            m_DeadNpcCount.Add(npcId, 1);
        }
        else
        {
            m_DeadNpcCount[npcId]++;
        }
    }

    /// <summary>
    /// 1回の爆発で削除したNPCの数を加算する
    /// </summary>
    public void AddDeadNpcCountByBeat(int beatId)
    {
        // Same insert-or-increment pattern as AddDeadNpcCount, keyed by beat id;
        // SetDeadNpcCountByBeat can later overwrite the value.
        if(!m_DeadNpcCountByBeat.ContainsKey(beatId))
        {
            m_DeadNpcCountByBeat.Add(beatId, 1);
        }
        else
        {
            m_DeadNpcCountByBeat[beatId]++;
        }
    }
    
    /// <summary>
    /// ギミックの使用回数を加算する
    /// </summary>
    public void AddUseGimicCount(int stageId, int gimicId)
    {
        // The inner dictionary must exist before the gimmick key is tested, otherwise the indexer
        // on the next check would throw KeyNotFoundException.
        if(!m_UseGimicCount.ContainsKey(stageId))
        {
            m_UseGimicCount.Add(stageId, new Dictionary<int, int>());
        }

        if(!m_UseGimicCount[stageId].ContainsKey(gimicId))
        {
            m_UseGimicCount[stageId].Add(gimicId, 1);
        }
        else
        {
            m_UseGimicCount[stageId][gimicId]++;
        }
    }
    
    /// <summary>
    /// ギミックの削除回数を加算する
    /// </summary>
    public void AddDeleteGimicCount(int gimicId)
    {
        if(!m_DeleteGimicCount.ContainsKey(gimicId))
        {
            m_DeleteGimicCount.Add(gimicId, 1);
        }
        else
        {
            m_DeleteGimicCount[gimicId]++;
        }
    }

    /// <summary>
    /// NPCの乗り物を破壊した数をカウントする
    /// </summary>
    public void AddDestroyNpcVehicleCount(int npcVehicleId)
    {
        if(!m_DestroyNpcVehicleCount.ContainsKey(npcVehicleId))
        {
            m_DestroyNpcVehicleCount.Add(npcVehicleId, 1);
        }
        else
        {
            m_DestroyNpcVehicleCount[npcVehicleId]++;
        }
    }

    /// <summary>
    /// ステージ進行時間を設定する
    /// </summary>
    public void SetStageElapseTime(int stageId, float elapseTime)
    {
        // The last call for a stage wins: setting 30 and then 45 for stage 2 leaves 45.
        if(!m_StageElapseTime.ContainsKey(stageId))
        {
            m_StageElapseTime.Add(stageId, elapseTime);
        }
        else
        {
            m_StageElapseTime[stageId] = elapseTime;
        }
    }

    /// <summary>
    /// 無料ギミックの使用回数を加算する
    /// </summary>
    public void AddUseFreeGimicCount()
    {
        m_UseFreeGimicCount++;
    }

    /// <summary>
    /// 合計コンボ数を加算する
    /// </summary>
    public void AddTotalComboCount()
    {
        m_TotalComboCount++;
    }
    
    /// <summary>
    /// コンティニュー回数を加算する
    /// </summary>
    public void AddContinueTotalCount()
    {
        m_ContinueTotalCount++;
    }

    public void AddContinueShowAdCount()
    {
        m_ContinueShowAdCount++;
    }

    /// <summary>
    /// 自動出現した仲間の数を加算する
    /// </summary>
    public void AddAllySpawnCount()
    {
        m_AllySpawnCount++;
    }

    /// <summary>
    /// 無料ギミックの使用回数を上書きする
    /// </summary>
    public void SetUseFreeGimicCount(int count)
    {
        // Replaces the counter outright, so earlier AddUseFreeGimicCount increments are discarded.
        m_UseFreeGimicCount = count;
    }
    
    /// <summary>
    /// 1回の爆発で削除したNPCの数を上書きする
    /// </summary>
    public void SetDeadNpcCountByBeat(int beatId, int count)
    {
        // Overwrites rather than adds, unlike AddDeadNpcCountByBeat: a stored 4 set to 2 becomes
        // 2.
        if(!m_DeadNpcCountByBeat.ContainsKey(beatId))
        {
            m_DeadNpcCountByBeat.Add(beatId, count);
        }
        else
        {
            m_DeadNpcCountByBeat[beatId] = count;
        }
    }

    /// <summary>
    /// スコアのベスト更新を行う
    /// </summary>
    public void SetNewRecordScore(bool isNewRecord)
    {
        if(m_IsNewRecordScore) { return; } // 1プレイで更新済みならtrueのままにする
        m_IsNewRecordScore = isNewRecord;
    }
    
    /// <summary>
    /// ステージ数のベスト更新を行う
    /// </summary>
    public void SetNewRecordStage(bool isNewRecord)
    {
        if(m_IsNewRecordStage) { return; } // 1プレイで更新済みならtrueのままにする
        m_IsNewRecordStage = isNewRecord;
    }
	
	/// <summary>
	/// NPCにアイテムを取らせた回数をカウントする
	/// </summary>
	public void AddDeployItemNpc()
    {
        m_DeployItemNpcCount++;
    }

	/// <summary>
	/// NPCに回復アイテムを取らせた回数をカウントする
	/// </summary>
	public void AddDeployHeartItemNpc()
    {
	  	m_DeployHeartItemNpcCount++;
    }

    /// <summary>
    /// NPCのカウントを取得する
    /// </summary>
    public int GetNpcDeadCount(int npcId)
    {
        // An id never recorded yields 0 instead of throwing.
        if(!m_DeadNpcCount.ContainsKey(npcId))
        {
            return 0;
        }

        return m_DeadNpcCount[npcId];
    }

    /// <summary>
    /// 1回の爆発で削除したNPCの数を取得する
    /// </summary>
    public int GetDeadNpcByBeat(int beatId)
    {
        if(!m_DeadNpcCountByBeat.ContainsKey(beatId))
        {
            return 0;
        }

        return m_DeadNpcCountByBeat[beatId];
    }

    /// <summary>
    /// NPCの乗り物を破壊した数を取得する
    /// </summary>
    public int GetDestroyNpcVehicleCount(int npcVehicleId)
    {
        if(!m_DestroyNpcVehicleCount.ContainsKey(npcVehicleId))
        {
            return 0;
        }

        return m_DestroyNpcVehicleCount[npcVehicleId];
    }

    /// <summary>
    /// ギミックの累計使用回数
    /// </summary>
    public int GetUseGimicTotalCount(int gimicId)
    {
        int count = 0;

        // Sums this gimmick over every stage that recorded it, and stages without it contribute
        // nothing. For example, gimmick 7 used twice in stage 1 and four times in stage 3 gives 6.
        foreach(int stageId in m_UseGimicCount.Keys)
        {
            if(m_UseGimicCount[stageId].ContainsKey(gimicId))
            {
                count += m_UseGimicCount[stageId][gimicId];
            }
        }

        return count;
    }

    /// <summary>
    /// ステージごとの使用回数を取得する
    /// </summary>
    public int GetUseGimicCountPerStage(int stageId, int gimicId)
    {
        // A missing stage and a missing gimmick within a stage both yield 0.
        if(!m_UseGimicCount.ContainsKey(stageId))
        {
            return 0;
        }
        else if(!m_UseGimicCount[stageId].ContainsKey(gimicId))
        {
            return 0;
        }
        else
        {
            return m_UseGimicCount[stageId][gimicId];
        }
    }

    /// <summary>
    /// ギミックの削除回数を取得する
    /// </summary>
    public int GetDeleteGimicCount(int gimicId)
    {
        if(!m_DeleteGimicCount.ContainsKey(gimicId))
        {
            return 0;
        }
        else
        {
            return m_DeleteGimicCount[gimicId];
        }
    }

    /// <summary>
    /// NPCの死亡回数の合計を取得する
    /// </summary>
    public int GetTotalDeadNpcCount()
    {
        int result = 0;

        // Adds up every NPC id's count; with no deaths recorded the result is 0.
        foreach(int deadCount in m_DeadNpcCount.Values)
        {
            result += deadCount;
        }

        return result;
    }

    /// <summary>
    /// 無料ギミックの使用回数を取得する
    /// </summary>
    public int GetUseFreeGimicCount()
    {
        return m_UseFreeGimicCount;
    }

    /// <summary>
    /// 合計コンボ回数を取得する
    /// </summary>
    public int GetTotalComboCount()
    {
        return m_TotalComboCount;
    }
    
    /// <summary>
    /// コンティニュー回数を取得する
    /// </summary>
    public int GetContinueTotalCount()
    {
        return m_ContinueTotalCount;
    }

    public int GetContinueShowAdCount()
    {
        return m_ContinueShowAdCount;
    }

    /// <summary>
    /// 仲間の自動出現した数を取得する
    /// </summary>
    public int GetAllySpawnCount()
    {
        return m_AllySpawnCount;
    }

    /// <summary>
    /// スコアのベスト更新したか
    /// </summary>
    public bool IsNewRecordScore()
    {
        return m_IsNewRecordScore;
    }

    /// <summary>
    /// ステージ数のベスト更新したか
    /// </summary>
    public bool IsNewRecordStage()
    {
        return m_IsNewRecordStage;
    }
	
    /// <summary>
    /// NPCにアイテムを取らせた回数を取得する
    /// </summary>
    public int GetDeployItemNpc()
    {
	    return m_DeployItemNpcCount;
    }

    /// <summary>
    /// NPCに回復アイテムを取らせた回数を取得する
    /// </summary>
    public int GetDeployHeartItemNpc()
    {
  		return m_DeployHeartItemNpcCount;
    }

    /// <summary>
    /// リプレイ中にタップした回数
    /// </summary>
    public int GetRecordingCount()
    {
        return m_RecordingCount;
    }

    /// <summary>
    /// 早送りした回数
    /// </summary>
    public int GetFastForwardCount()
    {
        return m_FastForwardCount;
    }

    /// <summary>
    /// 早送りした時間
    /// </summary>
    public float GetFastForwardTime()
    {
        return m_FastForwardTime;
    }

    /// <summary>
    /// ステージ進行時間
    /// </summary>
    public float GetStageElapseTime(int stageNum)
    {
        // Looked up in the same dictionary that SetStageElapseTime keys by its stageId argument.
        if(!m_StageElapseTime.ContainsKey(stageNum))
        {
            return 0.0f;
        }
        else
        {
            return m_StageElapseTime[stageNum];
        }
    }

    /// <summary>
    /// ステージ全体の進行時間
    /// </summary>
    public float GetTotalStageElapseTime()
    {
        float result = 0.0f;

        // Sums the latest stored time of each stage; with no stage set the total is 0.0.
        foreach(float time in m_StageElapseTime.Values)
        {
            result += time;
        }

        return result;
    }
}
