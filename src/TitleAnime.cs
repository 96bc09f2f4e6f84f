/*
 * Sets the run animation state to play at twice normal speed on start.
 */
using UnityEngine;
[System.SerializableAttribute]
public class TitleAnime : MonoBehaviour
{
    public TitleAnime() { }
    public virtual void Start()
    {
        animation["run"].speed = 2;
    }
    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
