/*
 * Handles the clickable props of one level, dispatched by the string id passed to OnCSCall. Toggle
 * ids flip child objects, play a sound and save the new state to SQLite under uiController.AppId
 * and the parent's name, so the prop keeps its state under that key. Ids that animate run a
 * coroutine that disables the clicked Button until the animation ends, so clicks are ignored
 * meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;

public class ClickEventLevel10 : ClickEvent
{
    private Transform cont;
    public string currentSound;

    void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }

    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "1")
        {
            // The saved value is the new active state of child 1, which is always the opposite of
            // child 2.
            bool b = obj.transform.parent.Find("1").gameObject.activeSelf;
            obj.transform.parent.Find("1").gameObject.SetActive(!b);
            obj.transform.parent.Find("2").gameObject.SetActive(b);
            Util.PlaySoundName("10 - towel（毛巾音效）");
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !b);
        }

        if (num == "7")
        {
            bool b = obj.transform.Find("open").gameObject.activeSelf;
            obj.transform.Find("open").gameObject.SetActive(!b);
            obj.transform.Find("close").gameObject.SetActive(b);
            // The sound follows the old state: an open light plays the light-off clip, and a
            // closed one plays the switch clip.
            Util.PlaySoundName(b ? "13 - light_off（关灯）" : "light switch");
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !b);
        }

        if (num == "17")
        {
            // Only an object whose parent is named 17 is released: it moves to DragLayer and gets
            // a dynamic, unconstrained, simulated body with its collider on, so it can be dragged
            // and fall. Nothing is saved for it.
            if (obj.transform.parent.name == "17")
            {
                obj.transform.Find("1").gameObject.SetActive(true);
                obj.layer = LayerMask.NameToLayer("DragLayer");
                DragTool dragTool = obj.GetComponent<DragTool>();
                dragTool.rb.bodyType = RigidbodyType2D.Dynamic;
                dragTool.rb.constraints = RigidbodyConstraints2D.None;
                dragTool.rb.simulated = true;
                dragTool.col.enabled = true;
            }
        }

        if (num == "38")
        {
            StartCoroutine(MoveDoor(obj));
        }

        if (num == "45")
        {
            bool b = obj.transform.Find("open").gameObject.activeSelf;
            obj.transform.Find("open").gameObject.SetActive(!b);
            obj.transform.Find("close").gameObject.SetActive(b);
            Util.PlaySoundName(b ? "13 - light_off（关灯）" : "light switch");
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !b);
        }

        if (num == "46")
        {
            StartCoroutine(PlayMusic(obj));
        }

        if (num == "48")
        {
            StartCoroutine(CameraFlash(obj));
        }

        if (num == "52")
        {
            Util.PlaySoundName("loading_" + Util.RandomInt(1, 4));
            Transform img = obj.transform.parent.Find("img");
            // Cycles through the first three children of the sibling img and saves the new index;
            // with child 2 active, child 0 is shown and 0 is saved. Nothing happens if none of the
            // three is active.
            for (int i = 0; i < 3; i++)
            {
                if (img.GetChild(i).gameObject.activeSelf)
                {
                    if (i + 1 < 3)
                    {
                        img.GetChild(i).gameObject.SetActive(false);
                        img.GetChild(i + 1).gameObject.SetActive(true);
                        SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, i + 1);
                        break;
                    }
                    else
                    {
                        img.GetChild(i).gameObject.SetActive(false);
                        img.GetChild(0).gameObject.SetActive(true);
                        SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, 0);
                        break;
                    }
                }
            }
        }
        
        if (num == "65")
        {
            // Unlike ids 7 and 45, only the light child is toggled, with no matching off child.
            bool b = obj.transform.Find("light").gameObject.activeSelf;
            obj.transform.Find("light").gameObject.SetActive(!b);
            Util.PlaySoundName(b ? "13 - light_off（关灯）" : "light switch");
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !b);
        }
    }

    IEnumerator MoveDoor(GameObject obj)
    {
        obj.GetComponent<Button>().enabled = false;
        // An x below 10 is taken as the door at its start position, so it slides to (88, 127);
        // otherwise it returns to the origin. Both tweens last 1 second, matching the wait before
        // the button is re-enabled.
        if (obj.transform.parent.localPosition.x < 10)
        {
            obj.transform.parent.DOLocalMove(new Vector2(88f, 127f), 1f).SetEase(Ease.Linear);
            Util.PlaySoundName("folding-door-close-1");
        }
        else
        {
            obj.transform.parent.DOLocalMove(Vector2.zero, 1f).SetEase(Ease.Linear);
            Util.PlaySoundName("Shop door bell");
        }

        yield return new WaitForSeconds(1);
        obj.GetComponent<Button>().enabled = true;
    }

    IEnumerator PlayMusic(GameObject obj)
    {
        obj.GetComponent<Button>().enabled = false;
        Util.PlaySoundName("dance kit");
        obj.transform.Find("MusicalNotes").gameObject.SetActive(true);
        // The notes stay visible for 6.5 seconds while the button is disabled.
        yield return new WaitForSeconds(6.5f);
        obj.transform.Find("MusicalNotes").gameObject.SetActive(false);
        obj.GetComponent<Button>().enabled = true;
    }

    IEnumerator CameraFlash(GameObject obj)
    {
        obj.GetComponent<Button>().enabled = false;
        Util.PlaySoundName("camera");
        // The color is reset to opaque white because the previous flash's DOFade left its alpha at
        // 0.
        obj.transform.Find("light").GetComponent<Image>().color = Color.white;
        obj.transform.Find("light").gameObject.SetActive(true);
        obj.transform.Find("light").GetComponent<Image>().DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        obj.transform.Find("light").gameObject.SetActive(false);
        obj.GetComponent<Button>().enabled = true;
    }
}
