/*
 * Per-stage record for one owner, with a fixed array of three quest states.
 */
namespace Zensator.DreamTower {
    public class JNetData_StageInfo : JNetData {
        public string OwnerObjectId;
        public int StageId;
        public eStageState State;
        public eQuestState[] QuestStates = new eQuestState[3];
    }
}
