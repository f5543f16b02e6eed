/*
 * Adjusts a character's layout every frame from the spine type on its Anim child and the name of
 * its parent, and docks small characters into an empty babyroom trigger. Kid and baby spines hide
 * body_1, move particle_eat and shift Anim down. The shift is 103 or 58 units inside waterroom and
 * 192 units elsewhere. Adult spines seated in sitroom or sitroom_1 turn the body collider off when
 * the seat sits under Ban, and otherwise leave it as it is. Under any other parent the collider is
 * turned back on.
 */
using UnityEngine;

namespace MAINAPP
{
/// <summary>
/// 控制婴儿状态下的显示
/// </summary>
public class Baby_Level1: MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.Find("Anim"))
        {
            if (transform.Find("Anim").GetComponent<KidSpine>() || transform.Find("Anim").GetComponent<BabySpine>())
            {
                
                transform.Find("particle_eat").localPosition = new Vector3(-3, -79, 0);
                transform.Find("body_1").gameObject.SetActive(false);
                if (transform.parent.name == "waterroom")
                {
                    if (transform.Find("Anim").GetComponent<KidSpine>())
                    {
                        transform.Find("Anim").localPosition = new Vector3(0f, -103, 0f);
                    }
                    if (transform.Find("Anim").GetComponent<BabySpine>())
                    {
                        transform.Find("Anim").localPosition = new Vector3(0f, -58, 0f);
                    }
                }
                else
                {
                    transform.Find("Anim").localPosition = new Vector3(0f, -192, 0f);
                }
            }
            // Both returns skip the collider re-enable below, so a seated adult keeps whatever
            // collider state it already had.
            if (transform.parent.name=="sitroom" || transform.parent.name =="sitroom_1")
            {
                if (transform.Find("Anim").GetComponent<AdultSpine>())
                {
                    if (transform.parent.parent.name=="Ban")
                    {
                        transform.Find("body").GetComponent<BoxCollider2D>().enabled = false;
                        return;
                    }
                    return;
                }
            }

            if (transform.Find("Anim").GetComponent<AdultSpine>())
            {
                transform.Find("body").GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (transform.Find("Anim"))
        {
            if (transform.Find("Anim").GetComponent<KidSpine>() || transform.Find("Anim").GetComponent<BabySpine>()      )
            {
                // The childCount check skips a babyroom that already holds a character.
                if (collision.name=="babyroom" && collision.transform.childCount == 0)
                {
                    // Physics is stopped and frozen before reparenting so the character stays at
                    // the room's origin instead of falling away. The own collider is then disabled
                    // so the trigger does not fire again.
                    transform.GetComponent<Rigidbody2D>().simulated = false;
                    transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                    transform.SetParent(collision.transform);
                    transform.localPosition = new Vector3(0, 0, 0);
                    transform.GetComponent<BoxCollider2D>().enabled = false;
                }
            }
        }
    }
}
}
