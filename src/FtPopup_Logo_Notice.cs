/*
 * Notice popup that shows a message by scaling Background from zero to full size, and hides it by
 * scaling back to zero before deactivating itself. StartSetUp must run before EndSetUp, because
 * StartSetUp is what caches the CanvasGroup that EndSetUp uses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zensator.DreamTower
{
    public class FtPopup_Logo_Notice : JWindow_base
    {
        public DG.Tweening.Ease OpenCurveType = DG.Tweening.Ease.InOutCirc;
        public DG.Tweening.Ease CloseCurveType = DG.Tweening.Ease.InOutCirc;
        public float ScaleTime = 0.3f;
        public float PounchTime = 0.2f;

        public FtWindow_Logo Logo;//로그인창
        public RectTransform Background;//백그라운드(로그인양식) 애니메이션을 위해
        public Text NoticeText;

        protected CanvasGroup canvasgroup;
        public bool IdentityNotice;

        public void StartSetUp(string noticeText)
        {
            NoticeText.text = noticeText;
            IdentityNotice = false;
            canvasgroup = Background.gameObject.GetComponent<CanvasGroup>();
            canvasgroup.blocksRaycasts = false;
            Background.localScale = Vector3.zero;

            Background.DOScale(Vector3.one, ScaleTime).SetEase(OpenCurveType).OnComplete(() =>
            {
                canvasgroup.blocksRaycasts = true;
            });
        }

        public void EndSetUp()
        {
            canvasgroup.blocksRaycasts = false;
            Background.localScale = Vector3.one;

            // After shrinking, raycasts are turned back on and IdentityNotice is set to true, so
            // the flag reads false while a notice is shown and true once it has been dismissed.
            Background.DOScale(Vector3.zero, ScaleTime).SetEase(CloseCurveType).OnComplete(() =>
            {
                canvasgroup.blocksRaycasts = true;
                IdentityNotice = true;
                this.gameObject.SetActive(false);
            });
        }

        public void OnClick_Notice_Close()
        {
            EndSetUp();
        }
    }

}
