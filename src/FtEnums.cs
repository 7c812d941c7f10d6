namespace Zensator.DreamTower
{
    // The eight real types index FtDataInfoManager's tables 0..7.
    public enum eDataInfoType { Unknown = -1, StageInfo, Defender, Attacker, Skill, Buff, StageDefender, StageAttacker, QuestTable }
    public enum eDataInfoQuestType { OX = 0, MultipleChoice = 1 }
    // Rows of the wave sheets whose AttackerType is NORMAL (an empty cell) are dropped.
    public enum eAttackerType { NORMAL = 0 }
    public enum eActorType { Unknown, Attacker, Defender, Destination }
    public enum eAttackerState { Ready, Move, Attack, Skill, Die }
    public enum eDefenderState { FindTarget, Attack }
    public enum eDamageType { Single, Splash, Dot, Range, Channel, Chain }
    public enum eDynamicText
    {
        InGameStageLevel, InGameScore, InGameGold, InGameHeart, InGameCurKillMonster, InGameMaxKillMonster,
        GameResultScore, GameResultMaxCombo, GameResultAnswerCount, GameResultErrorCount, Max,
    }
    public enum eLoggerColor { YELLOW_GameLogic, RED_GameDebug, GREEN_Notice, CYAN_Test }
    public enum eSceneType { StartScene, Logo, Lobby, MainGame }
    public enum eInputState { Normal, Construct, Upgrade }
    public enum eWindowType { Logo, Lobby, InGame, ConstructMenu, UpgradeMenu, GameResult, QuestNote, Rank }
    // The animator trigger names.
    public enum eStateInfo { Move }

    // Read from sheet cells (by number) or only named in signatures; no member is used by name.
    public enum eAbnormalType { }
    public enum eAbnormalParamApplyType { }
    public enum eAttackType { }
    public enum eActorSkillType { }
    public enum eSearchTargetType { }
    public enum eNetResult { }
    public enum eStageState { }
    public enum eQuestState { }
    public enum eRankingType { }

    public interface Interface_FtScene { }
    public interface Interface_FtWindow { }
}
