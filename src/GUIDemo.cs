using System;
using Jalsarix.GDPR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logs the GDPR dialog's events and opens the dialog from a button drawn with immediate-mode GUI.
/// The manager is fetched lazily through the gdprManager property and cached, Start subscribes the
/// three handlers and OnDestroy removes them.
/// </summary>
public class GUIDemo : MonoBehaviour
{
    private GDPRManager _gdprManager;
    private GDPRManager gdprManager
    {
        get
        {
            // GDPRManager.Instance creates the singleton when it is absent, so this getter does
            // not yield null.
            if (_gdprManager == null) _gdprManager = GDPRManager.Instance;
            return _gdprManager;
        }
    }

    private void Start()
    {
        gdprManager.OnShow += GdprManagerOnOnShow;
        gdprManager.OnConfirm += GdprManagerOnOnConfirm;
        gdprManager.OnCancel += GdprManagerOnOnCancel;
    }

    private void OnDestroy()
    {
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

    private void OnGUI()
    {
        // GUI.Button returns true only on the pass where a click completes, so Show runs once per
        // click, and each call instantiates a fresh dialog.
        if (GUI.Button(new Rect(500, 100, 250, 200), "Show"))
        {
            gdprManager.Show("https://game.example/privacy-policy/");
        }
    }
}
