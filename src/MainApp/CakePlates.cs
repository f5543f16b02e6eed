/*
 * Arranges this object's direct children in a horizontal row every frame, choosing fixed local x
 * positions from the child count. Under a parent named "6_1", "6_2" or "6_3" it handles two to
 * five children; under any other parent it handles only two or three. Any other count, including
 * zero or one, leaves the children wherever they already are.
 */
using UnityEngine;

namespace MAINAPP
{
	public class CakePlates : MonoBehaviour
	{
		void Start()
		{

		}

		void Update()
		{
			// The parent name is read again each frame, so moving this object under another parent
			// changes which layouts apply from the next frame on.
			if (transform.parent.name == "6_1" || transform.parent.name == "6_2" || transform.parent.name == "6_3")
			{
				if (transform.childCount == 2)
				{
					transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
					transform.GetChild(1).localPosition = new Vector3(15, 0, 0);
				}
				if (transform.childCount == 3)
				{
					transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
					transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
					transform.GetChild(2).localPosition = new Vector3(15, 0, 0);
				}
				// Four children go to x = -15, -7, 7, 15, so the gaps are 8, 14 and 8, not equal.
				if (transform.childCount == 4)
				{
					transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
					transform.GetChild(1).localPosition = new Vector3(-7, 0, 0);
					transform.GetChild(2).localPosition = new Vector3(7, 0, 0);
					transform.GetChild(3).localPosition = new Vector3(15, 0, 0);
				}
				if (transform.childCount == 5)
				{
					transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
					transform.GetChild(1).localPosition = new Vector3(-7, 0, 0);
					transform.GetChild(2).localPosition = new Vector3(0, 0, 0);
					transform.GetChild(3).localPosition = new Vector3(7, 0, 0);
					transform.GetChild(4).localPosition = new Vector3(15, 0, 0);
				}
			}
			else
			{
				if (transform.childCount == 2)
				{
					transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
					transform.GetChild(1).localPosition = new Vector3(15, 0, 0);
				}
				if (transform.childCount == 3)
				{
					transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
					transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
					transform.GetChild(2).localPosition = new Vector3(15, 0, 0);
				}
			}
		}
	}
}
