/*
 * Handles clicks on a level's props and copies screen pixels into textures. OnCSCall picks a
 * branch from the string id it is given. Most branches flip a child object under the clicked
 * object's parent (a light, door, curtain, fire or fish), play a matching sound and store the new
 * state in SQLite, keyed by the app id and the parent's name. The fire branches keep music handles
 * in fields so that a later click can stop the right loop. Branch "82" runs a timed sequence of
 * fades as a coroutine.
 */
using DG.Tweening;
using SQLiteExtension;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class ClickEventLevel51 : ClickEvent
{
    private Transform cont;
    public string currentSound;
    public string currentSound1;
    public string currentSound2;
    private void Awake()
    {
        // GameObject.Find only returns active objects, so this full path must exist and be active
        // when Awake runs. Otherwise Find returns null and reading .transform throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
    /// <summary>
    /// The id strings are distinct, so only one branch can match per call. The common pattern reads
    /// activeSelf once, sets the object to its opposite and stores !activeSelf, which is the new
    /// visibility. For example, a hidden light becomes shown, plays the "on" sound and stores true.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "1")
        {
            var activeSelf = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!activeSelf);
            if (activeSelf)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("12 - light_on（开灯）");
            }

            // The key is the parent's name, so props whose parents share a name also share one
            // stored value.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        if (num == "5")
        {
            var activeSelf = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!activeSelf);
            if (activeSelf)
            {
                Util.PlaySoundName("Slide");
            }
            else
            {
                Util.PlaySoundName("Cashier");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        if (num == "10"|| num == "28"|| num == "33")
        {
            var activeSelf = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!activeSelf);
            if (activeSelf)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("12 - light_on（开灯）");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        // Here the toggled children sit under the sibling named "12", but the state is saved under
        // the clicked object's parent name. If close1 was shown, open1 now shows and the click
        // area shrinks to width 120 at x -404. Otherwise it returns to width 450 at x -224. The
        // stored true means close1 is now shown.
        if (num == "12_1")
        {
            Util.PlaySoundName("Slide");

            var activeSelf = obj.transform.parent.parent.Find("12").Find("close1").gameObject.activeSelf;
            obj.transform.parent.parent.Find("12").Find("close1").gameObject.SetActive(!activeSelf);
            obj.transform.parent.parent.Find("12").Find("open1").gameObject.SetActive(activeSelf);
            if (activeSelf)
            {
                obj.transform.localPosition = new Vector3(-404,9,0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(120, 600, 0);
            }
            else
            {
                obj.transform.localPosition = new Vector3(-224, 9, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(450, 600, 0);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);

        }
        // Mirrors "12_1" for the right-hand side, using close2 and open2 and positive x offsets of
        // 401 and 223.
        if (num == "12_2")
        {
            Util.PlaySoundName("Slide");

            var activeSelf = obj.transform.parent.parent.Find("12").Find("close2").gameObject.activeSelf;
            obj.transform.parent.parent.Find("12").Find("close2").gameObject.SetActive(!activeSelf);
            obj.transform.parent.parent.Find("12").Find("open2").gameObject.SetActive(activeSelf);
            if (activeSelf)
            {
                obj.transform.localPosition = new Vector3(401, 9, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(120, 600, 0);
            }
            else
            {
                obj.transform.localPosition = new Vector3(223, 9, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(450, 600, 0);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);

        }
        // Reuses the light on and off sounds for the Snow child.
        if (num == "61")
        {
            var activeSelf = obj.transform.parent.Find("Snow").gameObject.activeSelf;
            obj.transform.parent.Find("Snow").gameObject.SetActive(!activeSelf);
            if (activeSelf)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("12 - light_on（开灯）");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        // close_l alone decides the state. close_l and close_r take one value, and open1, open_l
        // and open_r take the opposite.
        if (num == "81_1")
        {

            var activeSelf = obj.transform.parent.Find("close_l").gameObject.activeSelf;
            obj.transform.parent.Find("close_l").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("close_r").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("open1").gameObject.SetActive(activeSelf);
            obj.transform.parent.Find("open_l").gameObject.SetActive(activeSelf);
            obj.transform.parent.Find("open_r").gameObject.SetActive(activeSelf);
            if (activeSelf)
            {
                Util.PlaySoundName("cabinet-door-close-1");
            }
            else
            {
                Util.PlaySoundName("44 - open door");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        if (num == "81_2")
        {
            var activeSelf = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("close").gameObject.SetActive(activeSelf);
            if (activeSelf)
            {
                Util.PlaySoundName("cabinet-door-close-1");
            }
            else
            {
                Util.PlaySoundName("44 - open door");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        // Turning the fire on starts a music loop and keeps its id through the callback. Turning
        // it off stops that loop only if an id has been recorded, then clears it so the next stop
        // does nothing.
        if (num == "81_3")
        {
            var activeSelf = obj.transform.parent.Find("fire1").gameObject.activeSelf;
            obj.transform.parent.Find("fire1").gameObject.SetActive(!activeSelf);
            if (!activeSelf)
            {
                Util.PlayMusic("Fire torch(short)",s=> { currentSound = s; });
            }
            else
            {
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }

            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        // This branch uses its own field, currentSound1, so the two fires can start and stop their
        // loops on their own.
        if (num == "81_4")
        {
            var activeSelf = obj.transform.parent.Find("fire2").gameObject.activeSelf;
            obj.transform.parent.Find("fire2").gameObject.SetActive(!activeSelf);
            if (!activeSelf)
            {
                Util.PlayMusic("Fire torch(short)", s => { currentSound1 = s; });
            }
            else
            {
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }

            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        // This branch runs only while zhuzhu is hidden. The button is disabled so that clicks
        // during the sequence cannot start a second coroutine.
        if (num == "82")
        {
            if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
            {
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("zhuzhu").gameObject.SetActive(true);
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                obj.transform.parent.Find("1_2").gameObject.SetActive(false);
                Util.PlayMusic("Pouring water", s => { currentSound2 = s; });
                StartCoroutine(change());
                // This local coroutine captures obj. Traced from the click at t=0: at t=2 the
                // pouring loop stops and, if zhuzhu is still shown, blue fades to opaque over one
                // second. At t=3 the fade completes, which re-enables the button, hides zhuzhu and
                // swaps 1_1 for 1_2. At t=5 blue fades back out with the button disabled, and it
                // is enabled again at t=6.
                IEnumerator change()
                {
                    yield return new WaitForSeconds(2);
                    if (!string.IsNullOrEmpty(currentSound2))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound2);
                        currentSound2 = null;
                    }
                    if (obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
                    {
                        obj.transform.parent.Find("blue").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                        {
                            obj.GetComponent<Button>().enabled = true;
                            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
                            obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                            obj.transform.parent.Find("1_2").gameObject.SetActive(true);
                            Util.PlaySoundName("Rusty Twist Open");
                        });
                        yield return new WaitForSeconds(3);

                        // If a new click showed zhuzhu again between t=3 and t=5, this check fails
                        // and blue is left opaque.
                        if (!obj.transform.parent.Find("zhuzhu").gameObject.activeSelf)
                        {
                            obj.GetComponent<Button>().enabled = false;
                            obj.transform.parent.Find("blue").GetComponent<Image>().DOFade(0, 1).OnComplete(() =>
                            {
                                obj.GetComponent<Button>().enabled = true;
                            });
                        }

                    }
                }
            }
        }
        // The curtain sound plays before the state is read, so it is the same for opening and
        // closing. If close was shown, the click area moves to x -134 with width 120. Otherwise it
        // moves to x -34 with width 300.
        if (num == "94")
        {
            Util.PlaySoundName("curtain-open");
            var activeSelf = obj.transform.parent.Find("close").gameObject.activeSelf;
            obj.transform.parent.Find("close").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("open").gameObject.SetActive(activeSelf);
            if (activeSelf)
            {
                obj.transform.localPosition = new Vector3(-134, 0, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(120, 600, 0);
            }
            else
            {
                obj.transform.localPosition = new Vector3(-34, 0, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(300, 600, 0);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
        // Swaps fish2 and fish1 so that one is shown and the other hidden, with no sound.
        if (num == "96")
        {
            var activeSelf = obj.transform.parent.Find("fish2").gameObject.activeSelf;
            obj.transform.parent.Find("fish2").gameObject.SetActive(!activeSelf);
            obj.transform.parent.Find("fish1").gameObject.SetActive(activeSelf);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !activeSelf);
        }
    }
    /// <summary>
    /// Copies the screen pixels under a UI rect into a new texture shown by rawImage. Rect sizes
    /// are truncated to ints and treated as pixel counts, so this needs a canvas scale of 1.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect,RawImage rawImage)
    {
        // ReadPixels reads the current render target, and waiting for the end of the frame ensures
        // the frame has finished rendering.
        yield return new WaitForEndOfFrame();
        int textrueWidth = (int)UIRect.rect.width;
        int textrueHeight = (int)UIRect.rect.height;
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Texture2D imageOverview = new Texture2D(textrueWidth, textrueHeight, TextureFormat.RGB24, false);
        // Moves from the pivot's screen point to the rect's bottom-left corner. For example, a
        // 200x100 rect with pivot (0.5, 0.5) at screen point (400, 300) is read from (300, 250).
        var x = screenPos.x - UIRect.pivot.x * textrueWidth;
        var y = screenPos.y - UIRect.pivot.y * textrueHeight;
        imageOverview.ReadPixels(new Rect(x, y, textrueWidth , textrueHeight), 0, 0);
        imageOverview.Apply();
        rawImage.texture = imageOverview;
    }
    /// <summary>
    /// Renders Camera.main off-screen at screen resolution, with a 24-bit depth buffer, and returns
    /// an RGB24 copy. The caller owns the texture that is returned.
    /// </summary>
    public Texture2D TakeScreenshot()
    {
        Camera cam = Camera.main;
        RenderTexture activeRenderTexture = RenderTexture.active;
        var renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        cam.targetTexture = renderTexture;
        cam.Render();
        // Making the temporary target active is what makes ReadPixels read the camera's render
        // rather than the screen.
        RenderTexture.active = renderTexture;
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        // The camera target and the previous active render texture are restored before the
        // temporary texture is destroyed. This keeps later rendering from pointing at a destroyed
        // target.
        cam.targetTexture = null;
        RenderTexture.active = activeRenderTexture;
        Destroy(renderTexture);
        return tex;
    }
}
