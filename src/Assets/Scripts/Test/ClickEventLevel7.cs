/*
 * Handles taps on level 7 scene objects by toggling paired "1"/"2" children, playing named sounds
 * and running DOTween shake, swing and slide animations. OnCSCall picks its action from a numeric
 * string id, while the other public handlers act on the Transform they are given. For ids 29 and
 * 71 the new state is saved to SQLite under the app id and the parent object's name. Several
 * handlers disable the button before a tween chain and re-enable it in the last OnComplete, so
 * repeated clicks cannot stack animations.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClickEventLevel7 : ClickEvent
{
    private Transform cont;
    public GameObject[] gameObjects;
    public Sprite[] sprite;
    public string currentSound;
    private void Awake()
    {
        // Find takes a path from the scene root, so if the hierarchy changes it returns null and
        // .transform throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }

    private void pricessworld()
    {
        int i = 111;
        switch (i)
        {
            case 1:

            case 2:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ids with no branch here do nothing.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if(num == "28")
        {
            Util.PlaySoundName("Tree shake");
            obj.transform.parent.Find("Tree shake").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            // Tweening to zero rotation over 2 seconds still takes the full 2 seconds, so it
            // serves as the timer that hides the shake effect and restores the button.
            obj.transform.DOLocalRotate(Vector3.zero, 2).OnComplete(()=>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("Tree shake").gameObject.SetActive(false);
            });
        }
        else if(num == "29")
        {
            // The old state of "1" is read first, so the two children swap: if "1" was active, it
            // turns off and "2" turns on; the saved value is the new state of "1".
            var active = obj.transform.parent.Find("1").gameObject.activeSelf;
            obj.transform.parent.Find("1").gameObject.SetActive(!active);
            obj.transform.parent.Find("2").gameObject.SetActive(active);
            if(!active)
                Util.PlaySoundName("play8");
            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
        else if (num == "52")
        {
            obj.GetComponent<Button>().enabled = false;
            // With SetRelative each move is an offset: +30, -30, +15, -15 sums to zero, so the
            // parent ends at its start x after 0.65 seconds.
            obj.transform.parent.DOLocalMoveX(30, 0.2f).SetRelative().OnComplete(() =>
            {
                obj.transform.parent.DOLocalMoveX(-30, 0.15f).SetRelative().OnComplete(() =>
                {
                    obj.transform.parent.DOLocalMoveX(15, 0.15f).SetRelative().OnComplete(() =>
                    {
                        obj.transform.parent.DOLocalMoveX(-15, 0.15f).SetRelative().OnComplete(()=> obj.GetComponent<Button>().enabled = true);
                    });
                });
            });
        }
        else if (num == "71")
        {
            var active = obj.transform.parent.Find("1").gameObject.activeSelf;
            obj.transform.parent.Find("1").gameObject.SetActive(!active);
            obj.transform.parent.Find("2").gameObject.SetActive(active);
            if (active)
                Util.PlaySoundName("cat meow3");
            else
                Util.PlaySoundName("cat meow3");

            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !active);
        }
    }

    public void OnClickChangeSprite(Transform target)
    {
        // Cycles the children: with A, B, C, A is hidden and sent last to give B, C, A, then B is
        // shown.
        target.GetChild(0).gameObject.SetActive(false);
        target.GetChild(0).SetAsLastSibling();
        target.GetChild(0).gameObject.SetActive(true);
        // Substring(1, 2) takes the second and third characters, so "051_bird" gives "51" and is
        // matched by its full name below; names shorter than three characters throw.
        if (target.gameObject.name.Substring(1, 2) == "01" || target.gameObject.name.Substring(1, 2) == "11")
        {
            Util.PlaySoundName("eye wink");
        }
        else if (target.gameObject.name.Substring(1, 2) == "05")
        {
            Util.PlaySoundName("frog");
        }
        else if (target.gameObject.name.Substring(1, 2) == "18")
        {
            Util.PlaySoundName("Horse walking 1sec");
        }
        else if (target.gameObject.name.Substring(1, 2) == "29" || target.gameObject.name.Substring(1, 2) == "52" || target.gameObject.name == "051_bird")
        {
            Util.PlaySoundName("play8");
        }
        else if (target.gameObject.name.Substring(1, 2) == "43")
        {
            Util.PlaySoundName("crave");
        }
        else if (target.gameObject.name.Substring(1, 2) == "71")
        {
            Util.PlaySoundName("cat meow3");
        }
    }

    public void OnClickHobbyhorse(Transform target)
    {
        // Each click starts a coroutine; when isOpen is now inactive the new one only resets the
        // rotation, and the running loop ends at its next check.
        target.Find("isOpen").gameObject.SetActive(!target.Find("isOpen").gameObject.activeSelf);
        StartCoroutine(_OnClickHobbyhorse(target, target.Find("isOpen")));
    }

    IEnumerator _OnClickHobbyhorse(Transform target, Transform isOpen)
    {
        // One cycle swings to -15 and then +15 degrees about z, taking one second.
        while (isOpen.gameObject.activeSelf)
        {
            if(target.Find("sitroom").childCount != 0)
            {
                target.Find("sitroom").GetChild(0).localEulerAngles = Vector3.zero;
            }
            target.DORotate(Vector3.forward * -15, 0.5f);
            yield return new WaitForSeconds(0.5f);
            target.DORotate(Vector3.forward * 15, 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
        // DOKill stops any swing still running before the world rotation is reset.
        target.DOKill();
        target.eulerAngles = Vector3.zero;
    }

    public bool isOn = true;
    public void OnClickSkateboarding(Transform target)
    {
        // The start position is stored so each step targets an absolute x: +40, back, -40, back,
        // four seconds in all.
        Vector3 defLocalPos = target.transform.localPosition;
        target.GetComponent<Button>().interactable = false;
        target.transform.DOLocalMoveX(defLocalPos.x + 40, 1).OnComplete(() =>
        {
            target.transform.DOLocalMoveX(defLocalPos.x, 1).OnComplete(() =>
            {
                target.transform.DOLocalMoveX(defLocalPos.x - 40, 1).OnComplete(() =>
                {
                    target.transform.DOLocalMoveX(defLocalPos.x, 1).OnComplete(() =>
                    {
                        target.GetComponent<Button>().interactable = true;
                    });
                });
            });
        });
    }
}
