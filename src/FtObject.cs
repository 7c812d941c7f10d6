/*
 * Base object with shortcuts to the root and both scene singletons; the stage properties read
 * through InGame, so they need FtScene_InGame.Instance to be set.
 */
namespace Zensator.DreamTower
{
    public class FtObject : JObject
    {
        // 전역 컴포넌트
        public FtRoot        Root            => FtRoot.Instance;
        public FtStageGameMap StageGameMap    => InGame.StageGameMap;
        public FtStageWave StageWave          => InGame.StageWave;
        public FtStageActor StageActor        => InGame.StageActor;
        public FtStageUserInput UserInput     => InGame.UserInput;

        // 현재 씬 정보
        public FtScene_Lobby Lobby            => FtScene_Lobby.Instance;
        public FtScene_InGame InGame          => FtScene_InGame.Instance;
    }
}
