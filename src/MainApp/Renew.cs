/*
 * After this object's UGUIDrag is disabled, waits 10 seconds and then clones a same-named child of
 * DragToolLevel45.preParent. The clone goes back into preParent at preLocalPositon with unit
 * scale. IsNew limits this to a single coroutine per object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace MAINAPP
{
    public class Renew : MonoBehaviour
    {
        bool IsNew;
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // IsNew is set before the coroutine starts, so later frames with UGUIDrag still
            // disabled do not queue more clones.
            if (!IsNew && !GetComponent<UGUIDrag>().enabled) { IsNew = true; StartCoroutine(YanChen()); }
        }

        IEnumerator YanChen()
        {
            yield return new WaitForSeconds(10);
            string newname = transform.name;
            // The template is looked up by this object's name among preParent's children.
            GameObject preObj = GetComponent<DragToolLevel45>().preParent.Find(newname).gameObject;
            for (int i = 0; i < GetComponent<DragToolLevel45>().preParent.childCount; i++)
            {
                if (GetComponent<DragToolLevel45>().preParent.GetChild(i).name == newname && GetComponent<DragToolLevel45>().preParent.GetChild(i).localScale == new Vector3(0, 0, 0)) preObj = GetComponent<DragToolLevel45>().preParent.Find(newname).gameObject;
            }
            GameObject New = Instantiate(preObj, GetComponent<DragToolLevel45>().preParent);
            New.transform.localPosition = GetComponent<DragToolLevel45>().preLocalPositon;
            New.transform.localScale = new Vector3(1, 1, 1);
            New.transform.name = newname;
            // Waits a very short time, then reparents and repositions the clone again.
            yield return new WaitForSeconds(0.00001f);
            New.transform.SetParent(GetComponent<DragToolLevel45>().preParent);
            New.transform.localPosition = GetComponent<DragToolLevel45>().preLocalPositon;
        }
    }
}
