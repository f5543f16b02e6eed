/*
 * Drives the clickable props of one level: OnCSCall receives a click id and the clicked object,
 * and branches on that id to dispense, clone, toggle or animate nearby scene objects. Awake first
 * caches the scroll content root and twenty-five premade pieces by full scene path. Dispenser
 * buttons alternate between loading a random cached piece into a sibling Room and dropping the
 * loaded piece out under the content root as a physics-driven drag object. Clone buttons
 * instantiate a template, and a coroutine finishes setting up the clone a moment later through the
 * New fields; static counters make every click from the sixth on retire the previous clone.
 * Toggles show or hide a child, start or stop looping audio through stored handles, and write the
 * new visibility to SQLite. Timed effects disable the clicked Button and enable it again in a
 * DOTween completion callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SQLiteExtension;

/// <summary>
/// Every reaction is chosen by the num string in OnCSCall; the branches are separate if statements,
/// but their ids are all distinct, so at most one runs per call and an unknown id does nothing.
/// </summary>
public class ClickEventLevel45 : ClickEvent
{
    /// <summary>
    /// Content root of the scroll view; released pieces, retired clones and finished drag objects
    /// are reparented here so they leave the Room or slot that held them.
    /// </summary>
    Transform cont;
    /// <summary>
    /// Leg1 to Leg5 are the pool for id "55"; each starts under the part3 Room found in Awake and
    /// is later moved into whatever Room sits next to the clicked button.
    /// </summary>
    Transform Leg1;
    Transform Leg2;
    Transform Leg3;
    Transform Leg4;
    Transform Leg5;
    /// <summary>
    /// Piece1 to Piece5 are the pool for id "51", cached from a second part3 Room and reused in the
    /// same load and release cycle as the Legs.
    /// </summary>
    Transform Piece1;
    Transform Piece2;
    Transform Piece3;
    Transform Piece4;
    Transform Piece5;
    /// <summary>
    /// Dou1 to Dou15 form three pools of five: Dou1 to Dou5 serve "19_1", Dou6 to Dou10 serve
    /// "19_2" and Dou11 to Dou15 serve "19_3", each group cached from its own Room under part2.
    /// </summary>
    Transform Dou1;
    Transform Dou2;
    Transform Dou3;
    Transform Dou4;
    Transform Dou5;
    Transform Dou6;
    Transform Dou7;
    Transform Dou8;
    Transform Dou9;
    Transform Dou10;
    Transform Dou11;
    Transform Dou12;
    Transform Dou13;
    Transform Dou14;
    Transform Dou15;
    /// <summary>
    /// New1 to New7 each hold only the latest clone made for slots "16_1" to "16_7"; the matching
    /// CreatMask coroutine reads the field after its delay, and the next click on the same slot
    /// reads it again to retire that clone.
    /// </summary>
    GameObject New1;
    GameObject New2;
    GameObject New3;
    GameObject New4;
    GameObject New5;
    GameObject New6;
    GameObject New7;
    /// <summary>
    /// New8 and New9 hold the latest clones made by ids "139" and "144", read by CreatMask8 and
    /// CreatMask9 once their delay ends.
    /// </summary>
    GameObject New8;
    GameObject New9;
    /// <summary>
    /// Click counters for slots "16_1" to "16_7". They are static, so every instance shares them
    /// and Awake never resets them; only count7 has an explicit initializer, but static ints start
    /// at zero anyway. Each counter climbs to 5 and then stays there, because the sixth click
    /// raises it to 6 and the branch lowers it straight back.
    /// </summary>
    public static int count1, count2, count3, count4, count5, count6, count7 = 0;
    /// <summary>
    /// Audio handle for the "coffee machine" loop, later passed to
    /// AudioManager.Instance.StopMusicByGUID; ids "22_1" and "22_2" both store into this one field.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Audio handle for the "Ballet" loop started by id "43"; it is set back to null after stopping
    /// so a later hide does not stop it twice.
    /// </summary>
    public string currentSound1;
    /// <summary>
    /// Audio handle for the "Fire" loop started by id "89", stopped and cleared when the Fire child
    /// is hidden again.
    /// </summary>
    public string currentSound2;
    /// <summary>
    /// Audio handle for the "Ballet" loop started by id "43_1", kept apart from currentSound1 so
    /// the two particle toggles stop only their own loop.
    /// </summary>
    public string currentSound3;

    /// <summary>
    /// Caches every piece by absolute path once. GameObject.Find finds only active objects and
    /// returns null for a missing path, so calling .transform on the result throws unless each path
    /// exists and is active when Awake runs. Caching here matters because the pieces are reparented
    /// later, after which these paths no longer lead to them.
    /// </summary>
    private void Awake()
    {
        // Parent used for every object the class sets loose; it must exist before any dispenser or
        // clone branch runs.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        // The five Legs sit under one Room as 54 and 54_1 to 54_4; once dispensed they leave this
        // path, so these fields are the only way the class reaches them again.
        Leg1 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject/55/Room/54").transform;
        Leg2 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject/55/Room/54_1").transform;
        Leg3 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject/55/Room/54_2").transform;
        Leg4 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject/55/Room/54_3").transform;
        Leg5 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject/55/Room/54_4").transform;
        // The five Pieces come from Room under GameObject_1/51, named 50 and 50_1 to 50_4,
        // mirroring the Leg layout.
        Piece1 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject_1/51/Room/50").transform;
        Piece2 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject_1/51/Room/50_1").transform;
        Piece3 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject_1/51/Room/50_2").transform;
        Piece4 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject_1/51/Room/50_3").transform;
        Piece5 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/44/GameObject_1/51/Room/50_4").transform;
        // First Dou group, taken from Right/19/Room, children 19_6 to 19_10.
        Dou1 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19/Room/19_6").transform;
        Dou2 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19/Room/19_7").transform;
        Dou3 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19/Room/19_8").transform;
        Dou4 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19/Room/19_9").transform;
        Dou5 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19/Room/19_10").transform;
        // Second Dou group, from Right/19_1/Room; the child names repeat 19_6 to 19_10, so only
        // the parent path tells the groups apart.
        Dou6 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_1/Room/19_6").transform;
        Dou7 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_1/Room/19_7").transform;
        Dou8 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_1/Room/19_8").transform;
        Dou9 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_1/Room/19_9").transform;
        Dou10 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_1/Room/19_10").transform;
        // Third Dou group, from Right/19_2/Room, again children 19_6 to 19_10.
        Dou11 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_2/Room/19_6").transform;
        Dou12 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_2/Room/19_7").transform;
        Dou13 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_2/Room/19_8").transform;
        Dou14 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_2/Room/19_9").transform;
        Dou15 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/Right/19_2/Room/19_10").transform;
    }

    /// <summary>
    /// Dispatches one click. obj is the clicked object, and most branches reach siblings through
    /// obj.transform.parent or obj.transform.parent.parent by name (Room, 1_1, Fire, JuiceRoom, and
    /// so on). Those children must exist, because Transform.Find returns null and the next member
    /// access would throw.
    /// </summary>
    public override void OnCSCall(string num, GameObject obj)
    {
        // Clone slot 1. Trace of count1: clicks one to five leave it at 1 to 5 and only add
        // clones; on click six it reaches 6, drops back to 5 and retires the clone from click
        // five; click seven again goes 6 to 5 and retires the clone from click six, and so on.
        if (num == "16_1")//创建棍棒装扮
        {
            count1++;
            // True only from the sixth click of this slot onward, so New1 has always been assigned
            // by an earlier click before this block reads it.
            if (count1 == 6)
            {
                // Pulling the counter back to 5 makes this branch fire on every later click
                // instead of only once.
                count1--;
                // Retires the previous clone: it stops taking raycasts, hides child 0, drops its
                // nowCollider link and moves under cont, so it stays in the scene without being
                // tied to the slot any more.
                New1.transform.GetComponent<Image>().raycastTarget = false;
                New1.transform.GetChild(0).gameObject.SetActive(false);
                New1.transform.GetComponent<DragToolLevel45>().nowCollider = null;
                New1.transform.SetParent(cont);
            }
            // Template is found at obj.parent.parent/Bs/B1/14_1; its DragToolLevel45.preParent is
            // where the clone is created.
            GameObject ball1 = obj.transform.parent.parent.Find("Bs").Find("B1").Find("14_1").gameObject;
            // Overwrites New1, so any earlier clone not yet retired is no longer tracked by this
            // class.
            New1 = Instantiate(ball1, ball1.GetComponent<DragToolLevel45>().preParent);
            // The template is passed along so the coroutine can copy its preParent into the
            // clone's nowCollider once the short delay ends.
            StartCoroutine(CreatMask1(ball1));
        }
        // Slot 2 follows slot 1 step by step, using count2, template Bs/B2/14_2, field New2 and
        // CreatMask2.
        if (num == "16_2")//创建棍棒装扮
        {
            count2++;
            if (count2 == 6)
            {
                count2--;
                New2.transform.GetComponent<Image>().raycastTarget = false;
                New2.transform.GetChild(0).gameObject.SetActive(false);
                New2.transform.GetComponent<DragToolLevel45>().nowCollider=null;
                New2.transform.SetParent(cont);
            }
            GameObject ball2 = obj.transform.parent.parent.Find("Bs").Find("B2").Find("14_2").gameObject;
            New2 = Instantiate(ball2, ball2.GetComponent<DragToolLevel45>().preParent);
            StartCoroutine(CreatMask2(ball2));
        }
        // Slot 3: count3, template Bs/B3/14_3, field New3 and CreatMask3, with the same
        // retire-on-sixth-click rule.
        if (num == "16_3")//创建棍棒装扮
        {
            count3++;
            if (count3 == 6)
            {
                count3--;
                New3.transform.GetComponent<Image>().raycastTarget = false;
                New3.transform.GetChild(0).gameObject.SetActive(false);
                New3.transform.GetComponent<DragToolLevel45>().nowCollider = null;
                New3.transform.SetParent(cont);
            }
            GameObject ball3 = obj.transform.parent.parent.Find("Bs").Find("B3").Find("14_3").gameObject;
            New3 = Instantiate(ball3, ball3.GetComponent<DragToolLevel45>().preParent);
            StartCoroutine(CreatMask3(ball3));
        }
        // Slot 4: count4, template Bs/B4/14_4, field New4 and CreatMask4.
        if (num == "16_4")//创建棍棒装扮
        {
            count4++;
            if (count4 == 6)
            {
                count4--;
                New4.transform.GetComponent<Image>().raycastTarget = false;
                New4.transform.GetChild(0).gameObject.SetActive(false);
                New4.transform.GetComponent<DragToolLevel45>().nowCollider = null;
                New4.transform.SetParent(cont);
            }
            GameObject ball4 = obj.transform.parent.parent.Find("Bs").Find("B4").Find("14_4").gameObject;
            New4 = Instantiate(ball4, ball4.GetComponent<DragToolLevel45>().preParent);
            StartCoroutine(CreatMask4(ball4));
        }
        // Slot 5: count5, template Bs/B5/14_5, field New5 and CreatMask5.
        if (num == "16_5")//创建棍棒装扮
        {
            count5++;
            if (count5 == 6)
            {
                count5--;
                New5.transform.GetComponent<Image>().raycastTarget = false;
                New5.transform.GetChild(0).gameObject.SetActive(false);
                New5.transform.GetComponent<DragToolLevel45>().nowCollider = null;
                New5.transform.SetParent(cont);
            }
            GameObject ball5 = obj.transform.parent.parent.Find("Bs").Find("B5").Find("14_5").gameObject;
            New5 = Instantiate(ball5, ball5.GetComponent<DragToolLevel45>().preParent);
            StartCoroutine(CreatMask5(ball5));
        }
        // Slot 6: count6, template Bs/B6/14_6, field New6 and CreatMask6.
        if (num == "16_6")//创建棍棒装扮
        {
            count6++;
            if (count6 == 6)
            {
                count6--;
                New6.transform.GetComponent<Image>().raycastTarget = false;
                New6.transform.GetChild(0).gameObject.SetActive(false);
                New6.transform.GetComponent<DragToolLevel45>().nowCollider = null;
                New6.transform.SetParent(cont);
            }
            GameObject ball6 = obj.transform.parent.parent.Find("Bs").Find("B6").Find("14_6").gameObject;
            New6 = Instantiate(ball6, ball6.GetComponent<DragToolLevel45>().preParent);
            StartCoroutine(CreatMask6(ball6));
        }
        // Slot 7: count7, template Bs/B7/14_7, field New7 and CreatMask7.
        if (num == "16_7")//创建棍棒装扮
        {
            count7++;
            if (count7 == 6)
            {
                count7--;
                New7.transform.GetComponent<Image>().raycastTarget = false;
                New7.transform.GetChild(0).gameObject.SetActive(false);
                New7.transform.GetComponent<DragToolLevel45>().nowCollider = null;
                New7.transform.SetParent(cont);
            }
            GameObject ball7 = obj.transform.parent.parent.Find("Bs").Find("B7").Find("14_7").gameObject;
            New7 = Instantiate(ball7, ball7.GetComponent<DragToolLevel45>().preParent);
            StartCoroutine(CreatMask7(ball7));
        }//创建棍棒装扮
        // Dispenser using Dou1 to Dou5. Each click either loads or releases: with the sibling Room
        // empty, it loads one random Dou into it; otherwise it drops Room's first child out as a
        // drag object. A Room holding one piece thus goes empty, load, release, load, and so on.
        if (num == "19_1")//块状加餐厅
        {
            // The button is off while a 1-second rotate-to-zero tween runs and is enabled again in
            // OnComplete, so clicks closer than a second apart are ignored.
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });

            // Load case: nothing is waiting in Room, so one pooled piece is placed there.
            if (obj.transform.parent.Find("Room").childCount == 0)
            {
                {
                    // The int overload of Random.Range excludes the maximum, giving 1 to 5 with
                    // equal chance; for example 3 loads Dou3, and 6 can never come up.
                    int index = Random.Range(1, 6);
                    if (index == 1)
                    {
                        // Turns Dou1 into a still display piece: full scale, clickable, inside
                        // Room, physics off with all motion frozen, on the UI layer and visible.
                        Dou1.localScale = new Vector3(1, 1, 1);
                        Dou1.GetComponent<Image>().raycastTarget = true;
                        Dou1.SetParent(obj.transform.parent.Find("Room"));
                        Dou1.GetComponent<Rigidbody2D>().simulated = false;
                        Dou1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou1.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou1.gameObject.SetActive(true);
                        // The position is set last because SetParent keeps the world position;
                        // writing preLocalPositon afterwards places the piece at its stored slot
                        // inside the new Room.
                        Dou1.localPosition = Dou1.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 2)
                    {
                        Dou2.localScale = new Vector3(1, 1, 1);
                        Dou2.GetComponent<Image>().raycastTarget = true;
                        Dou2.SetParent(obj.transform.parent.Find("Room"));
                        Dou2.GetComponent<Rigidbody2D>().simulated = false;
                        Dou2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou2.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou2.gameObject.SetActive(true);
                        Dou2.localPosition = Dou2.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 3)
                    {
                        Dou3.localScale = new Vector3(1, 1, 1);
                        Dou3.GetComponent<Image>().raycastTarget = true;
                        Dou3.SetParent(obj.transform.parent.Find("Room"));
                        Dou3.GetComponent<Rigidbody2D>().simulated = false;
                        Dou3.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou3.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou3.gameObject.SetActive(true);
                        Dou3.localPosition = Dou3.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 4)
                    {
                        Dou4.localScale = new Vector3(1, 1, 1);
                        Dou4.GetComponent<Image>().raycastTarget = true;
                        Dou4.SetParent(obj.transform.parent.Find("Room"));
                        Dou4.GetComponent<Rigidbody2D>().simulated = false;
                        Dou4.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou4.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou4.gameObject.SetActive(true);
                        Dou4.localPosition = Dou4.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 5)
                    {
                        Dou5.localScale = new Vector3(1, 1, 1);
                        Dou5.GetComponent<Image>().raycastTarget = true;
                        Dou5.SetParent(obj.transform.parent.Find("Room"));
                        Dou5.GetComponent<Rigidbody2D>().simulated = false;
                        Dou5.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou5.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou5.gameObject.SetActive(true);
                        Dou5.localPosition = Dou5.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                }
                // Returning here stops the release loop below from dropping the piece that was
                // just loaded in the same click.
                return;
            }
            // Release case. The break after the first pass means only child 0 is released per
            // click, even if Room holds several pieces.
            for (int i = 0; i < obj.transform.parent.Find("Room").childCount; i++)
            {
                if (obj.transform.parent.Find("Room").childCount != 0)
                {
                    // Reads the image, col and rb members of DragTool on the child, which must
                    // carry that component.
                    DragTool temp = obj.transform.parent.Find("Room").GetChild(i).GetComponent<DragTool>();
                    // Re-shows child 0 and turns raycasts and the collider back on, so the
                    // released piece can be hit and dragged again.
                    temp.transform.GetChild(0).gameObject.SetActive(true);
                    temp.image.raycastTarget = true;
                    temp.col.enabled = true;
                    // Removing every constraint and resuming simulation hands the piece to 2D
                    // physics, which is why it becomes a drag object rather than a fixed display
                    // piece.
                    temp.rb.constraints = RigidbodyConstraints2D.None;
                    temp.rb.simulated = true;
                    temp.transform.localScale = Vector3.one;
                    // Reparented to cont before the world position is set, so the position below
                    // is kept under the new parent.
                    temp.transform.SetParent(cont);
                    // Places the piece 0.3 world units below the button; a button at (2, 1, 0)
                    // drops it at (2, 0.7, 0).
                    temp.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    // Moved to DragLayer while loose, against the UI layer used while it sits in
                    // Room.
                    temp.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    temp.gameObject.SetActive(true);
                    break;
                }
            }
        }
        // Second dispenser, the same load and release cycle over Dou6 to Dou10; unlike "19_1" it
        // plays the Drag2 sound on every click.
        if (num == "19_2")//块状加餐厅
        {
            Util.PlaySoundName("Drag2");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });

            if (obj.transform.parent.Find("Room").childCount == 0)
            {
                {
                    // Index 1 to 5 maps to Dou6 to Dou10; for example 5 loads Dou10.
                    int index = Random.Range(1, 6);
                    if (index == 1)
                    {
                        Dou6.localScale = new Vector3(1, 1, 1);
                        Dou6.GetComponent<Image>().raycastTarget = true;
                        Dou6.SetParent(obj.transform.parent.Find("Room"));
                        Dou6.GetComponent<Rigidbody2D>().simulated = false;
                        Dou6.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou6.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou6.gameObject.SetActive(true);
                        Dou6.localPosition = Dou6.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 2)
                    {
                        Dou7.localScale = new Vector3(1, 1, 1);
                        Dou7.GetComponent<Image>().raycastTarget = true;
                        Dou7.SetParent(obj.transform.parent.Find("Room"));
                        Dou7.GetComponent<Rigidbody2D>().simulated = false;
                        Dou7.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou7.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou7.gameObject.SetActive(true);
                        Dou7.localPosition = Dou7.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 3)
                    {
                        Dou8.localScale = new Vector3(1, 1, 1);
                        Dou8.GetComponent<Image>().raycastTarget = true;
                        Dou8.SetParent(obj.transform.parent.Find("Room"));
                        Dou8.GetComponent<Rigidbody2D>().simulated = false;
                        Dou8.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou8.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou8.gameObject.SetActive(true);
                        Dou8.localPosition = Dou8.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 4)
                    {
                        Dou9.localScale = new Vector3(1, 1, 1);
                        Dou9.GetComponent<Image>().raycastTarget = true;
                        Dou9.SetParent(obj.transform.parent.Find("Room"));
                        Dou9.GetComponent<Rigidbody2D>().simulated = false;
                        Dou9.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou9.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou9.gameObject.SetActive(true);
                        Dou9.localPosition = Dou9.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 5)
                    {
                        Dou10.localScale = new Vector3(1, 1, 1);
                        Dou10.GetComponent<Image>().raycastTarget = true;
                        Dou10.SetParent(obj.transform.parent.Find("Room"));
                        Dou10.GetComponent<Rigidbody2D>().simulated = false;
                        Dou10.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou10.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou10.gameObject.SetActive(true);
                        Dou10.localPosition = Dou10.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                }
                // Ends the click after loading so the fresh piece is not released at once.
                return;
            }
            // Releases only Room's first child, then breaks, exactly as in "19_1".
            for (int i = 0; i < obj.transform.parent.Find("Room").childCount; i++)
            {
                if (obj.transform.parent.Find("Room").childCount != 0)
                {
                    DragTool temp = obj.transform.parent.Find("Room").GetChild(i).GetComponent<DragTool>();
                    temp.transform.GetChild(0).gameObject.SetActive(true);
                    temp.image.raycastTarget = true;
                    temp.col.enabled = true;
                    temp.rb.constraints = RigidbodyConstraints2D.None;
                    temp.rb.simulated = true;
                    temp.transform.localScale = Vector3.one;
                    temp.transform.SetParent(cont);
                    temp.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    temp.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    temp.gameObject.SetActive(true);
                    break;
                }
            }
        }
        // Third dispenser over Dou11 to Dou15; like "19_1" it plays no sound.
        if (num == "19_3")//块状加餐厅
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });

            if (obj.transform.parent.Find("Room").childCount == 0)
            {
                {
                    // Index 1 loads Dou11 and index 5 loads Dou15.
                    int index = Random.Range(1, 6);
                    if (index == 1)
                    {
                        Dou11.localScale = new Vector3(1, 1, 1);
                        Dou11.GetComponent<Image>().raycastTarget = true;
                        Dou11.SetParent(obj.transform.parent.Find("Room"));
                        Dou11.GetComponent<Rigidbody2D>().simulated = false;
                        Dou11.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou11.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou11.gameObject.SetActive(true);
                        Dou11.localPosition = Dou11.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 2)
                    {
                        Dou12.localScale = new Vector3(1, 1, 1);
                        Dou12.GetComponent<Image>().raycastTarget = true;
                        Dou12.SetParent(obj.transform.parent.Find("Room"));
                        Dou12.GetComponent<Rigidbody2D>().simulated = false;
                        Dou12.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou12.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou12.gameObject.SetActive(true);
                        Dou12.localPosition = Dou12.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 3)
                    {
                        Dou13.localScale = new Vector3(1, 1, 1);
                        Dou13.GetComponent<Image>().raycastTarget = true;
                        Dou13.SetParent(obj.transform.parent.Find("Room"));
                        Dou13.GetComponent<Rigidbody2D>().simulated = false;
                        Dou13.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou13.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou13.gameObject.SetActive(true);
                        Dou13.localPosition = Dou13.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 4)
                    {
                        Dou14.localScale = new Vector3(1, 1, 1);
                        Dou14.GetComponent<Image>().raycastTarget = true;
                        Dou14.SetParent(obj.transform.parent.Find("Room"));
                        Dou14.GetComponent<Rigidbody2D>().simulated = false;
                        Dou14.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou14.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou14.gameObject.SetActive(true);
                        Dou14.localPosition = Dou14.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 5)
                    {
                        Dou15.localScale = new Vector3(1, 1, 1);
                        Dou15.GetComponent<Image>().raycastTarget = true;
                        Dou15.SetParent(obj.transform.parent.Find("Room"));
                        Dou15.GetComponent<Rigidbody2D>().simulated = false;
                        Dou15.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Dou15.gameObject.layer = LayerMask.NameToLayer("UI");
                        Dou15.gameObject.SetActive(true);
                        Dou15.localPosition = Dou15.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                }
                // Loading ends the click, as in the other dispensers.
                return;
            }
            // Drops Room's first child onto the content root 0.3 units below the button.
            for (int i = 0; i < obj.transform.parent.Find("Room").childCount; i++)
            {
                if (obj.transform.parent.Find("Room").childCount != 0)
                {
                    DragTool temp = obj.transform.parent.Find("Room").GetChild(i).GetComponent<DragTool>();
                    temp.transform.GetChild(0).gameObject.SetActive(true);
                    temp.image.raycastTarget = true;
                    temp.col.enabled = true;
                    temp.rb.constraints = RigidbodyConstraints2D.None;
                    temp.rb.simulated = true;
                    temp.transform.localScale = Vector3.one;
                    temp.transform.SetParent(cont);
                    temp.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    temp.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    temp.gameObject.SetActive(true);
                    break;
                }
            }
        }
        // Coffee machine 1. It starts the looping sound, locks the button for 3 seconds and shows
        // zhuzhu; if CoffeeRoom holds a cup, the cup cannot be dragged while its first water child
        // fades in. All of it is undone when the 3-second tween completes.
        if (num == "22_1")//展开饮水机
        {
            // The handle arrives through the callback and is kept in currentSound so OnComplete
            // can stop this loop.
            Util.PlayMusic("coffee machine", str => currentSound = str);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("zhuzhu").gameObject.SetActive(true);
            // With no cup in CoffeeRoom only the sound and zhuzhu run; GetChild(0) on an empty
            // room would throw, so this guard is required.
            if (obj.transform.parent.Find("CoffeeRoom").childCount != 0)
            {
                // UGUIDrag is turned off for the pour and turned back on in OnComplete, which
                // stops the cup from being pulled away mid-fill.
                obj.transform.parent.Find("CoffeeRoom").GetChild(0).GetComponent<UGUIDrag>().enabled = false;
                obj.transform.parent.Find("CoffeeRoom").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                // The 3-second fade matches the 3-second tween below, so the water is fully opaque
                // by the time the button works again.
                obj.transform.parent.Find("CoffeeRoom").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1,3);
            }
            // Rotating to zero over 3 seconds serves as the timer for the whole pour.
            obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
            {
                // 停止音乐播放
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("zhuzhu").gameObject.SetActive(false);
                // Checks the room again before GetChild(0), since that call throws on an empty
                // room.
                if (obj.transform.parent.Find("CoffeeRoom").childCount != 0)
                {
                    obj.transform.parent.Find("CoffeeRoom").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                }
            });
        }
        // Coffee machine 2: the same pour using zhuzhu_1 and CoffeeRoom_1, but it stores its loop
        // in the same currentSound field as "22_1".
        if (num == "22_2")//展开饮水机
        {
            Util.PlayMusic("coffee machine", str => currentSound = str);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.Find("zhuzhu_1").gameObject.SetActive(true);
            if (obj.transform.parent.Find("CoffeeRoom_1").childCount != 0)
            {
                obj.transform.parent.Find("CoffeeRoom_1").GetChild(0).GetComponent<UGUIDrag>().enabled = false;
                obj.transform.parent.Find("CoffeeRoom_1").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                obj.transform.parent.Find("CoffeeRoom_1").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 3);
            }
            obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
            {
                // 停止音乐播放
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("zhuzhu_1").gameObject.SetActive(false);
                if (obj.transform.parent.Find("CoffeeRoom_1").childCount != 0)
                {
                    obj.transform.parent.Find("CoffeeRoom_1").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                }
            });
        }
        // Toggles child 1_1, playing one clip when it hides and another when it shows, then stores
        // the new visibility.
        if (num == "39")//子更装扮品切换
        {
            if(obj.transform.parent.Find("1_1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                Util.PlaySoundName("light switch");
            }
            else
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            // The stored key is the parent's name under uiController.AppId, and the value is the
            // state after the toggle; two toggles whose parents share a name write the same entry.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, obj.transform.parent.Find("1_1").gameObject.activeSelf);
        }
        // Firework: plays a sound, jolts the parent sideways and shows 1_1 for 4 seconds, with the
        // button locked meanwhile.
        if (num == "42")//烟花特效
        {
            Util.PlaySoundName("Firework 3");
            // Both moves are relative, so the parent returns to its start; local x 100 goes to 70
            // over 0.2 s and back to 100 over 0.15 s.
            obj.transform.parent.DOLocalMoveX(-30, 0.2f).SetRelative().OnComplete(() =>
            {
                obj.transform.parent.DOLocalMoveX(30, 0.15f).SetRelative();
            });
            // The effect child is shown at once and hidden only in the 4-second OnComplete, which
            // also re-enables the button.
            obj.transform.parent.Find("1_1").gameObject.SetActive(true);
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 4).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
            });
        }
        // Particle toggle that pairs showing 1_1 with the looping "Ballet" sound, keeping its
        // handle in currentSound1.
        if (num == "43")//粒子特效
        {
            if (obj.transform.parent.Find("1_1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                // Hiding stops the loop only if a handle was stored, then clears it.
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
            }
            else
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                // Showing starts the loop, and the callback stores its handle for the next hide.
                Util.PlayMusic("Ballet", str => currentSound1 = str);
            }
            // Saves whether 1_1 is visible after this click.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, obj.transform.parent.Find("1_1").gameObject.activeSelf);
        }
        // Second particle toggle, identical to "43" but using currentSound3, so each toggle stops
        // only its own loop.
        if (num == "43_1")//粒子特效
        {
            if (obj.transform.parent.Find("1_1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                if (!string.IsNullOrEmpty(currentSound3))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound3);
                    currentSound3 = null;
                }
            }
            else
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                Util.PlayMusic("Ballet", str => currentSound3 = str);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, obj.transform.parent.Find("1_1").gameObject.activeSelf);
        }
        // Same light toggle as "39": hiding 1_1 plays one clip, showing it plays the other, and
        // the result is saved.
        if (num == "45")//粒子特效
        {
            if (obj.transform.parent.Find("1_1").gameObject.activeSelf)
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                Util.PlaySoundName("light switch");
            }
            else
            {
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                Util.PlaySoundName("13 - light_off（关灯）");
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, obj.transform.parent.Find("1_1").gameObject.activeSelf);
        }
        // Dispenser over Piece1 to Piece5, using the same load-then-release cycle and 1-second
        // button lock as the Dou dispensers.
        if (num == "51")//片状加餐厅
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });

            if (obj.transform.parent.Find("Room").childCount == 0)
            {
                {
                    // Random.Range(1, 6) gives 1 to 5; for example 2 loads Piece2.
                    int index = Random.Range(1, 6);
                    if (index == 1)
                    {
                        Piece1.localScale = new Vector3(1, 1, 1);
                        Piece1.GetComponent<Image>().raycastTarget = true;
                        Piece1.SetParent(obj.transform.parent.Find("Room"));
                        Piece1.GetComponent<Rigidbody2D>().simulated = false;
                        Piece1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Piece1.gameObject.layer = LayerMask.NameToLayer("UI");
                        Piece1.gameObject.SetActive(true);
                        // Applied after SetParent so the stored local position is relative to the
                        // new Room.
                        Piece1.localPosition = Piece1.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 2)
                    {
                        Piece2.localScale = new Vector3(1, 1, 1);
                        Piece2.GetComponent<Image>().raycastTarget = true;
                        Piece2.SetParent(obj.transform.parent.Find("Room"));
                        Piece2.GetComponent<Rigidbody2D>().simulated = false;
                        Piece2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Piece2.gameObject.layer = LayerMask.NameToLayer("UI");
                        Piece2.gameObject.SetActive(true);
                        Piece2.localPosition = Piece2.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 3)
                    {
                        Piece3.localScale = new Vector3(1, 1, 1);
                        Piece3.GetComponent<Image>().raycastTarget = true;
                        Piece3.SetParent(obj.transform.parent.Find("Room"));
                        Piece3.GetComponent<Rigidbody2D>().simulated = false;
                        Piece3.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Piece3.gameObject.layer = LayerMask.NameToLayer("UI");
                        Piece3.gameObject.SetActive(true);
                        Piece3.localPosition = Piece3.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 4)
                    {
                        Piece4.localScale = new Vector3(1, 1, 1);
                        Piece4.GetComponent<Image>().raycastTarget = true;
                        Piece4.SetParent(obj.transform.parent.Find("Room"));
                        Piece4.GetComponent<Rigidbody2D>().simulated = false;
                        Piece4.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Piece4.gameObject.layer = LayerMask.NameToLayer("UI");
                        Piece4.gameObject.SetActive(true);
                        Piece4.localPosition = Piece4.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 5)
                    {
                        Piece5.localScale = new Vector3(1, 1, 1);
                        Piece5.GetComponent<Image>().raycastTarget = true;
                        Piece5.SetParent(obj.transform.parent.Find("Room"));
                        Piece5.GetComponent<Rigidbody2D>().simulated = false;
                        Piece5.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Piece5.gameObject.layer = LayerMask.NameToLayer("UI");
                        Piece5.gameObject.SetActive(true);
                        Piece5.localPosition = Piece5.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                }
                // Return keeps a freshly loaded Piece in Room until the next click.
                return;
            }
            // Drops Room's first child out as a free physics piece 0.3 units below the button.
            for (int i = 0; i < obj.transform.parent.Find("Room").childCount; i++)
            {
                if (obj.transform.parent.Find("Room").childCount != 0)
                {
                    DragTool temp = obj.transform.parent.Find("Room").GetChild(i).GetComponent<DragTool>();
                    temp.transform.GetChild(0).gameObject.SetActive(true);
                    temp.image.raycastTarget = true;
                    temp.col.enabled = true;
                    temp.rb.constraints = RigidbodyConstraints2D.None;
                    temp.rb.simulated = true;
                    temp.transform.localScale = Vector3.one;
                    temp.transform.SetParent(cont);
                    temp.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    temp.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    temp.gameObject.SetActive(true);
                    break;
                }
            }
        }
        // Dispenser over Leg1 to Leg5, the same cycle as the others.
        if (num == "55")//长条加餐桌
        {
            obj.GetComponent<Button>().enabled = false;
            obj.transform.DOLocalRotate(Vector3.zero, 1).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });

            if (obj.transform.parent.Find("Room").childCount == 0)
            {
                {
                    // Random.Range(1, 6) gives 1 to 5; for example 4 loads Leg4.
                    int index = Random.Range(1, 6);
                    if (index == 1)
                    {
                        Leg1.localScale = new Vector3(1, 1, 1);
                        Leg1.GetComponent<Image>().raycastTarget = true;
                        Leg1.SetParent(obj.transform.parent.Find("Room"));
                        Leg1.GetComponent<Rigidbody2D>().simulated = false;
                        Leg1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Leg1.gameObject.layer = LayerMask.NameToLayer("UI");
                        Leg1.gameObject.SetActive(true);
                        Leg1.localPosition = Leg1.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 2)
                    {
                        Leg2.localScale = new Vector3(1, 1, 1);
                        Leg2.GetComponent<Image>().raycastTarget = true;
                        Leg2.SetParent(obj.transform.parent.Find("Room"));
                        Leg2.GetComponent<Rigidbody2D>().simulated = false;
                        Leg2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Leg2.gameObject.layer = LayerMask.NameToLayer("UI");
                        Leg2.gameObject.SetActive(true);
                        Leg2.localPosition = Leg2.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 3)
                    {
                        Leg3.localScale = new Vector3(1, 1, 1);
                        Leg3.GetComponent<Image>().raycastTarget = true;
                        Leg3.SetParent(obj.transform.parent.Find("Room"));
                        Leg3.GetComponent<Rigidbody2D>().simulated = false;
                        Leg3.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Leg3.gameObject.layer = LayerMask.NameToLayer("UI");
                        Leg3.gameObject.SetActive(true);
                        Leg3.localPosition = Leg3.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 4)
                    {
                        Leg4.localScale = new Vector3(1, 1, 1);
                        Leg4.GetComponent<Image>().raycastTarget = true;
                        Leg4.SetParent(obj.transform.parent.Find("Room"));
                        Leg4.GetComponent<Rigidbody2D>().simulated = false;
                        Leg4.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Leg4.gameObject.layer = LayerMask.NameToLayer("UI");
                        Leg4.gameObject.SetActive(true);
                        Leg4.localPosition = Leg4.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                    else if (index == 5)
                    {
                        Leg5.localScale = new Vector3(1, 1, 1);
                        Leg5.GetComponent<Image>().raycastTarget = true;
                        Leg5.SetParent(obj.transform.parent.Find("Room"));
                        Leg5.GetComponent<Rigidbody2D>().simulated = false;
                        Leg5.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        Leg5.gameObject.layer = LayerMask.NameToLayer("UI");
                        Leg5.gameObject.SetActive(true);
                        Leg5.localPosition = Leg5.GetComponent<DragToolLevel45>().preLocalPositon;
                    }
                }
                // Loading ends the click.
                return;
            }
            // Releases only the first child and breaks.
            for (int i = 0; i < obj.transform.parent.Find("Room").childCount; i++)
            {
                if (obj.transform.parent.Find("Room").childCount != 0)
                {
                    DragTool temp = obj.transform.parent.Find("Room").GetChild(i).GetComponent<DragTool>();
                    temp.transform.GetChild(0).gameObject.SetActive(true);
                    temp.image.raycastTarget = true;
                    temp.col.enabled = true;
                    temp.rb.constraints = RigidbodyConstraints2D.None;
                    temp.rb.simulated = true;
                    temp.transform.localScale = Vector3.one;
                    temp.transform.SetParent(cont);
                    temp.transform.position = obj.transform.position + new Vector3(0, -0.3f, 0);
                    temp.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                    temp.gameObject.SetActive(true);
                    break;
                }
            }
        }
        // Toggles child Fire together with the looping "Fire" sound, whose handle is kept in
        // currentSound2; the saved value is Fire's visibility.
        if (num == "89")//子更特效
        {
            if (obj.transform.parent.Find("Fire").gameObject.activeSelf)
            {
                obj.transform.parent.Find("Fire").gameObject.SetActive(false);
                // The handle is cleared after stopping, so hiding without a stored handle stops
                // nothing.
                if (!string.IsNullOrEmpty(currentSound2))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound2);
                    currentSound2 = null;
                }
            }
            else
            {
                obj.transform.parent.Find("Fire").gameObject.SetActive(true);
                Util.PlayMusic("Fire", str => currentSound2 = str);
            }
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, obj.transform.parent.Find("Fire").gameObject.activeSelf);
        }
        // Switches between two pizza layouts and saves which one is showing, keyed by the parent's
        // name.
        if (num == "99")//切换披萨
        {
            if (obj.transform.parent.Find("1_1").gameObject.activeSelf)
            {
                // Back to the closed layout: 1_1 hidden, 1 shown, and the button at local origin
                // sized 150 by 50 with PizzaRoom hidden.
                obj.transform.parent.Find("1_1").gameObject.SetActive(false);
                obj.transform.parent.Find("1").gameObject.SetActive(true);
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 50);
                obj.transform.parent.Find("PizzaRoom").gameObject.SetActive(false);
            }
            else
            {
                // Open layout: the button moves up 50 and grows to 150 by 150 while PizzaRoom
                // appears, so the clickable area changes along with the picture.
                obj.transform.parent.Find("1_1").gameObject.SetActive(true);
                obj.transform.parent.Find("1").gameObject.SetActive(false);
                obj.transform.localPosition = new Vector3(0, 50, 0);
                obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
                obj.transform.parent.Find("PizzaRoom").gameObject.SetActive(true);
            }
            // Saves 1_1's visibility, which is true only in the open layout.
            SQLite.Instance.SetValue(uiController.AppId, obj.transform.parent.name, obj.transform.parent.Find("1_1").gameObject.activeSelf);
        }
        // Bell: shakes the parent for 2 seconds with strength 10, vibrato 10 and randomness 90, no
        // snapping and fadeOut on, and keeps the button off until the shake completes.
        if (num == "96")
        {
            Util.PlaySoundName("service bell ring");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.DOShakePosition(2f, 10, 10, 90, false, true).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
            });
        }
        // Clones Room/142 into the preParent of its DragToolLevel45; CreatMask8 then turns the
        // clone into a free drag object under cont.
        if (num == "139")//创建桌布饭盘
        {
            GameObject ball5 = obj.transform.parent.Find("Room").Find("142").gameObject;
            New8 = Instantiate(ball5, ball5.GetComponent<DragToolLevel45>().preParent);
            StartCoroutine(CreatMask8());
        }
        // Clones one of three templates at random and hands it to CreatMask9.
        if (num == "144")//创建桌布饭盘
        {
            // Random.Range(1, 4) yields 1, 2 or 3, mapped to 150, 151 and 152.
            int index = Random.Range(1, 4);
            // C# needs ball5 definitely assigned before use, and the chain below has no final
            // else, so it starts as 150, the same pick as index 1.
            GameObject ball5 = obj.transform.parent.Find("Room").Find("150").gameObject;
            if (index == 1)
            {
                ball5 = obj.transform.parent.Find("Room").Find("150").gameObject;
            }
            else if (index == 2)
            {
                ball5 = obj.transform.parent.Find("Room").Find("151").gameObject;
            }
            else if (index == 3)
            {
                ball5 = obj.transform.parent.Find("Room").Find("152").gameObject;
            }
            // Keeps the clone in New9 so CreatMask9 can find it after the delay.
            New9 = Instantiate(ball5, ball5.GetComponent<DragToolLevel45>().preParent);
            StartCoroutine(CreatMask9());
        }
        // Juice tap 1: plays the pour sound, locks the button for 3 seconds and shows zhuzhu child
        // 0. It fills the cup in Juice1 only when one is there and empty.
        if (num == "130_1")//展开饮料机
        {
            Util.PlaySoundName("Pouring juice");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.Find("zhuzhu").GetChild(0).gameObject.SetActive(true);
            // A cup counts as empty when water children 0, 1 and 2 are all hidden; a cup that
            // already shows any of them is not refilled.
            if (obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").childCount != 0
                && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").GetChild(0).Find("water").GetChild(0).gameObject.activeSelf
                && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").GetChild(0).Find("water").GetChild(1).gameObject.activeSelf
                && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").GetChild(0).Find("water").GetChild(2).gameObject.activeSelf)
            {
                // Raycasts are off on the cup during the pour so it cannot be picked up, and
                // OnComplete turns them back on.
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").GetChild(0).GetComponent<Image>().raycastTarget = false;
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                // Fades water child 0 to full over 3 seconds, in step with the 3-second timer.
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 3);
            }
            obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.parent.Find("zhuzhu").GetChild(0).gameObject.SetActive(false);
                // Guard against an empty Juice1 before GetChild(0), which would throw.
                if (obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").childCount != 0)
                {
                    obj.transform.parent.parent.Find("JuiceRoom").Find("Juice1").GetChild(0).GetComponent<Image>().raycastTarget = true;
                }
            });
        }
        // Juice tap 2: zhuzhu child 1 and slot Juice2, filling water child 1.
        if (num == "130_2")//展开饮料机
        {
            Util.PlaySoundName("Pouring juice");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.Find("zhuzhu").GetChild(1).gameObject.SetActive(true);
            if (obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").childCount != 0
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").GetChild(0).Find("water").GetChild(0).gameObject.activeSelf
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").GetChild(0).Find("water").GetChild(1).gameObject.activeSelf
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").GetChild(0).Find("water").GetChild(2).gameObject.activeSelf)
            {
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").GetChild(0).GetComponent<Image>().raycastTarget = false;
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").GetChild(0).Find("water").GetChild(1).gameObject.SetActive(true);
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").GetChild(0).Find("water").GetChild(1).GetComponent<Image>().DOFade(1, 3);
            }
            obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.parent.Find("zhuzhu").GetChild(1).gameObject.SetActive(false);
                if (obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").childCount != 0)
                {
                    obj.transform.parent.parent.Find("JuiceRoom").Find("Juice2").GetChild(0).GetComponent<Image>().raycastTarget = true;
                }
            });
        }
        // Juice tap 3: zhuzhu child 2 and slot Juice3, filling water child 2.
        if (num == "130_3")//展开饮料机
        {
            Util.PlaySoundName("Pouring juice");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.Find("zhuzhu").GetChild(2).gameObject.SetActive(true);
            if (obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").childCount != 0
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").GetChild(0).Find("water").GetChild(0).gameObject.activeSelf
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").GetChild(0).Find("water").GetChild(1).gameObject.activeSelf
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").GetChild(0).Find("water").GetChild(2).gameObject.activeSelf)
            {
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").GetChild(0).GetComponent<Image>().raycastTarget = false;
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").GetChild(0).Find("water").GetChild(2).gameObject.SetActive(true);
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").GetChild(0).Find("water").GetChild(2).GetComponent<Image>().DOFade(1, 3);
            }
            obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.parent.Find("zhuzhu").GetChild(2).gameObject.SetActive(false);
                if (obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").childCount != 0)
                {
                    obj.transform.parent.parent.Find("JuiceRoom").Find("Juice3").GetChild(0).GetComponent<Image>().raycastTarget = true;
                }
            });
        }
        // Juice tap 4: zhuzhu child 3 and slot Juice4, filling water child 3.
        if (num == "130_4")//展开饮料机
        {
            Util.PlaySoundName("Pouring juice");
            obj.GetComponent<Button>().enabled = false;
            obj.transform.parent.parent.Find("zhuzhu").GetChild(3).gameObject.SetActive(true);
            if (obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").childCount != 0
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").GetChild(0).Find("water").GetChild(0).gameObject.activeSelf
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").GetChild(0).Find("water").GetChild(1).gameObject.activeSelf
                            && !obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").GetChild(0).Find("water").GetChild(2).gameObject.activeSelf)
            {
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").GetChild(0).GetComponent<Image>().raycastTarget = false;
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").GetChild(0).Find("water").GetChild(3).gameObject.SetActive(true);
                obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").GetChild(0).Find("water").GetChild(3).GetComponent<Image>().DOFade(1, 3);
            }
            obj.transform.DOLocalRotate(Vector3.zero, 3).OnComplete(() =>
            {
                obj.GetComponent<Button>().enabled = true;
                obj.transform.parent.parent.Find("zhuzhu").GetChild(3).gameObject.SetActive(false);
                if (obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").childCount != 0)
                {
                    obj.transform.parent.parent.Find("JuiceRoom").Find("Juice4").GetChild(0).GetComponent<Image>().raycastTarget = true;
                }
            });
        }
        // Bin lid: Open's visibility records whether the lid is up. Each click slides mask/blue by
        // 175 over 0.2 s and locks the button until the slide ends.
        if(num== "130_5")
        {
            // Lid is up, so close it: hide Open at once, slide blue down, and hide TrashRoom only
            // when the slide is over.
            if (obj.transform.parent.Find("Open").gameObject.activeSelf)
            {
                obj.transform.parent.Find("Open").gameObject.SetActive(false);
                obj.GetComponent<Button>().enabled = false;
                // SetRelative makes the 175 an offset, so open then close returns blue to where it
                // began; y 0 goes to 175 and back to 0.
                obj.transform.parent.Find("mask").Find("blue").DOLocalMoveY(-175, 0.2f).SetRelative().OnComplete(() =>
                {
                    obj.GetComponent<Button>().enabled = true;
                    obj.transform.parent.Find("TrashRoom").gameObject.SetActive(false);
                });
            }
            else
            {
                // Lid is down, so open it: show Open now, slide blue up, then show TrashRoom.
                obj.transform.parent.Find("Open").gameObject.SetActive(true);
                obj.GetComponent<Button>().enabled = false;
                obj.transform.parent.Find("mask").Find("blue").DOLocalMoveY(175, 0.2f).SetRelative().OnComplete(() =>
                {
                    obj.GetComponent<Button>().enabled = true;
                    // TrashRoom appears only after the slide completes.
                    obj.transform.parent.Find("TrashRoom").gameObject.SetActive(true);
                });
            }
        }
        // Shows child 4 and hides 1 to 3 for good; nothing is saved and a second click changes
        // nothing further.
        if(num== "113")//2.1新
        {
            obj.transform.parent.Find("4").gameObject.SetActive(true);
            obj.transform.parent.Find("1").gameObject.SetActive(false);
            obj.transform.parent.Find("2").gameObject.SetActive(false);
            obj.transform.parent.Find("3").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Copies the screen region between UIRect and its sibling named GameObject into a new texture
    /// and shows it on rawImage.
    /// </summary>
    public IEnumerator CaptureByUI(RectTransform UIRect, RawImage rawImage)
    {
        // Waiting for the end of the frame lets ReadPixels read the finished frame.
        yield return new WaitForEndOfFrame();
        // Both corners are turned into screen pixels through Camera.main.
        Vector2 v1 = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.position);
        Vector2 v2 = RectTransformUtility.WorldToScreenPoint(Camera.main, UIRect.transform.parent.Find("GameObject").position);
        float xx = v1.x;
        float yy = v1.y;
        // Width and height are the corner differences, cut to int; UIRect at (100, 200) and
        // GameObject at (400, 350.8) give a 300 by 150 region starting at (100, 200).
        int ww = (int)(v2.x - xx);
        int hh = (int)(v2.y - yy);
        
        // RGB24 with no mipmaps, sized to the region.
        Texture2D texture = new Texture2D(ww, hh, TextureFormat.RGB24, false);
        // ReadPixels copies the region from the active render target into the texture at (0, 0),
        // and Apply uploads it before it is assigned.
        texture.ReadPixels(new Rect(xx, yy, ww, hh), 0, 0);
        texture.Apply();
        rawImage.texture = texture;
    }
    /// <summary>
    /// Finishes setting up slot 1's clone 0.01 s after it was made. It reads New1 when it resumes,
    /// so it always works on whatever clone that field holds at that moment.
    /// </summary>
    IEnumerator CreatMask1(GameObject ball1)
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New1Object = New1.transform.gameObject;
        // Zero local position puts the clone at the origin of its preParent.
        New1Object.transform.localPosition = new Vector3(0, 0, 0);
        // Makes the clone visible and clickable again and puts it on the UI layer, like a loaded
        // piece.
        New1Object.transform.GetChild(0).gameObject.SetActive(true);
        New1Object.transform.GetComponent<Image>().raycastTarget = true;
        New1Object.layer = LayerMask.NameToLayer("UI");
        // Links the clone to the template's preParent through nowCollider; the retire branch in
        // OnCSCall clears this link later.
        New1Object.transform.GetComponent<DragToolLevel45>().nowCollider = ball1.GetComponent<DragToolLevel45>().preParent;
        // Physics is off and every axis frozen, so the clone stays fixed in its slot.
        New1Object.transform.GetComponent<Rigidbody2D>().simulated = false;
        New1Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Slot 2 version of CreatMask1, working on New2 with ball2's preParent.
    /// </summary>
    IEnumerator CreatMask2(GameObject ball2)
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New2Object = New2.transform.gameObject;
        New2Object.transform.localPosition = new Vector3(0, 0, 0);
        New2Object.transform.GetChild(0).gameObject.SetActive(true);
        New2Object.transform.GetComponent<Image>().raycastTarget = true;
        New2Object.layer = LayerMask.NameToLayer("UI");
        New2Object.transform.GetComponent<DragToolLevel45>().nowCollider = ball2.GetComponent<DragToolLevel45>().preParent;
        New2Object.transform.GetComponent<Rigidbody2D>().simulated = false;
        New2Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Slot 3 version, working on New3 with ball3's preParent.
    /// </summary>
    IEnumerator CreatMask3(GameObject ball3)
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New3Object = New3.transform.gameObject;
        New3Object.transform.localPosition = new Vector3(0, 0, 0);
        New3Object.transform.GetChild(0).gameObject.SetActive(true);
        New3Object.transform.GetComponent<Image>().raycastTarget = true;
        New3Object.layer = LayerMask.NameToLayer("UI");
        New3Object.transform.GetComponent<DragToolLevel45>().nowCollider = ball3.GetComponent<DragToolLevel45>().preParent;
        New3Object.transform.GetComponent<Rigidbody2D>().simulated = false;
        New3Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Slot 4 version, working on New4 with ball4's preParent.
    /// </summary>
    IEnumerator CreatMask4(GameObject ball4)
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New4Object = New4.transform.gameObject;
        New4Object.transform.localPosition = new Vector3(0, 0, 0);
        New4Object.transform.GetChild(0).gameObject.SetActive(true);
        New4Object.transform.GetComponent<Image>().raycastTarget = true;
        New4Object.layer = LayerMask.NameToLayer("UI");
        New4Object.transform.GetComponent<DragToolLevel45>().nowCollider = ball4.GetComponent<DragToolLevel45>().preParent;
        New4Object.transform.GetComponent<Rigidbody2D>().simulated = false;
        New4Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Slot 5 version, working on New5 with ball5's preParent.
    /// </summary>
    IEnumerator CreatMask5(GameObject ball5)
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New5Object = New5.transform.gameObject;
        New5Object.transform.localPosition = new Vector3(0, 0, 0);
        New5Object.transform.GetChild(0).gameObject.SetActive(true);
        New5Object.transform.GetComponent<Image>().raycastTarget = true;
        New5Object.layer = LayerMask.NameToLayer("UI");
        New5Object.transform.GetComponent<DragToolLevel45>().nowCollider = ball5.GetComponent<DragToolLevel45>().preParent;
        New5Object.transform.GetComponent<Rigidbody2D>().simulated = false;
        New5Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Slot 6 version, working on New6 with ball6's preParent.
    /// </summary>
    IEnumerator CreatMask6(GameObject ball6)
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New6Object = New6.transform.gameObject;
        New6Object.transform.localPosition = new Vector3(0, 0, 0);
        New6Object.transform.GetChild(0).gameObject.SetActive(true);
        New6Object.transform.GetComponent<Image>().raycastTarget = true;
        New6Object.layer = LayerMask.NameToLayer("UI");
        New6Object.transform.GetComponent<DragToolLevel45>().nowCollider = ball6.GetComponent<DragToolLevel45>().preParent;
        New6Object.transform.GetComponent<Rigidbody2D>().simulated = false;
        New6Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Slot 7 version, working on New7 with ball7's preParent.
    /// </summary>
    IEnumerator CreatMask7(GameObject ball7)
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New7Object = New7.transform.gameObject;
        New7Object.transform.localPosition = new Vector3(0, 0, 0);
        New7Object.transform.GetChild(0).gameObject.SetActive(true);
        New7Object.transform.GetComponent<Image>().raycastTarget = true;
        New7Object.layer = LayerMask.NameToLayer("UI");
        New7Object.transform.GetComponent<DragToolLevel45>().nowCollider = ball7.GetComponent<DragToolLevel45>().preParent;
        New7Object.transform.GetComponent<Rigidbody2D>().simulated = false;
        New7Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Unlike CreatMask1 to 7, this sets New8 loose: it goes to DragLayer, physics runs with no
    /// constraints, and it moves under cont instead of staying in its slot.
    /// </summary>
    IEnumerator CreatMask8()
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New2Object = New8.transform.gameObject;
        // Local position is zeroed before SetParent(cont), which keeps the world position, so the
        // clone starts at its preParent's origin and then belongs to the content root.
        New2Object.transform.localPosition = new Vector3(0, 0, 0);
        New2Object.transform.GetChild(0).gameObject.SetActive(true);
        New2Object.transform.GetComponent<Image>().raycastTarget = true;
        New2Object.layer = LayerMask.NameToLayer("DragLayer");
        New2Object.transform.GetComponent<Rigidbody2D>().simulated = true;
        New2Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        New2Object.transform.SetParent(cont);
    }
    /// <summary>
    /// Same setup as CreatMask8 for New9, the random clone from "144".
    /// </summary>
    IEnumerator CreatMask9()
    {

        yield return new WaitForSeconds(0.01f);
        GameObject New2Object = New9.transform.gameObject;
        // Zeroed inside preParent first, so reparenting to cont keeps it at that spot in world
        // space.
        New2Object.transform.localPosition = new Vector3(0, 0, 0);
        New2Object.transform.GetChild(0).gameObject.SetActive(true);
        New2Object.transform.GetComponent<Image>().raycastTarget = true;
        New2Object.layer = LayerMask.NameToLayer("DragLayer");
        New2Object.transform.GetComponent<Rigidbody2D>().simulated = true;
        New2Object.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        New2Object.transform.SetParent(cont);
    }
}
