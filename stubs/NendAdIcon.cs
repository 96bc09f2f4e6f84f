// Stand-in for nend's ad icon: no ad is fetched or drawn. Show and Hide print the call and keep
// whether the icon shows.
using UnityEngine;

public class NendAdIcon
{
    public static NendAdIcon Instance = new NendAdIcon();
    public bool shown;

    public void Show()
    {
        shown = true;
        Debug.Log("nend: Show");
    }

    public void Hide()
    {
        shown = false;
        Debug.Log("nend: Hide");
    }
}
