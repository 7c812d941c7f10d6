/*
 * Keeps one list of stage actors and answers spatial queries over it. Queries keep only live
 * actors within a range, optionally of one type, then narrow to the nearest, a random pick or a
 * cone. AddActor also parents each actor under the in-game root for its type. DamageToActor
 * applies hits, updates HP, hearts and the HUD, then passes the hit to the target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
	public class FtStageActor : FtObject
	{
		/// <summary>
		/// The list is public as well as exposed through Actors. The typed views are lazy LINQ
		/// filters, evaluated again on each enumeration.
		/// </summary>
		public List<FtActor> _actors = new List<FtActor>();
		public List<FtActor> Actors { get { return _actors; } }
		public IEnumerable<FtAttacker> Attackers { get { return _actors.OfType<FtAttacker>(); } }
		public IEnumerable<FtDefender> Defenders { get { return _actors.OfType<FtDefender>(); } }
		public IEnumerable<FtDestination> Destination { get { return _actors.OfType<FtDestination>(); } }

		public void StartStage(int stageIndex, int subStageIndex)
        {
        }

		public void EndStage()
		{
			// Clears references only; the actors themselves are not destroyed here.
			_actors.Clear();
		}

		public void OnArrivedEndPosition(FtAttacker attacker)
		{
			attacker.Animator.SetTrigger("Stop");
			attacker.Animator.SetTrigger("Attack");
			attacker.AttackerState.ActorState = eAttackerState.Attack;
			attacker.LookAt(FtDestination.Instance, false, 1f);
		}

		public IEnumerable<FtActor> SearchActors(Vector3 center, float range)
		{
			return _actors.Where(a => a.IsLive && a.InRange(center, range));
		}

		public IEnumerable<FtActor> SearchActors(Vector3 center, float range, eActorType actorType)
		{
			return _actors.Where(a => a.IsLive && a.ActorType == actorType && a.InRange(center, range));
		}

		public FtActor SearchNearestActor(Vector3 center, float range, eActorType actorType)
        {
			return SearchActors(center, range, actorType).MinBy(a => a.Distance(center));
		}

		public FtActor SearchActor(Vector3 center, float range, eActorType actorType, bool random = false)
		{
			if(random)
            {
				// The matches are copied into a list so the count and the index refer to one
				// snapshot. Unity's int Random.Range excludes its upper bound, so with 3
				// candidates the index is 0, 1 or 2.
				List<FtActor> candidates = SearchActors(center, range, actorType).ToList();
				if (0 == candidates.Count)
					return null;

				int index = Random.Range(0, candidates.Count);
				return candidates[index];
            }

			// Without random, the first match in list order is returned, not the nearest one.
			return SearchActors(center, range, actorType).FirstOrDefault();
		}

		public IEnumerable<FtActor> SearchActors(Vector3 center, float range, eActorType actorType, Vector3 dir, float angle)
		{
			// angle is the full cone width. For example, 90 gives 45 degrees either side of dir,
			// and a target at exactly 45 is excluded by the strict comparison.
			float halfAngle = angle * 0.5f;

			return SearchActors(center, range, actorType).Where(a => Vector3.Angle(dir, a.Position - center) < halfAngle);
		}

		public void AddActor(FtActor actor)
		{
			if (null == actor)
				return;

			// There is no duplicate check, so adding an actor twice lists it twice. Types with no
			// case stay in the list but are not reparented.
			_actors.Add(actor);

			switch (actor.ActorType)
			{
				case eActorType.Destination:
					actor.gameObject.transform.SetParent(InGame.DestinationRoot);
					break;
				case eActorType.Defender:
					actor.gameObject.transform.SetParent(InGame.DefenderRoot);
					break;
				case eActorType.Attacker:
					actor.gameObject.transform.SetParent(InGame.AttackerRoot);
					break;
			}
		}

		/// <summary>
		/// Counts every attacker in the list, live or dead.
		/// </summary>
		public int AttackerCount { get { return Attackers.Count(); } }

		public void RemoveActor(FtActor actor, bool destroy = true)
		{
			// Removes the first occurrence only, and the actor is destroyed even if it was not in
			// the list.
			_actors.Remove(actor);

			if (destroy == true)
				actor.Destroy();
		}

		public int RemoveAllAttackers()
		{
			// Copied to a list first, because removing from _actors while enumerating the lazy
			// Attackers view would throw. Removed attackers are not destroyed.
			var list = Attackers.Where(a => a.IsLive).ToList();
			int count = list.Count;
			foreach (var attacker in list)
			{
				_actors.Remove(attacker);
			}
			return count;
		}

		public void DamageToActor(FtActor hitter, FtActor targetActor, float damage, eDamageType damageType)
		{
			if (null == targetActor || false == targetActor.IsLive)
				return;

			// HP only drops when a Defender hits an Attacker. Any other pair, or a null hitter,
			// goes on to the destination check.
			if (null != hitter && eActorType.Defender == hitter.ActorType && true == targetActor.IsLive && eActorType.Attacker == targetActor.ActorType)
			{
				(targetActor as FtAttacker).Hp -= damage;
				FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, $"{targetActor.name} - HP : {(targetActor as FtAttacker).Hp}");

				FtHudManager.Instance.CreateDamageFont(targetActor, (int)damage);

				if (null != targetActor.HudSetting.HealthBar)
					targetActor.HudSetting.HealthBar.SetHp();

				// At zero HP or below, the hitter gets a reward score popup; the attacker is not
				// removed here.
				if (0 >= (targetActor as FtAttacker).Hp)
				{
					FtAttacker attacker = (FtAttacker)targetActor;
					FtHudManager.Instance.CreateScoreFont(hitter, $"{attacker.DataInfo_Attacker.RewardScore}");
				}
			}
			else if (null != targetActor && eActorType.Destination == targetActor.ActorType)
			{
				FtDestination destination = (FtDestination)targetActor;
				// The result is truncated after subtracting: 3 hearts minus 1.5 damage gives
				// (int)1.5, which is 1.
				destination.HeartCount = (int)(destination.HeartCount - damage);
				FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameHeart).SetDynamicValue(destination.HeartCount);
				JSingleton<FtWindowManager>.Instance.InGame.Popup.TopUI.SetGlowNotice(FtPopup_InGame_TopBar.eGlowType.Heart);
			}

			targetActor.OnHit(damageType);
		}

	}
}
