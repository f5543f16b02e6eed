/*
 * Once, in Awake, collects every object in this hierarchy, inactive ones and this object included,
 * that has a direct child named "plate6" into foods. RenewToPlate later reads this list.
 */
using System.Collections.Generic;
using UnityEngine;
namespace MAINAPP
{
	public class GetPlates : MonoBehaviour
	{
		public List<GameObject> foods;
		private void Awake()
		{
			foreach (Transform food in GetComponentsInChildren<Transform>(true))
			{
				if (food.Find("plate6"))
				{
					foods.Add(food.gameObject);
				}
			}
		}

		private void Update()
		{
		}
	}
}
