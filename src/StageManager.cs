/*
 * Tracks one stage run: the master-data stage id, the current wave, the spawn order inside that
 * wave, and counts of killed and total NPCs. Init is called once per stage. Besides resetting
 * counters, it advances the overall stage count. Outside the tutorial and after the first stage,
 * it also reports the previous stage's item use and progress to analytics and Game Center and
 * updates the saved max stage. SetNextOrder steps through the current wave's detail rows and rolls
 * over into the next wave. GetStageWave, GetStageWaveDetail and GetMaxOrderNum all look up data
 * using m_StageNum and m_CurWaveNum.
 */
using MasterData;
using UnityEngine;

public class StageManager : Singleton<StageManager>
{
	/// <summary>
	/// ステージ番号(連番ではない.追加などのイベントで増える)
	/// </summary>
	private int m_StageNum = 0;

	/// <summary>
	/// NPCが出現する波
	/// </summary>
	private int m_CurWaveNum = 0;

	/// <summary>
	/// 1波の中の順番
	/// </summary>
	private int m_WaveOrderNum = 0;

	/// <summary>
	/// １波の最大順序　wave_orderデータとカウント数が違う時が稀にあるため。
	/// </summary>
	private int m_MaxWaveOrderNum = 0;

	/// <summary>
	/// 次のステージへ進んだか
	/// </summary>
	private bool m_IsOnNextStage = false;

	/// <summary>
	/// 現在のステージ全体で何ステージ目かを返す
	/// 基本的には1から。
	/// </summary>
	private int m_CurrentTotalStageNum = 0;

	/// <summary>
	/// ステージ経過時間.複雑化は嫌なのでStage側で時間は事足りる
	/// </summary>
	private float m_StartTime = 0;

	// Stageで倒したnpcの数
	private int m_StageDeadNpcCount = 0;

	// Stageにでてきたnpcの総数
	private int m_StageTotalNpcCount = 0;

	// ステージが何回目？
	private int m_ClearStageCount = 0;

	// =========================================================================
	// Public
	// =========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int stageId)
	{
		m_StageNum = stageId;

		m_CurWaveNum = 1;
		// The order starts at 0, so the first SetNextOrder moves it to 1; after a rollover it
		// restarts at 1, which means wave_order is counted from 1.
		m_WaveOrderNum = 0;

		// Init increments this on every call, and ResetClearStageCount sets it to 1, so the next
		// Init after a reset makes it 2.
		m_ClearStageCount++;

		m_StageDeadNpcCount = 0;
		m_StageTotalNpcCount = GetStageTotalNpcCount(m_StageNum);

		// チュートリアル時はNPC数を変更する
		if(Singleton<GameSystem>.Instance.IsTutorial == true)
		{
			m_StageTotalNpcCount = Singleton<TutorialManager>.Instance.NPC_MAX_COUNT;
		}

		if(Singleton<GameSystem>.Instance.IsEndlessMode)
		{
			// In endless mode this counts stages played: three Init calls give 3 whatever ids were
			// passed. Otherwise the stage id itself is used as the count.
			m_CurrentTotalStageNum++;
		}
		else
		{
			m_CurrentTotalStageNum = stageId;
		}

		//チュートリアルの時は足切り
		if(Singleton<GameSystem>.Instance.IsTutorial == true)
		{
			// The tutorial returns here after its counters are set, so it never reports or updates
			// records.
			return;
		}

		//最初のステージ
		if(m_CurrentTotalStageNum == 1)
		{
			return;
		}

		//1つ前のクリアしたステージ調査
		int previous_stage_num = m_CurrentTotalStageNum - 1;

		if(Singleton<GameSystem>.Instance.GetGameRecordData() != null)
		{
			//アイテム使用履歴を計算、送信
			GimicData[] gimics = Gimics.ToArray();
			// Reports each gimmick used during the previous stage. For example, entering stage 5
			// reports the uses recorded for stage 4.
			for(int i=0;i<gimics.Length;i++)
			{
				//ギミックID
				int gimic_id = gimics[i].id;
				
				//ギミック使用回数
				int use_count = Singleton<GameSystem>.Instance.GetGameRecordData().GetUseGimicCountPerStage(previous_stage_num, gimic_id);
				
				// Gimmicks never used in that stage send no event.
				if(use_count == 0)
					continue;
				
				//ギミック名
				string name = MasterData.Gimics.Get(gimic_id).name;
				
				//送信
				Singleton<TapjoyManager>.Instance.Tracking("use_item", string.Format("use_item-stage_{0}",previous_stage_num),string.Empty, string.Empty, name, use_count);
			}
		}

		//Maxステージ更新してたら送信する
		int pre_max_stage = Singleton<GameSystem>.Instance.GetUserRecordData().MaxStage;

		////Maxステージ更新したら送信
		if(pre_max_stage < m_CurrentTotalStageNum)
		{
			//初ゲームの場合　かつステージ数が1以上であれば事前集計してプラグインでステージ数を送信
		   	//初回ゲームでなければくてレベル更新を送信
			if(Singleton<GameSystem>.Instance.GetUserData().IsFirstPlay)
			{
				if(Singleton<GameSystem>.Instance.GetGameRecordData() != null)
				{
					//ステージ更新+コンティニュー回数
					string stage = string.Format("stage-{0}", previous_stage_num);
					// First-play users send a stage event that carries the total continue count as
					// a string; other users get SetUserLevel instead.
					Singleton<TapjoyManager>.Instance.Tracking("stage", stage, Singleton<GameSystem>.Instance.GetGameRecordData().GetContinueTotalCount().ToString(), null, 0L);
				}
			}
			else
			{
				//ステージ更新
				Singleton<TapjoyManager>.Instance.SetUserLevel(previous_stage_num);	
			}
		}

		//GameCenter用
		Singleton<GameCenterManager>.Instance.SendWaveAchievement(previous_stage_num);

		//Maxステージをここで更新
		bool isMaxStageUpdate = Singleton<GameSystem>.Instance.GetUserRecordData().SetMaxStage(m_CurrentTotalStageNum);

		// SetMaxStage runs only after the comparison above has read the old MaxStage, and its
		// result marks this game record as a new record.
		if(Singleton<GameSystem>.Instance.GetGameRecordData() != null)
		{
			Singleton<GameSystem>.Instance.GetGameRecordData().SetNewRecordStage(isMaxStageUpdate);	
		}

		//コンティニューしてなかったら、記録してあるかをチェック
		if(Singleton<GameSystem>.Instance.IsContinue == false)
		{
			// Only runs without a continue update the no-continue max stage.
			Singleton<GameSystem>.Instance.GetUserRecordData().SetMaxStageWithOutContinue(m_CurrentTotalStageNum);
		}
	}

	public void StartElapseTimer()
	{
		// Real time since startup is used, so time spent with Time.timeScale at zero still counts.
		m_StartTime = Time.realtimeSinceStartup;
	}

	public void StopElapseTimer()
	{
		float time = Time.realtimeSinceStartup - m_StartTime;

		// This needs StartElapseTimer to have been called first. The elapsed time is stored, then
		// read back from the record for tracking, truncated to whole seconds by the int cast.
		Singleton<GameSystem>.Instance.GetGameRecordData().SetStageElapseTime(m_StageNum, time);

		Singleton<TapjoyManager>.Instance.Tracking("play_time", "play_time-total", null, null, string.Format("stage_{0}", m_StageNum), (int)Singleton<GameSystem>.Instance.GetGameRecordData().GetStageElapseTime(m_StageNum));
		
		Singleton<TapjoyManager>.Instance.Tracking("play_time", string.Format("play_time-stage_{0}",m_StageNum),  (int)Singleton<GameSystem>.Instance.GetGameRecordData().GetStageElapseTime(m_StageNum));
	}

	public void ResetClearStageCount()
	{
		m_ClearStageCount = 1;
	}

	// 現在までに何ステージをクリアしたか
	public int GetClearStageCount()
	{
		return m_ClearStageCount;
	}
	
	public void AddDeadNpcCount()
	{
		m_StageDeadNpcCount++;
	}
	
	public int GetLeftNpcCount()
	{
		// For example, 12 total and 5 killed gives 7 left.
		return m_StageTotalNpcCount - m_StageDeadNpcCount;
	}
	
	public int GetDeadNpcCount()
	{
		return m_StageDeadNpcCount;
	}
	
	public int GetMaxNpcCount()
	{
		return m_StageTotalNpcCount;
	}

	/// <summary>
	/// ステージ進行フラグをリセットする
	/// </summary>
	public void ResetOnNextStage()
	{
		m_IsOnNextStage = false;
	}


	/// <summary>
	/// ステージ番号ではなく、現在のステージ数を返す
	/// </summary>
	public int GetCurrentTotalStageNum()
	{

		return m_CurrentTotalStageNum;
	}

	/// <summary>
	/// 次のステージへ進んでいるか
	/// </summary>
	public bool IsOnNextStage()
	{
		return m_IsOnNextStage;
	}

	/// <summary>
	/// 次の順番へ置き換え / NPCが死亡したら呼び出してもらう
	/// </summary>
	public void SetNextOrder()
	{
		m_WaveOrderNum++;
		
		// もし全ての順番が終わっていたら、次のWaveへ移行する
		if(m_WaveOrderNum > GetMaxOrderNum())
		{
			//次のWaveに行くために、今のWaveをカウント
			m_CurWaveNum++;

			//次の順番を初期値へ設定
			m_WaveOrderNum = 1;

			//Wave情報位置を更新
			ViewControllerManager.Instance.StageWaveViewController.UpdateWave();

			Debug.Log("Start Next Wave");
		}

		Debug.Log("Wave Order Num : " + m_WaveOrderNum);
	}

	/// <summary>
	/// 現在の.プレイヤーがIDスタートを踏んだ時次のステージをセットする.
	/// </summary>
	public void SetNextStage()
	{
		// Only the wave and the flag are reset here; the order and NPC counters are reset by Init.
		m_CurWaveNum = 1;
		m_IsOnNextStage = true;
	}

	// 今どのWaveにいるか返す
	public int GetCurrentWaveNum()
	{
		return m_CurWaveNum;
	}

	/// <summary>
	/// 現在のステージ番号を返す.
	/// チュートリアルは(単一の)ステージ番号が入る
	/// </summary>
	public int GetStageNum()
	{
		return m_StageNum;
	}

	/// <summary>
	/// ステージ番号を元にマップ情報を取得
	/// </summary>
	public int GetStageMapId()
	{
		//チュートリアルの場合
		if(Singleton<GameSystem>.Instance.IsTutorial)
		{
			return MasterData.Stages.Get(m_StageNum).map_id;
		}

		// StageのIdを見て、今どのマップを実行してるのか返す
		if(m_CurrentTotalStageNum >= MasterData.Stages.Count())
		{
			int rnd = Random.Range(1,MasterData.Stages.Count ());
			return MasterData.Stages.Get(rnd).map_id;
		}
		else
		{
			return MasterData.Stages.Get(m_StageNum).map_id;
		}

	}

	/// <summary>
	/// ステージ番号から、最大で出てくるNPCの数を返す
	/// </summary>
	public int GetStageNpcMaxCount()
	{
		// ステージのWaveによって出てくるNPCの数がかわる
		StageWaveData[] stageWaveData_array = StageWaves.GetsByStageId(m_StageNum);
		
		for(int i=0; i < stageWaveData_array.Length; i++)
		{
			// This returns the npc_count column of the first row whose wave_num matches the
			// current wave, and 0 if no row matches.
			if(stageWaveData_array[i].wave_num == m_CurWaveNum)
			{
				return stageWaveData_array[i].npc_count;
			}
		}
		
		return 0;
	}

	// 現在のステージWave全体情報
	public StageWaveData GetStageWave()
	{
		// ステージのWaveによって出てくるNPCの数がかわる
		StageWaveData[] stageWaveData_array = StageWaves.GetsByStageId(m_StageNum);
		
		for(int i=0; i < stageWaveData_array.Length; i++)
		{
			// Same scan as GetStageNpcMaxCount, but it returns the whole row, or null if no row
			// matches.
			if(stageWaveData_array[i].wave_num == m_CurWaveNum)
			{
				return stageWaveData_array[i];
			}
		}
		
		return null;
	}

	// 現在のステージWave最大数
	public int GetStageWaveCount()
	{
		// ステージのWaveによって出てくるNPCの数がかわる
		StageWaveData[] stageWaveData_array = StageWaves.GetsByStageId(m_StageNum);

		return stageWaveData_array.Length;
	}

	// 指定ステージのWave最大数
	public int GetStageWaveCount(int stageNum)
	{
		// ステージのWaveによって出てくるNPCの数がかわる
		StageWaveData[] stageWaveData_array = StageWaves.GetsByStageId(stageNum);

		return stageWaveData_array.Length;
	}

	// 現在のWaveにいるNPCの詳細情報
	public StageWaveDetailData GetStageWaveDetail()
	{
		// Finds the detail row for the current spawn order within the current wave.
		StageWaveDetailData[] detailData_array = StageWaveDetails.GetsByStageWaveId(GetStageWave().id);
		
		for(int i=0; i < detailData_array.Length; i++)
		{
			if(detailData_array[i].wave_order == m_WaveOrderNum)
			{
				return detailData_array[i];
			}
		}
		
		return null;
	}

	// 最大のNPC出現順度
	public int GetMaxOrderNum()
	{
		// The number of detail rows in the current wave is used as the highest order number.
		StageWaveDetailData[] detailData_array = StageWaveDetails.GetsByStageWaveId(this.GetStageWave().id);
		return detailData_array.Length;
	}
		
	public int GetStageTotalNpcCount(int stageNum)
	{
		int npcCount = 0;
		
		// ステージのWaveによって出てくるNPCの数がかわる
		StageWaveData[] stageWaveData_array = StageWaves.GetsByStageId(stageNum);
		
		for(int i=0; i < stageWaveData_array.Length; i++)
		{
			StageWaveDetailData[] detailData_array = StageWaveDetails.GetsByStageWaveId(stageWaveData_array[i].id);
			// Each detail row counts as one NPC, so waves with 3 and 5 rows give 8. This can
			// differ from the npc_count column read by GetStageNpcMaxCount.
			npcCount += detailData_array.Length;
		}
		
		return npcCount;
	}
}
