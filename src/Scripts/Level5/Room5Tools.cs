/*
 * Drives timed effects on level-five props and characters: lamp and screen toggles, test-tube
 * contents, and capsule or medicine effects. Each effect method changes the object at once, sets
 * flag to an effect number and turns on tickTimer. FixedUpdate then counts up and, after ten
 * seconds, refills tubes by name and undoes every character effect together, then clears flag,
 * timer and tickTimer. Start records the parent and local position the object begins with.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Room5Tools : MonoBehaviour
{
    public GameObject targetObj;
    public GameObject light1, light2;
    public bool tickTimer;
    public float timer;
    public Sprite defSprite;
    public Sprite[] targetSprite;
    public TrashType trashType = TrashType.None;
    public MaterialType materialType = MaterialType.None;
    public MaterialColor materialColor = MaterialColor.None;
    public AgentiaType agentiaType = AgentiaType.none;
    public CapsuleType capsuleType = CapsuleType.none;
    public AirWallType airWallType = AirWallType.Default;
    public int flag;
    public Texture2D defEyeTexture2D;//原眼睛图片
    public Texture2D defMouseTexture2D;//原嘴巴图片
    public Texture2D expression;//可能出现的表情图片
    public Texture2D sleepEmoijTexture;
    public Texture2D nauseaEmojiTexture;
    public Transform defPatent;
    public Vector3 defLocalPos;
    private GameObject face;//面部



    public Texture2D oldEmoijTexture;








    void Awake()
    {
    }
    private void Start()
    {
        defPatent=gameObject.transform.parent;
        defLocalPos = gameObject.transform.localPosition;
    }
    public void OperatingLampOpen()
    {
        light1.SetActive(true);
        light2.SetActive(true);
    }
    public void OperatingLampClose()
    {
        light1.SetActive(false);
        light2.SetActive(false);
    }
    public void ShowScreenInBed()
    {
        targetObj.SetActive(true);
    }
    public void CloseScreenInBed()
    {
        targetObj.SetActive(false);
    }
    /// <summary>
    /// 点击移除
    /// </summary>
    public void TubeNull()
    {
        // Empties the tube and starts the ten-second refill countdown. This needs DragToolLevel5
        // and UpdateToolLevel5 on this object and an Image on targetObj.
        this.agentiaType = AgentiaType.none;
        targetObj.GetComponent<Image>().sprite = defSprite;
        transform.GetComponent<DragToolLevel5>().canDrink = false;
        transform.GetComponent<UpdateToolLevel5>().isNull = true;
        tickTimer = true;
        if(transform.name=="tube")
        {
            transform.GetComponent<UpdateToolLevel5>().isNull = true;
        }
    }
    public void TubeDef()
    {
        this.agentiaType = AgentiaType.green;
        targetObj.GetComponent<Image>().sprite = targetSprite[0];

    }
    public void TubePurple()
    {
        this.agentiaType = AgentiaType.purple;
        // targetSprite needs at least two entries: index 0 is the green look and index 1 the
        // purple one.
        targetObj.GetComponent<Image>().sprite = targetSprite[1];
    }
    private void FixedUpdate()
    {

        if (tickTimer == true)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so timer counts seconds and
            // the effect ends on the first step past 10.
            timer += Time.deltaTime;
            if (timer > 10)
            {
                // The name check reads characters 1 and 2, so every timed object's name must be at
                // least three characters long or Substring throws. Matching objects and reagent_2
                // refill to green, and reagent_2 also becomes edible again.
                if (transform.name.Substring(1, 2) == "97")
                {
                    transform.GetComponent<UpdateToolLevel5>().isNull = false;
                    TubeDef();
                }
                else if (transform.name == "reagent_2")
                {
                    transform.GetComponent<DragToolLevel5>().canEat = true;
                    TubeDef();
                }
                // Every character effect is undone here regardless of flag. The Eat methods do not
                // reset timer, so a second effect shares the first one's countdown: red at 0 s and
                // yellow at 6 s both end at about 10 s.
                if (transform.GetComponent<DragToolPlayer>())
                {
                    transform.Find("Zzz").gameObject.SetActive(false);
                    transform.GetComponent<DragToolPlayer>().PlayEmoji(1, true);
                    transform.GetComponent<UGUIDrag>().enabled = true;
                    transform.localScale = Vector3.one;
                    transform.Find("flash").GetComponent<ParticleSystem>().Stop();
                    transform.Find("qipao").GetComponent<Image>().gameObject.SetActive(false);
                    transform.GetComponent<CanvasGroup>().alpha= 1;
                }
                flag = 0;
                tickTimer = false;
                timer = 0;
            }
        }



    }


    #region MyRegion
    /// <summary>
    /// 喂食紫色液体药物（喂食后，BOSS进入睡眠）
    /// </summary>
    public void DrinkPurpleLiquidMedicineD()
    {
        // Shows Zzz and blocks dragging through UGUIDrag until the timed reset turns dragging back
        // on.
        transform.Find("Zzz").gameObject.SetActive(true);
        tickTimer=true;
        flag = 1;
        transform.GetComponent<UGUIDrag>().enabled = false;
    }
    public void EatRedCapsule()
    {
        print("1.吃红色胶囊：人物全身变大，持续十秒");
        tickTimer = true;
        flag = 2;
        // The 1.5 scale is reverted to Vector3.one on expiry, which also discards any other scale
        // the object had.
        transform.localScale=Vector3.one*1.5f;
        Util.PlaySoundName("Magic effect", 1);

    }
    public void EatYellowCapsule()
    {
        print("2.吃黄色胶囊：人物全身发光，持续十秒");
        tickTimer=true;
        flag = 3;
        transform.Find("flash").GetComponent<ParticleSystem>().Play();
        Util.PlaySoundName("Magic effect", 1);
    }
    public void EatBlueCapsule()
    {
        print("3.吃蓝色胶囊：人物变半透明，持续十秒");
        transform.GetComponent<CanvasGroup>().alpha = 0.5f;
        tickTimer=true;
        flag = 4;
        Util.PlaySoundName("Magic effect", 1);
    }
    public void EatGreenCapsule()
    {
        print("4.吃绿色胶囊：人物周围冒文字符号，持续十秒");
        tickTimer =true;
        flag = 5;
        transform.Find("qipao").GetComponent<Image>().gameObject.SetActive(true);
        Util.PlaySoundName("Magic effect", 1);
    }
    public void EatBlackCapsule()
    {
        // Unlike the other capsules, this sets neither tickTimer nor flag, so FixedUpdate never
        // reverts the changed eyes. Only the emoji is replaced, if another timed effect later
        // expires.
        transform.GetComponent<DragToolPlayer>().ChangeEyes(0);
        transform.GetComponent<DragToolPlayer>().PlayEmoji(11,true);
        Util.PlaySoundName("50 Spring", 1);
    }



    #endregion
    public enum TrashType
    {
        None,
        /// <summary>
        /// TrashNull is an alias of None; both equal 0.
        /// </summary>
        TrashNull = None,
        Capsule,
        Germ,
        Tube,
    }
    /// <summary>
    /// 材料类型
    /// </summary>
    public enum MaterialType
    {
        None,
        /// <summary>
        /// MaterialNull is an alias of None; both equal 0.
        /// </summary>
        MaterialNull = None,
        Germ,
        Pill,

    }
    public enum MaterialColor
    {
        None,
        Red,
        Bule,
        Yellow,
        Green,
    }
    /// <summary>
    /// 试管
    /// </summary>
    public enum AgentiaType
    {
        none,
        green,
        purple
    }
    /// <summary>
    /// 空气墙
    /// </summary>
    public enum AirWallType
    {
        Default,
        Upspring
    }
    /// <summary>
    /// 胶囊类型
    /// </summary>
    public enum CapsuleType
    {
        none, red, yellow, blue, green,black
    }

}
