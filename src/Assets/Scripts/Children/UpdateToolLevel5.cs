/*
 * A Unity component that runs one of six per-step behaviours, chosen by the integer type: flipping
 * an Image between two sprites, heating and cooling a tube, respawning a bottle, running a
 * two-slot machine, heating and cooling a reagent bottle, or showing images while a holder has
 * children. Start stores the chosen method in action, and FixedUpdate invokes it every physics
 * step, so all timing is counted in fixed steps. The timer and coldTimer fields are shared by
 * whichever mode is active and count time with and without a condition. The machine mode uses flag
 * as a small state machine: a run is started when both material slots are filled, and output is
 * produced at machineExit once the timer passes a threshold.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpdateToolLevel5 : MonoBehaviour {
    /// <summary>
    /// Picks the update method in Start; any value outside 1 to 6 leaves action null, so the
    /// component does nothing each step.
    /// </summary>
    public int type;
    /// <summary>
    /// Machine state for type 4: 0 idle, 1 same material type (inputs returned), 2 colours differ
    /// (fixed failure product), 3 colours match (colour-specific product).
    /// </summary>
    public int flag;
    public Action action;
    /// <summary>
    /// Slots read by UpdateMechine; a run starts only when neither materialType is None.
    /// </summary>
    public MechineMaterial material1;
    public MechineMaterial material2;
    /// <summary>
    /// The objects sitting in the slots: handed back on flag 1, destroyed on flags 2 and 3; in type
    /// 6, material1Obj's Image is shown or hidden along with "up".
    /// </summary>
    public GameObject material1Obj;
    public GameObject material2Obj;
    public GameObject screen1, screen2;
    public GameObject targetObj;
    public GameObject machineExit;
    public Sprite defSprite;
    public Sprite targetSprite;
    /// <summary>
    /// Counts up while a mode's active condition holds and is compared against 1, 2 or 4 seconds
    /// depending on the mode; each mode resets it when its condition drops.
    /// </summary>
    public float timer;
    /// <summary>
    /// Counts time spent without the active condition; it is zeroed whenever the condition returns,
    /// so only uninterrupted cooling reaches a threshold.
    /// </summary>
    public float coldTimer;
    /// <summary>
    /// When true, the tube never switches colour in UpdateTube3 or UpdateTube4.
    /// </summary>
    public bool isNull = false;

    public GameObject[] gameObjects;

    public GameObject[] capsules;

    public Sprite[] sprites;

    public ParticleSystem particle;



    public float coldTime;

    public string str;
    /// <summary>
    /// Filled by the callback passed to Util.PlayMusic and later handed to
    /// AudioManager.StopMusicByGUID to stop the looping machine sound.
    /// </summary>
    private string currentSound; // 记录当前正在播放的音效

    /// <summary>
    /// Binds the mode once, so changing type after Start has no effect.
    /// </summary>
    private void Start() {
        switch (type) {
            case 1:
                action = UpdateTvShow;
                break;
            case 2:
                action = UpdateTube;
                break;
            case 3:
                action = UpdateInstantiateGameObj;
                break;
            case 4:
                action = UpdateMechine;
                break;
            case 5:
                action = UpdateReagent;
                break;
            case 6:
                action = UpdateGlass1;
                break;
        }
    }
    /// <summary>
    /// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so methods using
    /// deltaTime and fixedDeltaTime count the same way.
    /// </summary>
    private void FixedUpdate() {
        if (action != null) {
            action();
        }
    }
    /// <summary>
    /// With a 0.02 s step, timer reaches 1.02 after 51 steps and the sprite swaps; any sprite other
    /// than sprites[0] is replaced by sprites[0].
    /// </summary>
    private void UpdateTvShow() {
        timer += Time.fixedDeltaTime;
        if (timer > 1) {
            if (transform.GetComponent<Image>().sprite == sprites[0]) {
                transform.GetComponent<Image>().sprite = sprites[1];
            } else {
                transform.GetComponent<Image>().sprite = sprites[0];
            }
            timer = 0;

        }
    }

    //更新试管时间
    private void UpdateTube() {
        // UpdateTube1 handles the heating and cooling timers; UpdateTube2 then keeps the Purple
        // particle in line with Room5Tools.agentiaType.
        UpdateTube1();
        UpdateTube2();
    }
    private void UpdateTube1() {

        // Heating needs both the "light" child of gameObjects[0] to be active and the parent to be
        // named "tubePos"; the else-if is the exact negation, so one branch runs every step and
        // each resets the other's counter.
        if (gameObjects[0].transform.Find("light").gameObject.activeSelf && transform.parent.gameObject.name == "tubePos") {
            timer += Time.deltaTime;
            coldTimer = 0;
            UpdateTube3();
        } else if (!gameObjects[0].transform.Find("light").gameObject.activeSelf || transform.parent.name != "tubePos") {
            coldTimer += Time.deltaTime;
            timer = 0;
            UpdateTube4();
        }

    }
    /// <summary>
    /// Play and Stop are called only on a mismatch (purple but not playing, or not purple but
    /// playing), so the particle is not restarted every step.
    /// </summary>
    private void UpdateTube2() {
        if (transform.GetComponent<Room5Tools>().agentiaType == Room5Tools.AgentiaType.purple
            && transform.Find("Purple").GetComponent<ParticleSystem>().isPlaying == false) {
            UpdateTube5();

        } else if (transform.GetComponent<Room5Tools>().agentiaType != Room5Tools.AgentiaType.purple
            && transform.Find("Purple").GetComponent<ParticleSystem>().isPlaying == true) {
            UpdateTube6();
        }
    }
    //试管所用的方法
    private void UpdateTube3() {
        // After more than 4 s of uninterrupted heating, TubePurple and canDrink are applied again
        // on every following step.
        if (timer > 4 && isNull == false) {
            GetComponent<Room5Tools>().TubePurple();
            GetComponent<DragToolLevel5>().canDrink = true;
        }

    }
    private void UpdateTube4() {
        // Reverting needs more than 5 s away from heat and is suppressed while the tube's parent
        // is "Head".
        if (coldTimer > 5 && isNull == false && transform.parent.name != "Head") {
            GetComponent<Room5Tools>().TubeDef();
            GetComponent<DragToolLevel5>().canDrink = true;
        }
    }
    private void UpdateTube5() {
        print("开启粒子");
        transform.Find("Purple").GetComponent<ParticleSystem>().Play();
    }
    private void UpdateTube6() {
        print("关闭粒子");
        transform.Find("Purple").GetComponent<ParticleSystem>().Stop();
    }





    //更新瓶子实例化行为
    private void UpdateInstantiateGameObj() {

        // Whenever "pos" is empty, a fresh copy of gameObjects[0] is spawned there with zeroed
        // rotation and position and unit scale, so taking the bottle away refills it on the next
        // step.
        if (transform.Find("pos").childCount == 0) {
            GameObject a = Instantiate(gameObjects[0], transform.Find("pos"));
            a.transform.localEulerAngles = Vector3.zero;
            a.transform.localPosition = Vector3.zero;
            a.transform.localScale = Vector3.one;

        }

    }
    //第五关机器行为更新
    private void UpdateMechine() {

        //按下开启
        if (material1.materialType != Room5Tools.MaterialType.None && material2.materialType != Room5Tools.MaterialType.None) {

            if (material1.materialType == material2.materialType) {
                flag = 1;
            } else if (material1.materialColor != material2.materialColor) {
                flag = 2;
                Util.PlayMusic("Machine running", (name) => currentSound = name, 1f, true);
                GetComponent<Animation>().Play();
                Util.PlaySoundName("wrong_mu");
            } else if (material1.materialColor == material2.materialColor) {
                flag = 3;
                Util.PlayMusic("Machine running", (name) => currentSound = name, 1f, true);
                GetComponent<Animation>().Play();
                Util.PlaySoundName("Ding");
            }

            // Clearing both types here makes the start block fire only once per loading; the
            // screens stay hidden until the run finishes.
            material1.materialType = Room5Tools.MaterialType.None;
            material2.materialType = Room5Tools.MaterialType.None;
            screen1.SetActive(false);
            screen2.SetActive(false);
        }

        //开始机器启动
        if (flag != 0) {
            timer += Time.deltaTime;
            switch (flag) {
                case 1:
                    // Case 1 starts no machine music, so it has none to stop; the inputs are moved
                    // to machineExit with physics, collider, drag layer and baseImage re-enabled
                    // so they can be dragged again.
                    targetObj.GetComponent<Image>().enabled = false;
                    if (timer > 1) {
                        flag = 0;
                        material1.materialType = Room5Tools.MaterialType.None;
                        material2.materialType = Room5Tools.MaterialType.None;
                        timer = 0;

                        material1Obj.transform.SetParent(machineExit.transform);
                        material2Obj.transform.SetParent(machineExit.transform);
                        material1Obj.transform.localPosition = Vector3.zero;
                        material2Obj.transform.localPosition = Vector3.zero;

                        material1Obj.GetComponent<Rigidbody2D>().simulated = true;
                        material1Obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        material1Obj.GetComponent<BoxCollider2D>().enabled = true;
                        material1Obj.layer = LayerMask.NameToLayer("DragLayer");
                        material1Obj.transform.Find("baseImage").GetComponent<Image>().enabled = true;

                        material2Obj.GetComponent<Rigidbody2D>().simulated = true;
                        material2Obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        material2Obj.GetComponent<BoxCollider2D>().enabled = true;
                        material2Obj.layer = LayerMask.NameToLayer("DragLayer");
                        material2Obj.transform.Find("baseImage").GetComponent<Image>().enabled = true;

                        Util.PlaySoundName("button_pop2");

                        screen1.SetActive(true);
                        screen2.SetActive(true);
                    }
                    break;

                case 2:
                    // The failure path shows defSprite while running, then replaces both inputs
                    // with a clone of the "Room/90_5" child.
                    targetObj.GetComponent<Image>().enabled = true;
                    targetObj.GetComponent<Image>().sprite = defSprite;
                    if (timer > 2) {
                        flag = 0;
                        material1.materialType = Room5Tools.MaterialType.None;
                        material2.materialType = Room5Tools.MaterialType.None;
                        timer = 0;
                        targetObj.GetComponent<Image>().enabled = false;
                        Destroy(material1Obj);
                        Destroy(material2Obj);
                        material1Obj = null;
                        material2Obj = null;

                        var obj = GameObject.Instantiate(transform.Find("Room").Find("90_5").gameObject, machineExit.transform);
                        obj.transform.GetComponent<Image>().raycastTarget = true;
                        obj.transform.SetParent(machineExit.transform);
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = Vector3.one;

                        obj.GetComponent<Rigidbody2D>().simulated = true;
                        obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        obj.GetComponent<BoxCollider2D>().enabled = true;
                        obj.layer = LayerMask.NameToLayer("DragLayer");
                        obj.transform.Find("baseImg").GetComponent<Image>().enabled = true;

                        // Stops the looping "Machine running" track by its id and clears the id so
                        // it is not stopped twice.
                        if (!string.IsNullOrEmpty(currentSound)) {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }


                        Util.PlaySoundName("button_pop2");

                        screen1.SetActive(true);
                        screen2.SetActive(true);
                    }
                    break;

                case 3:
                    // The success path shows targetSprite while running, then plays the particle
                    // and spawns a colour-specific product.
                    targetObj.GetComponent<Image>().enabled = true;
                    targetObj.GetComponent<Image>().sprite = targetSprite;
                    if (timer > 2) {
                        flag = 0;
                        particle.Play();
                        material1.materialType = Room5Tools.MaterialType.None;
                        material2.materialType = Room5Tools.MaterialType.None;
                        timer = 0;
                        targetObj.GetComponent<Image>().enabled = false;
                        Destroy(material1Obj);
                        Destroy(material2Obj);
                        material1Obj = null;
                        material2Obj = null;

                        GameObject obj = null;

                        screen1.SetActive(true);
                        screen2.SetActive(true);


                        // Only materialType was cleared, so material1.materialColor still holds
                        // the input colour used to pick the "Room" template to clone.
                        switch (material1.materialColor) {
                            case Room5Tools.MaterialColor.Yellow:
                                obj = GameObject.Instantiate(transform.Find("Room").Find("90_3").gameObject, machineExit.transform);
                                break;
                            case Room5Tools.MaterialColor.Bule:
                                obj = GameObject.Instantiate(transform.Find("Room").Find("90_1").gameObject, machineExit.transform);

                                break;
                            case Room5Tools.MaterialColor.Green:
                                obj = GameObject.Instantiate(transform.Find("Room").Find("90_2").gameObject, machineExit.transform);

                                break;
                            case Room5Tools.MaterialColor.Red:
                                obj = GameObject.Instantiate(transform.Find("Room").Find("90_4").gameObject, machineExit.transform);

                                break;

                        }
                        obj.transform.GetComponent<Image>().raycastTarget = true;
                        obj.transform.SetParent(machineExit.transform);
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = Vector3.one;


                        obj.GetComponent<Rigidbody2D>().simulated = true;
                        obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        obj.GetComponent<BoxCollider2D>().enabled = true;
                        obj.layer = LayerMask.NameToLayer("DragLayer");
                        obj.transform.Find("baseImg").GetComponent<Image>().enabled = true;

                        if (!string.IsNullOrEmpty(currentSound)) {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }


                        Util.PlaySoundName("button_pop2");
                    }
                    break;
            }
        }
    }
    //试剂瓶冷却
    private void UpdateReagent() {
        // While gameObjects[0] is active, more than 2 s switches to targetSprite and starts Purple
        // once; otherwise, more than 2 s of cooling restores defSprite and stops the particle.
        if (gameObjects[0].gameObject.activeSelf) {
            timer += Time.deltaTime;
            coldTime = 0;
            coldTimer = 0;
            if (timer > 2) {
                GetComponent<Image>().sprite = targetSprite;
                if (transform.Find("Purple").GetComponent<ParticleSystem>().isPlaying == false) {

                    transform.Find("Purple").GetComponent<ParticleSystem>().Play();
                }
            }
        } else {
            coldTimer += Time.deltaTime;
            timer = 0;
            if (coldTimer > 2) {
                GetComponent<Image>().sprite = defSprite;
                transform.Find("Purple").GetComponent<ParticleSystem>().Stop();
            }

        }
    }
    //第五关面对机器的行为设置
    void UpdateGlass1() {

        // The "up" image and material1Obj's Image are shown only while targetObj has at least one
        // child, and hidden as soon as it is empty.
        if (targetObj.transform.childCount != 0) {
            transform.Find("up").GetComponent<Image>().enabled = true;
            material1Obj.transform.GetComponent<Image>().enabled = true;
        } else {
            transform.Find("up").GetComponent<Image>().enabled = false;
            material1Obj.transform.GetComponent<Image>().enabled = false;
        }
    }
}
