/*
 * Spawns a stage's attackers wave by wave on timers. StartStage loads all attackers for the stage,
 * sets LastWave to their highest WaveIndex and prepares wave 0. Each Update runs updateTimer,
 * which waits NextWaveStartTime seconds and then raises CreateAttacker every
 * NextAttackerCreateTime seconds. It then runs updateCurrentWave, which spawns the current wave's
 * next attacker through FtActorFactory. Once the wave's death count reaches its attacker count,
 * checkCurrentWave moves to the next wave, resets wave state and kill display, and the start delay
 * runs again. Nothing runs while paused or before InGame.InnerData.StartStage is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
	public class FtStageWave : FtObject
	{
		[Serializable]
		public class NSetting
		{
			public FtDataInfo_StageAttacker[] StageAllAttackers;
			public List<FtDataInfo_StageAttacker> CurWaveAttackers = new List<FtDataInfo_StageAttacker>();
			/// <summary>
			/// The first value is the delay in seconds before a wave's first spawn; the second is
			/// the gap in seconds between spawns within a wave.
			/// </summary>
			public float NextWaveStartTime = 20f;
			public float NextAttackerCreateTime = 1f;
		}

		[Serializable]
		public class NWaveTimer
		{
			public float NextAttackerTimer;
			public float NextWaveTimer;
		}

		[Serializable]
		public class NWaveState
		{
			public bool StartWave;
			public bool UpdateWaveStartTimer;
			public bool UpdateWaveCreateTimer;
			public bool UpdateWave;
			public bool CreateAttacker;
			public int NextAttackerIndex;
			public int TotalAttackerDeathCount;
			public int CurDeadTotalAttakerCount;
			public int WaveAttackerDeathCount;
			public int CurDeathAttackerCount;
			/// <summary>
			/// These 8s last only until StartStage, which resets CurrentWave to 0. LastWave keeps
			/// its previous value when the stage has no attackers.
			/// </summary>
			public int CurrentWave = 8;
			public int LastWave = 8;
		}

		public NSetting WSetting = new NSetting();
		public NWaveTimer WTimer = new NWaveTimer();
		public NWaveState WState = new NWaveState();

		public bool IsAllDeathAttaker
		{
			get
			{
				// This is true once deaths reach the stage total, so a stage with no attackers
				// reads as all dead at once. This class only resets the death counters and never
				// increments them.
				return (WState.TotalAttackerDeathCount <= WState.CurDeadTotalAttakerCount);
			}
		}

		public bool IsLastWave
		{
			get
			{
				return (WState.CurrentWave == WState.LastWave);
			}
		}

		public int CurrentWaveIndex
		{
			get
			{
				return WState.CurrentWave;
			}
		}

		public int CurrentWaveMaxMonsterCount
		{
			get
			{
				return WSetting.StageAllAttackers.Where(a => a.WaveIndex == WState.CurrentWave).ToList().Count;
			}
		}

		public virtual void Update()
		{
			if (FtDataCenter.Instance.Pause || !InGame.InnerData.StartStage)
			{
				return;
			}

			if (!WState.StartWave || WState.CurrentWave > WState.LastWave)
			{
				return;
			}

			updateTimer();

			updateCurrentWave();
		}

		public void StartStage(int stageIndex, int subStageIndex)
		{
			// firstWaveInit below overwrites this with 0, so the first wave also waits the full
			// NextWaveStartTime.
			WTimer.NextWaveTimer = WSetting.NextWaveStartTime;
			WTimer.NextAttackerTimer = 0.0f;
			WState.CurrentWave = 0;

			WSetting.StageAllAttackers = null;
			WSetting.StageAllAttackers = FtDataInfoManager.CollectStageAttacker(stageIndex, subStageIndex);
			WState.TotalAttackerDeathCount = WSetting.StageAllAttackers.Length;
			WState.CurDeadTotalAttakerCount = 0;
			if (0 < WSetting.StageAllAttackers.Length)
			{
				WState.LastWave = WSetting.StageAllAttackers.Select(a => a.WaveIndex).Max();
			}
			WState.StartWave = false;
			firstWaveInit();
		}

		public void EndStage()
		{
			WSetting.StageAllAttackers = null;
			WSetting.CurWaveAttackers.Clear();
		}

		private void firstWaveInit()
		{
			WSetting.CurWaveAttackers.Clear();
			WSetting.CurWaveAttackers = WSetting.StageAllAttackers.Where(a => a.WaveIndex == WState.CurrentWave).ToList();
			WState.WaveAttackerDeathCount = WSetting.CurWaveAttackers.Count;
			WState.CurDeathAttackerCount = 0;
			WState.StartWave = true;
			WState.UpdateWaveStartTimer = true;
			WState.UpdateWaveCreateTimer = false;
			WState.NextAttackerIndex = 0;
			WState.UpdateWave = false;
			// Starting the timer at the full interval makes the first attacker spawn on the first
			// creation tick after the start delay.
			WTimer.NextAttackerTimer = WSetting.NextAttackerCreateTime;
			// Unlike currentWaveInit, this does not refresh the kill counters.
			WTimer.NextWaveTimer = 0.0f;
		}

		private void currentWaveInit(int waveIndex)
		{
			WSetting.CurWaveAttackers.Clear();
			WSetting.CurWaveAttackers = WSetting.StageAllAttackers.Where(a => a.WaveIndex == waveIndex).ToList();
			WState.WaveAttackerDeathCount = WSetting.CurWaveAttackers.Count;
			WState.CurDeathAttackerCount = 0;
			WState.UpdateWaveStartTimer = true;
			WState.UpdateWaveCreateTimer = false;
			WState.UpdateWave = false;
			WState.NextAttackerIndex = 0;
			WTimer.NextAttackerTimer = WSetting.NextAttackerCreateTime;
			FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameCurKillMonster).SetDirectValue(0);
			FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameMaxKillMonster).SetDirectValue(0);
			FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameMaxKillMonster).SetDynamicValue(WState.WaveAttackerDeathCount, false);
			FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameCurKillMonster).SetDynamicValue(WState.CurDeathAttackerCount, false);
		}

		private void updateTimer()
		{
			if (WState.UpdateWaveStartTimer)
			{
				WTimer.NextWaveTimer += Time.deltaTime;
				// With the defaults, the wave starts after 20 s of accumulated deltaTime and
				// switches to the creation timer. The counter goes back to 0 for the next wave's
				// delay.
				if (WSetting.NextWaveStartTime <= WTimer.NextWaveTimer)
				{
					WState.UpdateWaveStartTimer = false;
					WState.UpdateWaveCreateTimer = true;
					WState.UpdateWave = true;
					WTimer.NextWaveTimer = 0.0f;
					FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, string.Format("웨이브 시작! [{0}]", WState.CurrentWave));
				}
			}
			else if (WState.UpdateWaveCreateTimer && !WState.CreateAttacker)
			{
				// This timer does not run while a CreateAttacker request is pending, so at most
				// one spawn is queued. updateCurrentWave clears the flag and the timer after each
				// spawn.
				WTimer.NextAttackerTimer += Time.deltaTime;
				if (WTimer.NextAttackerTimer >= WSetting.NextAttackerCreateTime)
				{
					WState.CreateAttacker = true;
				}
			}
		}

		private bool checkCurrentWave()
		{
			// The wave advances only when all of its attackers are counted dead and it is not the
			// last wave. The level text shows CurrentWave + 1, so wave index 0 appears as 1.
			if (WState.WaveAttackerDeathCount <= WState.CurDeathAttackerCount && !IsLastWave)
			{
				WState.CurrentWave++;
				FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameStageLevel).SetDynamicValue(WState.CurrentWave + 1, true);
				JSingleton<FtWindowManager>.Instance.InGame.Popup.TopUI.SetGlowNotice(FtPopup_InGame_TopBar.eGlowType.Wave);
				currentWaveInit(WState.CurrentWave);
				JSingleton<FtWindowManager>.Instance.InGame.ReStartWaveDelayAnimation();
				return false;
			}
			else if (!WState.CreateAttacker || WSetting.CurWaveAttackers.Count <= WState.NextAttackerIndex)
			{
				// Returns false when no spawn is requested or the wave's list is used up, for
				// example NextAttackerIndex 5 with 5 attackers.
				return false;
			}

			return true;
		}

		private void updateCurrentWave()
		{
			// Spawning also waits for the start production to finish, even after the timers have
			// fired.
			if (!WState.UpdateWave || !JSingleton<FtWindowManager>.Instance.InGame.Popup.StartProduction.Production.ProductionAllComplete)
			{
				return;
			}

			if (!checkCurrentWave())
			{
				return;
			}

			// Attackers spawn in CurWaveAttackers order, which Where keeps from the stage list.
			FtDataInfo_StageAttacker attackderInfo = WSetting.CurWaveAttackers[WState.NextAttackerIndex];
			WState.NextAttackerIndex++;
			WState.CreateAttacker = false;
			WTimer.NextAttackerTimer = 0.0f;

			FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "몬스터 생성.");
			FtActorFactory.MakeAttacker(attackderInfo);
		}
	}
}
