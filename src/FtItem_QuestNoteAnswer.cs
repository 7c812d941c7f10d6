/*
 * One answer slot in the wrong-answer review. Initialize finds the slot's marks, images and answer
 * text among its direct children by exact name, then hides the slot. InitAnswer marks the correct
 * option and the player's wrong pick, and shows the option's content for OX and multiple-choice
 * questions. InitAnswer uses the found fields without null checks, so Initialize must run first
 * and the children must carry the expected names.
 */
namespace Zensator.DreamTower
{
    using UnityEngine;
    using UnityEngine.UI;

    public class FtItem_QuestNoteAnswer : MonoBehaviour
    {

        public GameObject Target;
        public Text Answer;
        public GameObject CollectMark;
        public GameObject WrongMark;
        public GameObject WrongImage;
        public GameObject OImage;
        public GameObject XImage;

        public string AnswerValue;
        //==========================================================
        public void Initialize()
        {
            Target = this.gameObject;
            // Only direct children are searched. Unmatched names are skipped, and if two children
            // share a name the later one wins.
            for (int i = 0; i < Target.transform.childCount; i++)
            {
                GameObject target = Target.transform.GetChild(i).gameObject;
                if (target.name == "WrongMark")
                    WrongMark = target;
                else if (target.name == "CollectMark")
                    CollectMark = target;
                else if (target.name == "Text_Answer")
                    Answer = target.GetComponent<Text>();
                else if (target.name == "OImage")
                    OImage = target;
                else if (target.name == "XImage")
                    XImage = target;
                else if (target.name == "WrongImage")
                    WrongImage = target;
                else
                    continue;
            }
            // The slot starts hidden, and the owning window activates the slots a question type
            // needs.
            Target.gameObject.SetActive(false);
        }

        public void InitAnswer(eDataInfoQuestType type, string exValue, string collectAnswer, string selectAnswer)
        {
            AnswerValue = exValue;

            // The correct answer is checked first. If the player picked the correct option, only
            // its CollectMark shows. With correct "2" and selected "3", slot "2" gets CollectMark,
            // slot "3" gets WrongMark and WrongImage, and every other slot gets neither.
            if (collectAnswer == exValue)
            {
                CollectMark.SetActive(true);
                WrongMark.SetActive(false);
                WrongImage.SetActive(false);
            }
            else if (exValue == selectAnswer)
            {
                CollectMark.SetActive(false);
                WrongMark.SetActive(true);
                WrongImage.SetActive(true);
            }
            else
            {
                CollectMark.SetActive(false);
                WrongMark.SetActive(false);
                WrongImage.SetActive(false);
            }

            // For OX only "O" or "X" switch the images; any other value leaves them as they were.
            // Types other than OX and MultipleChoice change only the marks.
            if(type == eDataInfoQuestType.OX)
            {
                if (exValue == "O")
                {
                    OImage.SetActive(true);
                    XImage.SetActive(false);
                }
                else if (exValue == "X")
                {
                    OImage.SetActive(false);
                    XImage.SetActive(true);
                }
            }
            else if(type == eDataInfoQuestType.MultipleChoice)
            {
                // Only multiple-choice slots show their option text; OX slots use images instead.
                Answer.gameObject.SetActive(true);
                Answer.text = exValue;
            }
        }
    }

}
