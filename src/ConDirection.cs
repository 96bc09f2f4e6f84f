/*
 * Turns this object every frame to face targetTrs, using its own transform cached in Start.
 */
using UnityEngine;
[System.SerializableAttribute]
public class ConDirection : MonoBehaviour
{
    private Transform thisTrs;
    public Transform targetTrs;
    public ConDirection() { }
    public virtual void Start()
    {
        thisTrs = transform;
    }
    public virtual void Update()
    {
        thisTrs.LookAt(targetTrs);
    }
    public virtual void Main()
    {
    }
}
