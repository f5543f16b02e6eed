/*
 * Handles clicks on the interactive objects of one scrolling level scene. OnCSCall receives a
 * string code and the clicked GameObject, and each code toggles or cycles children found by name
 * near that object, plays a sound or looping music, and in most branches passes the new on/off
 * state to SQLite.Instance.SetValue under the parent's name. Looping music is tracked through the
 * currentSound fields, which hold the handle Util.PlayMusic returns so the same switch can stop it
 * later. Awake must run first to cache the scroll content that code "40" moves released items
 * into. CaptureByUI is a separate coroutine that copies a screen rectangle into a RawImage.
 */
using DG.Tweening;
using SQLiteExtension;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Overrides the OnCSCall entry point of ClickEvent; every interaction in this level goes through
/// that one method.
/// </summary>
public class ClickEventLevel16 : ClickEvent
{
    /// <summary>
    /// Content transform of the scroll view, cached in Awake; code "40" reparents each released
    /// item under it.
    /// </summary>
    Transform cont;
    /// <summary>
    /// One handle per music switch: currentSound goes with "2", 1 with "3", 2 with "4", 3 with
    /// "4_1", 4 with "10", 5 with "10_1", 6 with "13", 7 with "29", 8 with "38", 9 with "57", 10
    /// with "77_1", 11 with "78" and 12 with "77_2". An empty or null value means no loop is
    /// tracked for that switch.
    /// </summary>
    public string currentSound, currentSound1, currentSound2, currentSound3, currentSound4, currentSound5, currentSound6, currentSound7, currentSound8, currentSound9,currentSound10,currentSound11,currentSound12;
    void Awake()
    {
        // Resolved by a fixed hierarchy path; GameObject.Find only sees active objects, so the
        // whole path must exist and be active when Awake runs.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
    }
            
    /// <summary>
    /// Dispatches on num by exact string comparison, checked top to bottom, and returns after the
    /// first match; a code not listed does nothing. Every branch finds its targets relative to
    /// obj's parent (its grandparent for "11_" codes), so each prefab must keep those child names.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        if (num == "2")
        {
            // isActive is read before the toggle, so !isActive is the new state: if 1_1 becomes
            // visible the music starts, and if it is hidden the stored handle stops it.
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                // If no handle has been stored yet, nothing is stopped and the field stays empty.
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
            else
            {
                // The callback delivers the handle that StopMusicByGUID needs later; the field
                // keeps only the latest handle for this switch.
                Util.PlayMusic("guitar_1", (string str) =>
                {
                    currentSound = str;
                });
            }
            // Passes the new visibility, keyed by the app id and the parent object's name. The
            // same call ends most toggle branches below.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "3")
        {
            // Same pattern as "2", but with guitar_2 and its own handle field.
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
            }
            else
            {
                Util.PlayMusic("guitar_2", (string str) =>
                {
                    currentSound1 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "4")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound2))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound2);
                    currentSound2 = null;
                }
            }
            else
            {
                // Codes "4" and "4_1" play the same track but keep separate handles, so each
                // switch stops only its own playback.
                Util.PlayMusic("Future Bass & Fashion RnB", (string str) =>
                {
                    currentSound2 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "4_1")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound3))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound3);
                    currentSound3 = null;
                }
            }
            else
            {
                Util.PlayMusic("Future Bass & Fashion RnB", (string str) =>
                {
                    currentSound3 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "5")
        {
            // Plays the click sound first, whatever the outcome of the cycle.
            Util.PlaySoundName("bottom_Save button");
            // Cycles the room children 1 → 2 → 3 → 1 on each click. One of them is expected to be
            // active; if none is, the click only plays the sound. This cycle is not stored.
            if (obj.transform.parent.Find("room").Find("1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("2").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").Find("2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("2").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("3").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").Find("3").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("3").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(true);
            }
            return;
        }
        if (num == "7")
        {
            // Toggles the anim child; the same sound plays whether it is shown or hidden.
            var isActive = obj.transform.parent.Find("anim").gameObject.activeSelf;
            obj.transform.parent.Find("anim").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("pink_1");
            }
            else
            {
                Util.PlaySoundName("pink_1");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "8")
        {
            var isActive = obj.transform.parent.Find("anim").gameObject.activeSelf;
            obj.transform.parent.Find("anim").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("pink_1");
            }
            else
            {
                Util.PlaySoundName("pink_1");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        // Codes "10" and "10_1" both play guitar_3, again with separate handle fields.
        if (num == "10")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound4))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound4);
                    currentSound4 = null;
                }
            }
            else
            {
                Util.PlayMusic("guitar_3", (string str) =>
                {
                    currentSound4 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "10_1")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound5))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound5);
                    currentSound5 = null;
                }
            }
            else
            {
                Util.PlayMusic("guitar_3", (string str) =>
                {
                    currentSound5 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        // Matches codes such as "11_3" or "11_12"; the length check keeps Substring(0, 3) from
        // throwing on shorter codes.
        if (num.Length >= 3 && num.Substring(0, 3) == "11_")
        {
            Util.PlaySoundName("pink_2");
            // The suffix names a room child. It is one character by default and two when num has
            // five characters, so "11_7" gives "7" and "11_12" gives "12".
            string p = num.Substring(3, 1);
            if (num.Length == 5)
            {
                p = num.Substring(3, 2);
            }

            // The target is under room in obj's grandparent, not its parent, and is simply
            // flipped; this toggle is not stored.
            if (obj.transform.parent.parent.Find("room").Find(p).gameObject.activeSelf)
            {
                obj.transform.parent.parent.Find("room").Find(p).gameObject.SetActive(false);
            }
            else if (!obj.transform.parent.parent.Find("room").Find(p).gameObject.activeSelf)
            {
                obj.transform.parent.parent.Find("room").Find(p).gameObject.SetActive(true);
            }
            return;
        }
        // Codes "13", "29", "77_1" and "77_2" all play Ballet, each with its own handle field, so
        // several copies can run at once.
        if (num == "13")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound6))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound6);
                    currentSound6 = null;
                }
            }
            else
            {
                Util.PlayMusic("Ballet", (string str) =>
                {
                    currentSound6 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "15")
        {
            var isActive = obj.transform.parent.Find("anim").gameObject.activeSelf;
            obj.transform.parent.Find("anim").gameObject.SetActive(!isActive);
            // Turning the anim child off plays the light-off clip, and turning it on plays "light
            // switch".
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "15_1")
        {
            // Same as "15", but the toggled child is 1_1 instead of anim.
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");

            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "16")
        {
            var isActive = obj.transform.parent.Find("anim").gameObject.activeSelf;
            obj.transform.parent.Find("anim").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("2 - menu open （菜单展开音）");
            }
            else
            {
                Util.PlaySoundName("2 - menu open （菜单展开音）");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        // Codes "27", "42", "45", "48", "67" and "84" toggle a child named light with the same
        // pair of sounds and store the new state.
        if (num == "27")
        {
            var isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "28")
        {
            // Toggles 1_1 with no sound and stores the new state.
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "29")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound7))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound7);
                    currentSound7 = null;
                }
            }
            else
            {
                Util.PlayMusic("Ballet", (string str) =>
                {
                    currentSound7 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "30")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            // Child 1 takes the old state of 1_1, so after the click the two children show
            // opposite faces.
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("Book_Close1");
            }
            else
            {
                Util.PlaySoundName("Book_Close1");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "38")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound8))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound8);
                    currentSound8 = null;
                }
                // Stops the shake started when the phone was shown; DOTween.Kill matches tweens by
                // target, and DOShakePosition targets this transform.
                DOTween.Kill(obj.transform.parent.Find("PhoneRoom").GetChild(0));
            }
            else
            {
                Util.PlayMusic("telephone-ring-01a", (string str) =>
                {
                    currentSound8 = str;
                });

                // Shakes child 0 of PhoneRoom for 100 seconds with strength 5, vibrato 10 and
                // randomness 90 while the ring plays; turning the phone off kills the shake early.
                obj.transform.parent.Find("PhoneRoom").GetChild(0).DOShakePosition(100, 5, 10, 90);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }

        if (num == "40")
        {
            // The button stays disabled until the one-second rotation back to zero finishes, so
            // clicks during the tween are ignored.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() => {
                obj.GetComponent<Button>().enabled = true;
            });
            // The return inside the loop means at most one item, child index 0, is released per
            // click; an empty room releases nothing.
            for (int i = 0; i < obj.transform.parent.Find("room").childCount; i++)
            {
                if (obj.transform.parent.Find("room").childCount != 0)
                {
                    Util.PlaySoundName("tissue out2");
                    // Each room child must carry a DragTool whose image, col and rb are set. The
                    // steps below turn it from a stored prop into a draggable physics item.
                    DragTool drag = obj.transform.parent.Find("room").GetChild(i).GetComponent<DragTool>();
                    drag.transform.GetChild(0).gameObject.SetActive(true);
                    drag.image.raycastTarget = true;
                    drag.col.enabled = true;
                    // Clearing constraints and turning simulation on lets the Rigidbody2D move and
                    // collide once it is out of the room.
                    drag.rb.constraints = RigidbodyConstraints2D.None;
                    drag.rb.simulated = true;
                    drag.transform.localScale = Vector3.one;
                    // Moving the item out of room lowers childCount, so the next click releases
                    // the following item.
                    drag.transform.SetParent(cont);
                    // Set in world space after reparenting: a dispenser at y = 2 drops the item at
                    // y = 1.7.
                    drag.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    drag.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    drag.gameObject.SetActive(true);
                    return;
                }
            }
            return;
        }
        if (num == "42")
        {
            var isActive = obj.transform.parent.Find("light").gameObject.activeSelf; obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "45")
        {
            var isActive = obj.transform.parent.Find("light").gameObject.activeSelf; obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "48")
        {
            var isActive = obj.transform.parent.Find("light").gameObject.activeSelf; obj.transform.parent.Find("light").gameObject.SetActive(!isActive);
            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "59")
        {
            // open and open1 follow the new state and close takes the old one, so the door shows
            // either both open pieces or the closed piece.
            var isActive = obj.transform.parent.Find("open").gameObject.activeSelf;
            obj.transform.parent.Find("open").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("open1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("close").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("Open and close door");
            }
            else
            {
                Util.PlaySoundName("Open and close door");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "49")
        {
            // Codes "49" and "73" swap 1 and 1_1 silently and store the new state of 1_1.
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "51")
        {
            // Same swap as "49", with a towel sound in both directions.
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            if (isActive)
            {
                Util.PlaySoundName("10 - towel（毛巾音效）");
            }
            else
            {
                Util.PlaySoundName("10 - towel（毛巾音效）");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "57")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound9))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound9);
                    currentSound9 = null;
                }
            }
            else
            { 
                // Starts the dance kit loop and keeps its handle in currentSound9.
                Util.PlayMusic("dance kit", (string str) =>
                {
                    currentSound9 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "58")
        {
            var isActive = obj.transform.parent.Find("zhuzhu").gameObject.activeSelf;
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(!isActive);

            // Only showing zhuzhu waters the cup; hiding it hides zhuzhu and leaves the water as
            // it is.
            if (!isActive)
            {
                Util.PlaySoundName("watering plant");
                // An empty CupRoom skips the water visuals. Otherwise child 0 must hold a water
                // child whose first child has an Image.
                if (obj.transform.parent.Find("CupRoom").childCount != 0)
                {
                    obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                    // DOFade tweens the Image alpha to 1 over 2 seconds, starting from whatever
                    // alpha it has now.
                    obj.transform.parent.Find("CupRoom").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
                }
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "64")
        {
            // Same 1 → 2 → 3 → 1 cycle as "5", with the switch sound, and also not stored.
            Util.PlaySoundName("switch");
            if (obj.transform.parent.Find("room").Find("1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("2").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").Find("2").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("2").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("3").gameObject.SetActive(true);
            }
            else if (obj.transform.parent.Find("room").Find("3").gameObject.activeSelf)
            {
                obj.transform.parent.Find("room").Find("3").gameObject.SetActive(false);
                obj.transform.parent.Find("room").Find("1").gameObject.SetActive(true);
            }
            return;
        }
        if (num == "67")
        {
            var isActive = obj.transform.parent.Find("light").gameObject.activeSelf; obj.transform.parent.Find("light").gameObject.SetActive(!isActive);

            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "73")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1").gameObject.SetActive(isActive);
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "77_1")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound10))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound10);
                    currentSound10 = null;
                }
            }
            else
            {
                Util.PlayMusic("Ballet", (string str) =>
                {
                    currentSound10 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "77_2")
        {
            var isActive = obj.transform.parent.Find("1_1").gameObject.activeSelf;
            obj.transform.parent.Find("1_1").gameObject.SetActive(!isActive);
            // "77_2" uses currentSound12, because currentSound11 belongs to "78".
            if (isActive)
            {
                if (!string.IsNullOrEmpty(currentSound12))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound12);
                    currentSound12 = null;
                }
            }
            else
            {
                Util.PlayMusic("Ballet", (string str) =>
                {
                    currentSound12 = str;
                });
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "78")
        {
            // Here the test child is 1_2 and 1_1 is its opposite. When 1_2 was showing it is
            // hidden, 1_1 is shown and the flower ballet starts, so the music runs while 1_1 is
            // visible.
            var isActive = obj.transform.parent.Find("1_2").gameObject.activeSelf;
            obj.transform.parent.Find("1_2").gameObject.SetActive(!isActive);
            obj.transform.parent.Find("1_1").gameObject.SetActive(isActive);
            if (isActive)
            {
                // Any earlier handle is stopped before the new play, so the field tracks one loop
                // at a time.
                if (!string.IsNullOrEmpty(currentSound11))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound11);
                    currentSound11 = null;
                }
                Util.PlayMusic("Ballet of the flowers", (string str) =>
                {
                    currentSound11 = str;
                });
            }
            else
            {
                // Showing 1_2 again stops the music and clears the handle.
                if (!string.IsNullOrEmpty(currentSound11))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound11);
                    currentSound11 = null;
                }
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
        if (num == "84")
        {
            var isActive = obj.transform.parent.Find("light").gameObject.activeSelf;
            obj.transform.parent.Find("light").gameObject.SetActive(!isActive);

            if (isActive)
            {
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            else
            {
                Util.PlaySoundName("light switch");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, !isActive);
            return;
        }
    }

    /// <summary>
    /// A coroutine that must be started with StartCoroutine. WaitForEndOfFrame makes ReadPixels
    /// read the finished frame rather than a partly drawn one.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        yield return new WaitForEndOfFrame();

        // Sizes are cast to int, which drops fractions: a 200.7 by 99.9 rect reads 200 by 99
        // pixels.
        int width = (int)UIRect.rect.width;
        int height = (int)UIRect.rect.height;
        // Screen position of the rect's pivot as seen by Camera.main.
        Vector2 v2 = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        // RGB24 with no mipmaps, so the captured image has no alpha.
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Subtracting the pivot share gives the bottom-left corner. With pivot (0.5, 0.5), screen
        // point (500, 300) and size 200×100, x = 400 and y = 250.
        float x = v2.x - width * UIRect.pivot.x;
        float y = v2.y - height * UIRect.pivot.y;
        // ReadPixels copies from the active render target into the texture at (0, 0); Apply then
        // uploads the pixels so the RawImage can draw them.
        texture.ReadPixels(new Rect(x, y, width, height), 0, 0);
        texture.Apply();

        // A new Texture2D is created on each call and assigned here.
        rawImage.texture = texture;
    }
}
