/*
 * Handles clicks on scene objects by matching the string id passed to OnCSCall against fixed
 * values. Most branches flip a named child of the clicked object's parent on or off, play a sound
 * that depends on the old state, and save the new state to SQLite under the parent's name. Two
 * branches instead spawn a random copy of a template child, either at once or after a rotation
 * tween ends. CaptureByUI is a separate coroutine that copies the screen pixels under a
 * RectTransform into a RawImage.
 */
using DG.Tweening;
using SQLiteExtension;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClickEventLevel53 : ClickEvent
{

    /// <summary>
    /// Found once in Awake and used only by branch "23" as the parent for spawned copies; if the
    /// path is missing, Find returns null and reading transform throws.
    /// </summary>
    Transform cont;
    /// <summary>
    /// Set by the PlayMusic callback and passed to StopMusicByGUID when the tween finishes, then
    /// cleared so it is not stopped twice.
    /// </summary>
    public string currentSound;
    private void Awake()
    {
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }

    /// <summary>
    /// An id that matches no branch falls through and does nothing.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {

        if (num == "4")
        {
            obj.transform.parent.Find("smoke").gameObject.SetActive(true);
            // The button stays disabled until the 2 second tween completes, so extra clicks cannot
            // start a second looping sound or spawn.
            obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
            Util.PlayMusic("Freezer running",(string str)=> {

                currentSound = str;
            }, 1f, true);
            obj.transform.DOLocalRotate(Vector3.zero, 2f).OnComplete(() => {
                obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
                obj.transform.parent.Find("smoke").gameObject.SetActive(false);
                // The int overload of Range excludes its upper bound, so the index is 0, 1 or 2
                // and CandyMachine needs at least three children.
                int randomIndex = UnityEngine.Random.Range(0, 3);
                GameObject childObject = obj.transform.parent.Find("CandyMachine").GetChild(randomIndex).gameObject;
                // The copy is parented to the preParent recorded on the template's
                // DragToolLevel53, not to the clicked object.
                GameObject go = GameObject.Instantiate(childObject, childObject.GetComponent<DragToolLevel53>().preParent);
                go.transform.GetComponent<Image>().raycastTarget = true;
                go.transform.GetChild(0).gameObject.SetActive(true);
            });
            return;
        }
        if (num == "5" || num == "10" || num == "14" || num == "46" || num == "62")
        {
            // The state is read before toggling; for example, a visible light gives true, is
            // hidden, plays the off sound and saves false.
            bool switchStatus = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!switchStatus);
            if (switchStatus)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
                    }
            else
            {
                Util.PlaySoundName("12 - light_on（开灯）");

            }
            // The key is the parent's name, so parents sharing a name share one saved value.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !switchStatus);
            return;
        }
        if (num == "23")
        {
            obj.GetComponent<UnityEngine.UI.Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1f).OnComplete(() => {
                obj.GetComponent<UnityEngine.UI.Button>().enabled = true;
            });
            // The index is 0 to 3, so room needs four children; unlike branch "4", the spawn
            // happens at once, and the tween only blocks the button for 1 second.
            int randomIndex =UnityEngine.Random.Range(0, 4);
            GameObject childObject = obj.transform.parent.Find("room").GetChild(randomIndex).gameObject;
            GameObject go = GameObject.Instantiate(childObject, childObject.GetComponent<DragToolLevel53>().preParent);
            Util.PlaySoundName("Click button");
            // The copy may come from a disabled, non-physical template, so interaction, collision,
            // physics, scale, layer and visibility are all turned on here.
            DragTool tool = go.transform.GetComponent<DragTool>();
            tool.transform.GetChild(0).gameObject.SetActive(true);
            tool.image.raycastTarget = true;
            tool.col.enabled = true;
            tool.rb.constraints = RigidbodyConstraints2D.None;
            tool.rb.simulated = true;
            tool.transform.localScale = Vector3.one;
            // Moving the copy into the scroll content lets it be dragged there instead of staying
            // under the template's parent.
            tool.transform.SetParent(cont);
            tool.gameObject.layer = LayerMask.NameToLayer("DragLayer");
            tool.gameObject.SetActive(true);
            return;
        }
        if (num == "34")
        {
            bool switchStatus = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!switchStatus);
            if (switchStatus)
            {
                Util.PlaySoundName("Slide");
                }
            else
            {
                Util.PlaySoundName("Cashier");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !switchStatus);
            return;
        }
        if (num == "47")
        {
            Util.PlaySoundName("Open and close door");
            // The door sound plays in both directions, before the state is read.
            bool switchStatus = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!switchStatus);
            obj.transform.parent.Find("close").gameObject.SetActive(switchStatus);
            if (switchStatus)
            {
                // The old state was open, so the door is closing: the clickable area returns to
                // the origin at 120 wide and both colliders under open_1 are hidden.
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(120, 150, 0f);
                obj.transform.parent.Find("open_1").Find("bgcollider_5").gameObject.SetActive(false);
                obj.transform.parent.Find("open_1").Find("bgcollider_6").gameObject.SetActive(false);
            }
            else
            {
                obj.transform.localPosition = new Vector3(-70, -21, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(50, 150, 0f);
                obj.transform.parent.Find("open_1").Find("bgcollider_5").gameObject.SetActive(true);
                obj.transform.parent.Find("open_1").Find("bgcollider_6").gameObject.SetActive(true);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !switchStatus);
            return;
        }

        if (num == "63")
        {
            // open and open_1 always take the same state, and close always takes the opposite one.
            bool switchStatus = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!switchStatus);
            obj.transform.parent.Find("open_1").gameObject.SetActive(!switchStatus);
            obj.transform.parent.Find("close").gameObject.SetActive(switchStatus);
            if (switchStatus)
            {
                Util.PlaySoundName("cabinet-door-close-1");
            }
            else
            {
                Util.PlaySoundName("44 - open door");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !switchStatus);
            return;

        }

    }
    
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {

        // ReadPixels reads the current render target, so waiting until the frame has finished
        // rendering captures the drawn UI.
        yield return new WaitForEndOfFrame();

        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;

        Vector2 menPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);

        Texture2D screenShotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Subtracting the pivot share of the size gives the lower-left corner; with a pivot x of
        // 0.5, a width of 200 and a screen x of 500, reading starts at x 400.
        float posXOffset = menPos.x - width * UIRect.pivot.x;
        float posYOffset = menPos.y - height * UIRect.pivot.y;

        screenShotTexture.ReadPixels(new Rect(posXOffset, posYOffset, width, height), 0, 0);
        // Apply uploads the read pixels so the RawImage shows them; each call creates a new
        // texture.
        screenShotTexture.Apply();
        rawImage.texture = screenShotTexture;
    }
}
