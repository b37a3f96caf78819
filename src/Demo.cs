/*
 * Wires a UI button to open the GDPR consent dialog and logs the dialog's show, confirm and cancel
 * events. Start subscribes three handlers to the GDPRManager singleton and makes the button call
 * Show with a privacy-policy address. OnDestroy detaches the handlers so the manager does not keep
 * calling into a destroyed component.
 */
using System;
using Jalsarix.GDPR;
using UnityEngine;
using UnityEngine.UI;

public class Demo : MonoBehaviour
{
    public Button show;
    
    private void Start()
    {
        var gdprManager = GDPRManager.Instance;
        
        gdprManager.OnShow += GdprManagerOnOnShow;
        gdprManager.OnConfirm += GdprManagerOnOnConfirm;
        gdprManager.OnCancel += GdprManagerOnOnCancel;

        show.onClick.AddListener(() =>
        {
            gdprManager.Show("https://game.example/privacy-policy/");
        });
    }

    private void OnDestroy()
    {
        var gdprManager = GDPRManager.Instance;
        if (gdprManager != null)
        {
            gdprManager.OnShow -= GdprManagerOnOnShow;
            gdprManager.OnConfirm -= GdprManagerOnOnConfirm;
            gdprManager.OnCancel -= GdprManagerOnOnCancel;
        }
    }

    private void GdprManagerOnOnCancel(object sender, EventArgs e)
    {
        Debug.Log("GdprManagerOnOnCancel");
    }

    private void GdprManagerOnOnConfirm(object sender, EventArgs e)
    {
        Debug.Log("GdprManagerOnOnConfirm");
    }

    private void GdprManagerOnOnShow(object sender, EventArgs e)
    {
        Debug.Log("GdprManagerOnOnShow");
    }
}
