/*
 * Drives the consent dialog once it is instantiated. Start hooks up the three serialized buttons,
 * and the privacy button opens the URL from the model passed to LoadGDPR. Confirm and cancel hand
 * control back to GDPRManager, which raises its event and destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalsarix.GDPR
{
    public class GDPRDialog : MonoBehaviour
    {
        private GDPRModel model;
        
        [SerializeField]
        private Button _PrivacyLink;
        [SerializeField]
        private Button _ConfirmBtn;
        [SerializeField]
        private Button _CancelBtn;
        
        private void Start()
        {
            _PrivacyLink.onClick.AddListener(OnClickPrivacy);
            _ConfirmBtn.onClick.AddListener(OnClickConfirm);
            _CancelBtn.onClick.AddListener(OnClickCancel);
        }

        public void LoadGDPR(GDPRModel model)
        {
            this.model = model;
        }

        private void OnClickPrivacy()
        {
            // Until LoadGDPR has run, model is null and the privacy button does nothing.
            if (model != null)
            {
                Application.OpenURL(model.privacy_url);
            }
        }
        
        private void OnClickConfirm()
        {
            GDPRManager.Instance.Confirm();
        }

        private void OnClickCancel()
        {
            GDPRManager.Instance.Cancel();
        }
    }
}
