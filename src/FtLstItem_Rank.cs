/*
 * Fills one row of a ranking list from strings: the grade, class, number and name are joined into
 * a single info line, and the score is shown as given. The rank picks one marker: a gold, silver
 * or bronze trophy for ranks 1 to 3, or the rank as plain text otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtLstItem_Rank : JListItem_base
    {
        public Text Rank;
        public Text Info;
        public Text Score;
        public GameObject GoldTrophy;
        public GameObject SilverTrophy;
        public GameObject BronzTrophy;

        public void Initialize(string rank, string grade, string myClass, string number, string name, string score)
        {
            Info.gameObject.SetActive(true);
            Score.gameObject.SetActive(true);

            Info.text = grade + "학년" + myClass + "반" + number + "번" + name;
            Score.text = score;

            // Every marker is turned off first so that only the one chosen below is left visible.
            GoldTrophy.SetActive(false);
            SilverTrophy.SetActive(false);
            BronzTrophy.SetActive(false);
            Rank.gameObject.SetActive(false);

            int rankint = int.Parse(rank);
            if (rankint == 1)
            {
                GoldTrophy.SetActive(true);
            }

            else if (rankint == 2)
            {
                SilverTrophy.SetActive(true);
            }

            else if (rankint == 3)
            {
                BronzTrophy.SetActive(true);
            }

            else
            {
                Rank.gameObject.SetActive(true);
                Rank.text = rank;
            }
        }
    }
}
