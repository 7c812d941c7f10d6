/*
 * Forwards each pointer event from one stage entry to two FtButton visuals so they react together.
 * On hover it also stores the stage number in NetworkManager.stageNum, and it plays the hover or
 * click sound when one is named.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtButton_StageSelect : MonoBehaviour
    {
        public FtButton Button1 = null; 
        public FtButton Button2 = null;
        public string ClickSoundName = null;
        public string HoverSoundName = null;

        public virtual void OnEvent_PointerEnter()
        {
            Button1.OnEvent_PointerEnter();
            Button2.OnEvent_PointerEnter();
            // Takes the stage number from the sixth character of the object's name, e.g. "Stage3"
            // gives '3' - '0' = 3; the name needs at least six characters, with a digit in that
            // position.
            NetworkManager.stageNum = gameObject.name[5] - '0';

            if (false == string.IsNullOrEmpty(HoverSoundName)) 
            {
                JSoundManager.Instance.PlayEffectSync(HoverSoundName);
            }
        }

        public virtual void OnEvent_PointerDown()
        {
            Button1.OnEvent_PointerDown();
            Button2.OnEvent_PointerDown();

            if (false == string.IsNullOrEmpty(ClickSoundName))
            { 
                JSoundManager.Instance.PlayEffectSync(ClickSoundName);
            }
        }

        public virtual void OnEvent_PointerExit()
        {
            Button1.OnEvent_PointerExit();
            Button2.OnEvent_PointerExit();
            
        }
        public virtual void OnEvent_PointerUp()
        {
            Button1.OnEvent_PointerUp();
            Button2.OnEvent_PointerUp();
        }
    }
}
