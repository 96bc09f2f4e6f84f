// Stand-in for iTween's iTweenEvent component, which plays a tween set up in the editor. Nothing
// moves here: Play prints the call and counts it.
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    public int played;

    public void Play()
    {
        played++;
        Debug.Log("iTween: Play");
    }
}
