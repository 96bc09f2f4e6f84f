/*
 * Reacts to trigger contacts: when a collider tagged hitObj enters this trigger, it calls penalty
 * and then se_hitObj on the assigned CameraRelativeControl.
 */
using UnityEngine;
[System.SerializableAttribute]
public class ConCol : MonoBehaviour
{
    public CameraRelativeControl CRCchash;
    public iTweenEvent itween;
    public ConCol() { }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
    }
    public virtual void OnTriggerEnter(Collider col)
    {
        if(col.tag == "hitObj")
        {
            CRCchash.penalty();
            CRCchash.se_hitObj();
        }
    }
    public virtual void Main()
    {
    }
}
