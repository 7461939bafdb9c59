/*
 * Gives a sprite a drop shadow. Refresh creates or reuses a child object at the local offset
 * position, copies the parent's rotation and current sprite, and tints it black at alpha. Call
 * Refresh again after changing any of these.
 */
using UnityEngine;

public class GameObjectShadow : MonoBehaviour {

	public Vector3 position;
	public float alpha;

	private GameObject shadow;
	// Use this for initialization
	void Start () {
		Refresh();
	}
	public void Refresh(){
		Sprite sp=gameObject.GetComponent<SpriteRenderer> ().sprite;
		
		if(shadow==null)
		{
			shadow=new GameObject("shadow");
		}
		shadow.transform.parent=gameObject.transform;
		shadow.transform.localPosition=position;
		shadow.transform.localRotation=gameObject.transform.localRotation;
		if(shadow.GetComponent<SpriteRenderer>()==null){
			shadow.AddComponent<SpriteRenderer>();
		}
		shadow.GetComponent<SpriteRenderer>().sprite=sp;
		shadow.GetComponent<SpriteRenderer>().color=new Color(0,0,0,alpha);
	}
}
