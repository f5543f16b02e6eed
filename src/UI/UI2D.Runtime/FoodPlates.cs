/*
 * Spreads this transform's children along the local x axis every frame, using fixed slots for one
 * to five children. A wider set (±25, ±13) is used when the object is named "PlateRoom", and a
 * narrower set (±15, ±7) otherwise. Because positions are reassigned every frame, children that
 * are added or removed are laid out again at once, and any manual local position is overwritten.
 * The y and z components are always reset to 0.
 */
using UnityEngine;
using MainApp.Script.Drag2D;

namespace MAINAPP
{
    public class FoodPlates : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // The name must match "PlateRoom" exactly; any other name, including case variants,
            // uses the narrow layout.
            if (transform.name == "PlateRoom")
            {
                if (transform.childCount == 1)
                {
                    transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
                }

                // Example: two children sit at -25 and 25. Three add a middle child at 0. Four
                // fill inner slots at -13 and 13 instead of the middle. Five use all of -25, -13,
                // 0, 13 and 25. Order follows sibling index, so GetChild(0) is leftmost.
                if (transform.childCount == 2)
                {
                    transform.GetChild(0).localPosition = new Vector3(-25, 0, 0);
                    transform.GetChild(1).localPosition = new Vector3(25, 0, 0);
                }

                if (transform.childCount == 3)
                {
                    transform.GetChild(0).localPosition = new Vector3(-25, 0, 0);
                    transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
                    transform.GetChild(2).localPosition = new Vector3(25, 0, 0);
                }

                if (transform.childCount == 4)
                {
                    transform.GetChild(0).localPosition = new Vector3(-25, 0, 0);
                    transform.GetChild(1).localPosition = new Vector3(-13, 0, 0);
                    transform.GetChild(2).localPosition = new Vector3(13, 0, 0);
                    transform.GetChild(3).localPosition = new Vector3(25, 0, 0);
                }

                if (transform.childCount == 5)
                {
                    transform.GetChild(0).localPosition = new Vector3(-25, 0, 0);
                    transform.GetChild(1).localPosition = new Vector3(-13, 0, 0);
                    transform.GetChild(2).localPosition = new Vector3(0, 0, 0);
                    transform.GetChild(3).localPosition = new Vector3(13, 0, 0);
                    transform.GetChild(4).localPosition = new Vector3(25, 0, 0);
                }
            }
            else
            {
                // Same pattern on the narrower scale. For example, four children sit at -15, -7, 7
                // and 15.
                if (transform.childCount == 1)
                {
                    transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
                }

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

                if (transform.childCount == 4)
                {
                    transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
                    transform.GetChild(1).localPosition = new Vector3(-7, 0, 0);
                    transform.GetChild(2).localPosition = new Vector3(7, 0, 0);
                    transform.GetChild(3).localPosition = new Vector3(15, 0, 0);
                }

                // Five is the largest count handled. With zero or six or more children no branch
                // matches, and children stay where they were last placed.
                if (transform.childCount == 5)
                {
                    transform.GetChild(0).localPosition = new Vector3(-15, 0, 0);
                    transform.GetChild(1).localPosition = new Vector3(-7, 0, 0);
                    transform.GetChild(2).localPosition = new Vector3(0, 0, 0);
                    transform.GetChild(3).localPosition = new Vector3(7, 0, 0);
                    transform.GetChild(4).localPosition = new Vector3(15, 0, 0);
                }
            }
        }
    }
}
