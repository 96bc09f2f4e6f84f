// Stand-in for the AID ad SDK: no dialog opens and the app does not exit; each call is printed.
using UnityEngine;

public static class Aid
{
    public static void showDialog() { Debug.Log("aid: showDialog"); }
    public static void aidExitbyBackButton() { Debug.Log("aid: aidExitbyBackButton"); }
}
