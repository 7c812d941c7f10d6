using System.Collections.Generic;

namespace Zensator.DreamTower
{
    // Stars from the quiz and the best star count per grade, stage and sub-stage (in memory).
    public class StarDataManager
    {
        public static StarDataManager Instance { get; } = new StarDataManager();

        private readonly Dictionary<(int, int, int), int> _best = new Dictionary<(int, int, int), int>();

        // By the share of right answers: none right 0 stars, under 50% 1, under 80% 2, else 3.
        public static int CheckStarCount(int right, int wrong)
        {
            if (right <= 0)
                return 0;
            float share = (float)right / (right + wrong);
            return share < 0.5f ? 1 : share < 0.8f ? 2 : 3;
        }

        // Keeps the better count; returns whether this is a new record.
        public bool CheckNewRecord(int grade, int stageNum, int subStage, int star)
        {
            var key = (grade, stageNum, subStage);
            if (_best.TryGetValue(key, out var best) && best >= star)
                return false;
            _best[key] = star;
            return true;
        }
    }
}
