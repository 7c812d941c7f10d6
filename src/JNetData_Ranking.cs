/*
 * Ranking entry: owner id and nickname, with a stage, a time and a score.
 */
namespace Zensator.DreamTower {
    public class JNetData_Ranking : JNetData {
        public eRankingType RankingType;
        public string OwnerObjectId = "";
        public string NickName = "";
        public int Stage;
        public float Time;
        public int Score;
    }
}
