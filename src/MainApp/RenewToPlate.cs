/*
 * When this object sits under a parent named "Head" at zero scale, waits six seconds and then
 * moves it onto the first empty "plate6". It restores full scale, freezes and unsimulates its
 * Rigidbody2D, and re-enables dragging. Istri keeps the coroutine from starting again until the
 * object leaves "Head". Start reads the list from the GetPlates found at a fixed scene path, so
 * that list must already be filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace MAINAPP
{
	public class RenewToPlate : MonoBehaviour
	{
		public List<GameObject> foods;
		bool Istri;
		private void Start()
		{
			foods = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform.GetComponent<GetPlates>().foods;
		}

	private	void Update()
		{
			if(transform.parent.name == "Head" && transform.localScale == new Vector3(0, 0, 0)&&!Istri)
			{
				Istri = true;
				StartCoroutine(Eat());
			}
			if (transform.parent.name != "Head")
			{
				Istri = false;
			}
		}
		/// <summary>
		/// The parent is not rechecked after the six-second wait.
		/// </summary>
		IEnumerator Eat()
		{
			yield return new WaitForSeconds(6);
			// The object itself is a marker for "no empty plate found". If it is still the marker
			// at the check below, the object stays where it is.
			GameObject plate = gameObject;
			foreach (GameObject food in foods)
			{
				if (food.transform.Find("plate6").childCount == 0)
				{
					plate = food.transform.Find("plate6").gameObject;
					break;
				}
			}
			if (plate != gameObject)
			{
				transform.SetParent(plate.transform);
				transform.localPosition = new Vector3(0, 0, 0);
				transform.localScale = Vector3.one;
				transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
				transform.GetComponent<Rigidbody2D>().simulated = false;
				transform.GetComponent<UGUIDrag>().enabled = true;
				transform.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
			}
		}
	}
}
