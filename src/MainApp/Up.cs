/*
 * Mirrors a three-way selector onto this object's display and onto cakes past a set point. Each
 * frame it checks which of "1", "2" and "3" under the sibling Machine5/Change is active. It shows
 * the matching child under "room" and hides the other two. For every child of Start/CakeRoom whose
 * local x exceeds 1400, it shows the matching variant in both "bag1" and "bag2" and hides the
 * others. The three blocks run in sequence, so if several selector children are active, the last
 * one wins; if none is active, nothing changes.
 */
using UnityEngine;

namespace MainApp
{
    public class Up : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Only the selector child's own active flag is read, not whether its parents are
            // active.
            if (transform.parent.Find("Machine5").Find("Change").Find("1").gameObject.activeSelf)
            {
                transform.Find("room").Find("1").gameObject.SetActive(true);
                transform.Find("room").Find("2").gameObject.SetActive(false);
                transform.Find("room").Find("3").gameObject.SetActive(false);
                for (int i = 0; i < transform.parent.Find("Start").Find("CakeRoom").childCount; i++)
                {
                    // Only cakes lying beyond x = 1400 in CakeRoom's local space are changed; a
                    // cake at exactly 1400 keeps its current bag variant.
                    if (transform.parent.Find("Start").Find("CakeRoom").GetChild(i).localPosition.x>1400f)
                    {
                        // bag1 and bag2 are always set together, so both bags of a cake show the
                        // same variant.
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("1").gameObject.SetActive(true);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("1").gameObject.SetActive(true);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("2").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("2").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("3").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("3").gameObject.SetActive(false);
                    }
                }
            }

            // This is not an else-if, so it still runs when "1" was also active and overrides that
            // result.
            if (transform.parent.Find("Machine5").Find("Change").Find("2").gameObject.activeSelf)
            {
                transform.Find("room").Find("2").gameObject.SetActive(true);
                transform.Find("room").Find("1").gameObject.SetActive(false);
                transform.Find("room").Find("3").gameObject.SetActive(false);
                for (int i = 0; i < transform.parent.Find("Start").Find("CakeRoom").childCount; i++)
                {
                    if (transform.parent.Find("Start").Find("CakeRoom").GetChild(i).localPosition.x > 1400f)
                    {
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("1").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("1").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("2").gameObject.SetActive(true);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("2").gameObject.SetActive(true);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("3").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("3").gameObject.SetActive(false);
                    }
                }
            }
            // Same pattern for variant 3; the hiding order differs, but the end state matches the
            // other blocks.
            if (transform.parent.Find("Machine5").Find("Change").Find("3").gameObject.activeSelf)
            {
                transform.Find("room").Find("3").gameObject.SetActive(true);
                transform.Find("room").Find("2").gameObject.SetActive(false);
                transform.Find("room").Find("1").gameObject.SetActive(false);

                for (int i = 0; i < transform.parent.Find("Start").Find("CakeRoom").childCount; i++)
                {
                    if (transform.parent.Find("Start").Find("CakeRoom").GetChild(i).localPosition.x > 1400f)
                    {
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("1").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("1").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("2").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("2").gameObject.SetActive(false);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag1").Find("3").gameObject.SetActive(true);
                        transform.parent.Find("Start").Find("CakeRoom").GetChild(i).Find("bag2").Find("3").gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
