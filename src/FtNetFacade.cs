/*
 * Static entry points for account, stage, skill card, defender upgrade and stage ranking requests,
 * each reporting through an Action<eNetResult> callback, most with a requestLimitCount that
 * defaults to 5. As written, every method body is empty, so a call returns at once, sends nothing
 * and never invokes its callback.
 */
using System;

namespace Zensator.DreamTower
{
    public static class FtNetFacade
    {

        public static void RegisterUser(string userId, string password, string nickName, string email, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        /// <summary>
        /// The only request here without a requestLimitCount parameter.
        /// </summary>
        public static void LoginUser(string userId, string password, Action<eNetResult> fun)
        {
        }

        public static void UpdateUser_baseInfo(Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        public static void Stages_add(int stageId, eStageState state, eQuestState[] questStates, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        /// <summary>
        /// Takes the same arguments as Stages_add, and both bodies are empty, so the two behave
        /// alike.
        /// </summary>
        public static void Stages_addOrUpdate(int stageId, eStageState state, eQuestState[] questStates, 
            Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

    
        public static void SkillCard_add(int skill_id, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        public static void SkillCard_remove(int skill_id, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        public static void SkillCard_updateLevel(int skill_id, int newLevel, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        public static void DefenderUpgrade_add(int defender_id, int level, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        public static void DefenderUpgrade_addOrUpdate(int defender_id, int newLevel, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        /// <summary>
        /// Private, unlike the other ranking methods, so only code inside this class can call it.
        /// </summary>
        private static void rankingStage_add(int stage, int score, float time, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        public static void RankingStage_update(int stage, int score, float time, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        public static void RankingStage_getList(int stage, Action<eNetResult> fun, int requestLimitCount = 5)
        {
        }

        /// <summary>
        /// Takes no arguments and no callback, so a caller gets no result back from it.
        /// </summary>
        public static void TrafficTest()
        {
        }


    }
}
