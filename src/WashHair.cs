/*
 * A "change" button toggles the pDrop panel, but only while sitroom holds a child. Update hides
 * the panel when sitroom empties and marks a single seated child's CheckHairClean as clean.
 */
using UnityEngine;
using UnityEngine.UI;

public class WashHair : MonoBehaviour
{
    public Transform sitroom;
    public Transform pDrop;
    private void Start()
    {
        transform.Find("change").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (sitroom.childCount == 0)
            {
                return;
            }
            Util.PlaySoundName("button_pop2");
            pDrop.gameObject.SetActive(!pDrop.gameObject.activeSelf);
        });
    }

    private void Update()
    {
        if (sitroom.childCount == 0 && pDrop.gameObject.activeSelf)
        {
            pDrop.gameObject.SetActive(false);
        }
        // This runs every frame, so isClean is set to true again for as long as that child stays
        // seated.
        if (sitroom.childCount == 1 && sitroom.GetChild(0).GetComponent<CheckHairClean>())
        {
            sitroom.GetChild(0).GetComponent<CheckHairClean>().isClean = true;
        }
    }
}
