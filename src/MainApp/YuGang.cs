/*
 * Each frame, adjusts only the first child, if there is one, by the kind of character it is. A
 * BabySpine character is placed at local y 55 and a KidSpine one at y 32. For KidSpine or
 * AdultSpine, the held item is dropped and both hand objects are deactivated.
 * DragtoolPlayer_Level18 turns the hands back on once the character is under "DragParent".
 */
using UnityEngine;

namespace MAINAPP
{
    public class YuGang : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            if(transform.childCount!=0 && transform.GetChild(0).Find("Anim") && transform.GetChild(0).Find("Anim").GetComponent<BabySpine>() != null)
            {
                transform.GetChild(0).localPosition = new Vector3(0, 55, 0);
            }
            
            if (transform.childCount != 0 && transform.GetChild(0).Find("Anim") && transform.GetChild(0).Find("Anim").GetComponent<KidSpine>() != null)
            {
                transform.GetChild(0).localPosition = new Vector3(0, 32, 0);
            }


            if (transform.childCount != 0 && transform.GetChild(0).Find("Anim"))
            {
                if (transform.GetChild(0).Find("Anim").GetComponent<KidSpine>() != null || transform.GetChild(0).Find("Anim").GetComponent<AdultSpine>() != null)
                {
                    transform.GetChild(0).GetComponent<DragToolPlayer>().DropItem();
                    transform.GetChild(0).Find("HandL").gameObject.SetActive(false);
                    transform.GetChild(0).Find("HandR").gameObject.SetActive(false);
                }
            }
        }
    }
}
