/*
 * Empty hooks for subclasses to override; Start caches the UIController on the same object.
 */
using UnityEngine;


public class ClickEvent : MonoBehaviour
{
	protected UIController uiController;
	// Use this for initialization
	virtual protected void Start ()
	{
		uiController = transform.GetComponent<UIController> ();
	}

	virtual public void OnCSCall (string num, GameObject obj)
	{

	}

	virtual public void OnLoadStatus (string num, GameObject obj)
	{

	}
}
