/*
 * Awake copies the parent object's name into this object's TextMesh, which needs both a parent and
 * a TextMesh.
 */
using UnityEngine;

[System.Serializable]
public class changeText : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Awake (){
		TextMesh textMesh = (TextMesh) GetComponent( typeof(TextMesh) );
		textMesh.text = transform.parent.name;
	}

    public virtual void Start () {
		
	}

    public virtual void Update () {
		
	}
}
