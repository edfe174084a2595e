/*
 * Opens popups by type and keeps the views they create in a list used as a stack: Add with a
 * GameObject pushes, and Remove without arguments destroys the newest one still alive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens popups by type and keeps the open ones as a stack; the top one is closed first.
/// </summary>
public class PopupsManager : MonoBehaviorSingleton<PopupsManager>
{
    private List<GameObject> popups = new List<GameObject>();

    public override void Init()
    {
    }

    public void Add(PopupInfo info)
    {
        // Any other type opens nothing.
        switch (info.type)
        {
            case PopupType.SwitchAppTip:
                SwitchAppTipView.ShowSwitchAppTipView(info);
                break;
            case PopupType.IOSSelectVersionLogin:
                IOSSelectVersionLoginView.ShowIOSSelectVersionLoginView(info);
                break;
        }
    }

    public void Add(GameObject popup, PopupInfo info)
    {
        // The info is not kept; only the GameObject goes on the stack.
        popups.Add(popup);
    }

    public void Remove(GameObject popup)
    {
        popups.Remove(popup);
        Destroy(popup);
    }

    public bool Remove()
    {
        // Popups destroyed elsewhere compare equal to null in Unity and are dropped first, so the
        // one closed is the newest still alive; false means none was open.
        popups.RemoveAll(popup => popup == null);
        if (popups.Count == 0)
        {
            return false;
        }
        Remove(popups[popups.Count - 1]);
        return true;
    }
}
