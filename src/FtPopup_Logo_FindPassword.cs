/*
 * Popup window built on JWindow_base that only holds a reference to the FtWindow_Logo login
 * window.
 */
using UnityEngine;
using DG.Tweening;

namespace Zensator.DreamTower
{
    public class FtPopup_Logo_FindPassword : JWindow_base
    {
        public FtWindow_Logo Logo;//로그인창
    }
}
