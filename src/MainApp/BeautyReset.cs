/*
 * Resets and animates six UI groups named "1" to "6" while the "sitroom" under Down/43 holds a
 * child. Each group has a "ca" image with a fixed home position. While a group is inactive, its
 * images are faded back to opaque and "ca" is moved back home, so the group is ready the next time
 * it is shown. While a group is active, and its "1" image is opaque and "ca" is at home, "ca"
 * blinks by fading out and in over one second each. If "ca" has been moved away from home, it is
 * faded back to opaque instead. Groups 3, 4 and 6 also carry a nested image inside "ca" that fades
 * along with it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class BeautyReset : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // The sitroom is reached four parents up, through Down/43/sitroom. Nothing below runs
            // while that room is empty, so all groups then keep whatever alpha and position they
            // last had.
            if (transform.parent.parent.parent.parent.Find("Down").Find("43").Find("sitroom").childCount != 0)
            {
                // An inactive group is reset every frame: its images fade back to alpha 1 over 1
                // second and "ca" returns to its home position, (255, 182) for group 1.
                if (!transform.Find("1").gameObject.activeSelf)
                {
                    transform.Find("1").Find("1").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("1").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    // Every later check compares "ca" to this same home vector, so changing one of
                    // them without the others breaks the blink and restore logic for this group.
                    transform.Find("1").Find("ca").localPosition = new Vector3(255f, 182f, 0);

                }
                // This is checked again after the reset block rather than with else, so the state
                // is read as it stands at this point in the frame.
                if (transform.Find("1").gameObject.activeSelf)
                {
                    // Unity's Vector3 == compares with a small tolerance, while the alpha check is
                    // an exact float equality. The blink therefore starts only once a fade has
                    // landed exactly on 1.
                    if(transform.Find("1").Find("1").GetComponent<Image>().color.a == 1f&& transform.Find("1").Find("ca").localPosition == new Vector3(255f, 182f, 0))
                    {
                        // The blink is driven by exact alpha endpoints. At alpha 1 a fade to 0
                        // starts. While the tween runs the alpha is between the endpoints, so
                        // neither branch fires. When it reaches 0 the next frame starts the fade
                        // back to 1, giving a loop of about 1 second out and 1 second in.
                        if (transform.Find("1").Find("ca").GetComponent<Image>().color.a == 1f)
                        {
                            transform.Find("1").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                        }
                        // In the same frame as the fade-out starts, the tween has not advanced
                        // yet, so the alpha is still 1 and this branch does not fire.
                        if (transform.Find("1").Find("ca").GetComponent<Image>().color.a == 0f)
                        {
                            transform.Find("1").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                        }
                    }
                    // When "ca" is away from home, for example after being moved elsewhere, it is
                    // faded to fully visible instead of blinking.
                    if (transform.Find("1").Find("ca").localPosition != new Vector3(255f, 182f, 0)) {
                        transform.Find("1").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    }
                }
                // Group 2 follows the same reset, blink and restore pattern as group 1, with home
                // position (280, 317).
                if (!transform.Find("2").gameObject.activeSelf)
                {
                    transform.Find("2").Find("1").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("2").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("2").Find("ca").localPosition = new Vector3(280f, 317f, 0);
                }
                if (transform.Find("2").gameObject.activeSelf)
                {
                    // The blink runs only when both conditions hold: the "1" image is fully opaque
                    // and "ca" sits at (280, 317).
                    if (transform.Find("2").Find("1").GetComponent<Image>().color.a == 1f && transform.Find("2").Find("ca").localPosition == new Vector3(280f, 317f, 0))
                    {
                        if (transform.Find("2").Find("ca").GetComponent<Image>().color.a == 1f)
                        {
                            transform.Find("2").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                        }
                        if (transform.Find("2").Find("ca").GetComponent<Image>().color.a == 0f)
                        {
                            transform.Find("2").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                        }
                    }
                    if (transform.Find("2").Find("ca").localPosition != new Vector3(280f, 317f, 0))
                    {
                        transform.Find("2").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    }
                }
                // Group 3 has six numbered images plus "ca" and its first child, and all of them
                // are restored to opaque. Its home position is (237, 206).
                if (!transform.Find("3").gameObject.activeSelf)
                {
                    transform.Find("3").Find("1").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("3").Find("2").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("3").Find("3").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("3").Find("4").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("3").Find("5").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("3").Find("6").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("3").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    // The reset reaches the inner image through GetChild(0), while the blink below
                    // finds it by the name "ca". Both must point to the same object for the pair
                    // to fade together.
                    transform.Find("3").Find("ca").GetChild(0).GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("3").Find("ca").localPosition = new Vector3(237f, 206f, 0);
                }
                if (transform.Find("3").gameObject.activeSelf)
                {
                    // Group 3 blinks "ca" and its nested "ca" image together. The nested image's
                    // alpha is never checked, so the outer image's alpha alone decides each step.
                    if (transform.Find("3").Find("1").GetComponent<Image>().color.a == 1f && transform.Find("3").Find("ca").localPosition == new Vector3(237f, 206f, 0))
                    {
                        if (transform.Find("3").Find("ca").GetComponent<Image>().color.a == 1f)
                        {
                            transform.Find("3").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                            // The nested image gets the same 1-second fade, so the two stay in
                            // step as long as they start from the same alpha.
                            transform.Find("3").Find("ca").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                        }
                        if (transform.Find("3").Find("ca").GetComponent<Image>().color.a == 0f)
                        {
                            transform.Find("3").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                            transform.Find("3").Find("ca").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                        }
                    }
                    // The restore branch fades only the outer "ca". The nested image keeps the
                    // alpha it had when "ca" left its home position.
                    if (transform.Find("3").Find("ca").localPosition != new Vector3(237f, 206f, 0))
                    {
                        transform.Find("3").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    }
                }
                // Group 4 mirrors group 3 with a single numbered image. Its home position is (164,
                // 337).
                if (!transform.Find("4").gameObject.activeSelf)
                {
                    transform.Find("4").Find("1").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("4").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("4").Find("ca").GetChild(0).GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("4").Find("ca").localPosition = new Vector3(164f, 337f, 0);
                }
                if (transform.Find("4").gameObject.activeSelf)
                {
                    // The blink for group 4 runs only while "ca" is at (164, 337) and the "1"
                    // image is fully opaque.
                    if (transform.Find("4").Find("1").GetComponent<Image>().color.a == 1f && transform.Find("4").Find("ca").localPosition == new Vector3(164f, 337f, 0))
                    {
                        if (transform.Find("4").Find("ca").GetComponent<Image>().color.a == 1f)
                        {
                            transform.Find("4").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                            transform.Find("4").Find("ca").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                        }
                        if (transform.Find("4").Find("ca").GetComponent<Image>().color.a == 0f)
                        {
                            transform.Find("4").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                            transform.Find("4").Find("ca").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                        }
                    }
                    if (transform.Find("4").Find("ca").localPosition != new Vector3(164f, 337f, 0))
                    {
                        transform.Find("4").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    }
                }
                // Group 5 restores three numbered images and "ca", which has no nested image. Its
                // home position is (249, 143).
                if (!transform.Find("5").gameObject.activeSelf)
                {
                    transform.Find("5").Find("1").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("5").Find("2").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("5").Find("3").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("5").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("5").Find("ca").localPosition = new Vector3(249f, 143f, 0);
                }
                // Group 5 uses the same single-image blink as groups 1 and 2.
                if (transform.Find("5").gameObject.activeSelf)
                {
                    if (transform.Find("5").Find("1").GetComponent<Image>().color.a == 1f && transform.Find("5").Find("ca").localPosition == new Vector3(249f, 143f, 0))
                    {
                        if (transform.Find("5").Find("ca").GetComponent<Image>().color.a == 1f)
                        {
                            transform.Find("5").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                        }
                        if (transform.Find("5").Find("ca").GetComponent<Image>().color.a == 0f)
                        {
                            transform.Find("5").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                        }
                    }
                    if (transform.Find("5").Find("ca").localPosition != new Vector3(249f, 143f, 0))
                    {
                        transform.Find("5").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    }
                }
                // Group 6 follows group 4's pattern, including the nested image, with home
                // position (315, 212).
                if (!transform.Find("6").gameObject.activeSelf)
                {
                    transform.Find("6").Find("1").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("6").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("6").Find("ca").GetChild(0).GetComponent<Image>().DOFade(1f, 1f);
                    transform.Find("6").Find("ca").localPosition = new Vector3(315f, 212f, 0);
                }
                if (transform.Find("6").gameObject.activeSelf)
                {
                    // The blink for group 6 runs only at (315, 212) with the "1" image fully
                    // opaque.
                    if (transform.Find("6").Find("1").GetComponent<Image>().color.a == 1f && transform.Find("6").Find("ca").localPosition == new Vector3(315f, 212f, 0))
                    {
                        if (transform.Find("6").Find("ca").GetComponent<Image>().color.a == 1f)
                        {
                            transform.Find("6").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                            transform.Find("6").Find("ca").Find("ca").GetComponent<Image>().DOFade(0f, 1f);
                        }
                        if (transform.Find("6").Find("ca").GetComponent<Image>().color.a == 0f)
                        {
                            transform.Find("6").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                            transform.Find("6").Find("ca").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                        }
                    }
                    // As in group 3, only the outer "ca" is faded back when it is away from home.
                    if (transform.Find("6").Find("ca").localPosition != new Vector3(315f, 212f, 0))
                    {
                        transform.Find("6").Find("ca").GetComponent<Image>().DOFade(1f, 1f);
                    }
                }
            }
        }



    }
}
