/*
 * Lazily created, lock-guarded singleton that owns the consent dialog's lifecycle. The constructor
 * loads the "gdpr" prefab from Resources. Show(string) wraps the URL in a GDPRModel, instantiates
 * the prefab, hands the model to its GDPRDialog and raises OnShow. Confirm and Cancel raise their
 * own event first and then destroy the dialog.
 */
using System;
using UnityEngine;

namespace Jalsarix.GDPR
{
    public class GDPRManager
    {
        private static readonly object _lock = new object();

        public GameObject gdprPrefab;
        /// <summary>
        /// Holds only the most recently shown dialog, because a second Show before Confirm or
        /// Cancel overwrites the reference and Dismiss then destroys just that newest one.
        /// </summary>
        private GameObject gdprInstance;
        
        #region singleton
        private static GDPRManager instance;
        
        private GDPRManager()
        {
            gdprPrefab = Resources.Load<GameObject>("gdpr");
        }
    
        public static GDPRManager Instance
        {
            get
            {
                lock (_lock)
                {
                    if (instance != null) return instance;
                    instance = new GDPRManager();
                    return instance;
                }
            }
        }
        #endregion

        private void Show(GDPRModel model)
        {
            gdprInstance = MonoBehaviour.Instantiate(gdprPrefab);
            var gdprDialog = gdprInstance.GetComponent<GDPRDialog>();
            gdprDialog.LoadGDPR(model);

            if (OnShow != null) OnShow(this, EventArgs.Empty);
        }
        
        public void Show(string privacyUrl)
        {
            var model = new GDPRModel
            {
                privacy_url = privacyUrl
            };
            
            Show(model);
        }
        
        public void Confirm()
        {
            // Listeners run before Dismiss, so the dialog still exists while they execute.
            if (OnConfirm != null) OnConfirm(this, EventArgs.Empty);
            Dismiss();
        }

        public void Cancel()
        {
            if (OnCancel != null) OnCancel(this, EventArgs.Empty);
            Dismiss();
        }

        private void Dismiss()
        {
            MonoBehaviour.Destroy(gdprInstance);
        }

        public event EventHandler<EventArgs> OnShow;
        public event EventHandler<EventArgs> OnConfirm;
        public event EventHandler<EventArgs> OnCancel;
    }
}
