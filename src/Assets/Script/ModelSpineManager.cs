/*
 * Drives one customizable Spine UI character: it swaps sprites into separator slots (clothes,
 * hair, face parts, accessories), tints slots, plays indexed animations, and saves and restores
 * these choices in PlayerPrefs under keys made from modelName plus "_" plus a bone id. The
 * boneList entries, filled by a subclass's InitBoneList, link each bone id to a skeleton slot, a
 * default-skin attachment name, a tint and a "name-index-level" save string. Start must run in
 * order: build boneList, cache the SkeletonGraphic, its atlas material and skeleton, map bones to
 * separator slots, then restore saved data or apply defaults. Sprites come from asset bundles
 * through LoadSprite callbacks, so each save string is written only once its sprite has been
 * found. The static CreateModel methods instantiate a prefab named by age; the new instance's
 * Start then rebuilds its look.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Spine.Unity.AttachmentTools;
using UnityEngine;
using Spine.Unity;
using Spine;

public class ModelSpineManager : MonoBehaviour
{
    /// <summary>
    /// Filled by InitBoneList overrides or CopyBoneList. Lookups by id return the first match, so
    /// ids should be unique.
    /// </summary>
    public List<BoneStruct> boneList = new List<BoneStruct>();
    private SkeletonGraphic model;
    private Skeleton skeleton;
    private Material sourceMaterial;
    /// <summary>
    /// Lazy accessor, so callers can reach the SkeletonGraphic before Start has cached it.
    /// </summary>
    public SkeletonGraphic Model
    {
        get
        {
            if (model == null)
            {
                model = transform.GetComponent<SkeletonGraphic>();
            }
            return model;
        }
    }
    
    /// <summary>
    /// Prefix of every PlayerPrefs key for this character. Restore in Start reads with it, so it
    /// must be set before Start runs.
    /// </summary>
    public string modelName = "";
    /// <summary>
    /// Part of every sprite path (for example cloth/kid/...). ChangeType keeps it in step with
    /// typeIndex 1, 2 or 3.
    /// </summary>
    public string age = "adult"; //adult kid baby
    [HideInInspector]
    public string animationName = "";
    [HideInInspector]
    public string clothPathName = "";
    [HideInInspector]
    public string hairPathName = "";
    [HideInInspector]
    public int clothIndex = 0;
    [HideInInspector]
    public int hairIndex = 0;
    [HideInInspector]
    public int eyesIndex = 0;
    [HideInInspector]
    public int mouthIndex = 0;
    [HideInInspector]
    public int emotionIndex = 0;
    [HideInInspector]
    public int animIndex = 0;
    [HideInInspector]
    public int typeIndex = 1;
    [HideInInspector]
    public ModelConfig.ModelInitConfig initConfig = null;
    [HideInInspector]
    public bool isInit = false;
    [HideInInspector]
    public bool leftHandUp = false;
    [HideInInspector]
    public bool rightHandUp = false;
    [HideInInspector]
    public bool hasHeadware = false;
    [HideInInspector]
    public bool isSit = false;
    [HideInInspector]
    public bool isLieDown = false;
    /// <summary>
    /// Components are 228/255 ≈ 0.894 and 214/255 ≈ 0.839.
    /// </summary>
    protected Color initSkinColor = new Color(1, (228f/255f), (214f/255f));
    protected Color hideColor = new Color(1, 1, 1, 0);
    /// <summary>
    /// PlayAnim indexes this array directly, so an index is a position in the array and not the
    /// number at the front of a clip name. For example, index 10 is "2huxi" and index 19 is
    /// "19reset". Valid indices are 0 to 36, and the empty entry at 0 clears the animation track.
    /// </summary>
    private static readonly string[] animationNames = new string[]
    {
        "",//0
        "1dazhaohu",
        "3naotou",
        "4guzhang",
        "5walk",//4
        "6wunai",
        "7fly kiss",
        "8dance1",
        "9dance2",
        "10two hands\\face",//9
        "2huxi",
        "11left hand\\stand",
        "12rights hand\\stand",
        "13two hands\\stand",
        "14sit",//14
        "15left hand\\sit",
        "16rights hand\\sit",
        "17two hands\\sit",
        "18lie",
        "19reset",//19
        "20huanzhuang1",
        "21huanzhuang2",
        "22juyalin",
        "23manpao",
        "24kuaipao",//24
        "25yujia1",
        "26yujia2",
        "27ridebike",
        "28ridebike fast",
        "29 lashen",//29
        "30eat",
        "31art sit",
        "32paly cello",
        "33sweep the floor",
        "34Poke in the face",//34
        "35balei1",
        "36balei2",
    };
    /// <summary>
    /// InitBoneList and GenerateSeparatorSlots must run before Restore or the defaults, because
    /// ChangeBone skips bones whose slotIndex is still -1. When no age is saved under modelName,
    /// Restore returns false and the default cloth, hair and face are loaded instead.
    /// </summary>
    public void Start()
    {
        InitBoneList();
        model = transform.GetComponent<SkeletonGraphic>();
        // Passed to every GetRemappedClone in ChangeBone, so replacement sprites are built against
        // the atlas's primary material.
        sourceMaterial = model.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial;
        skeleton = model.Skeleton;
        //import SeparatorSlots
        GenerateSeparatorSlots();
        
        if (!Restore())
        {
            InitCloth();
            InitHair();
            InitEmotion();
        }
        // Pushes the stored BoneStruct tints to the slots right away. Sprite callbacks that arrive
        // later change alpha through SetEnable.
        UpdateModel();
        // The material is replaced after the setup steps and does not depend on the atlas material
        // cached above.
        Shader shader = Shader.Find("UI/Default");
        model.material = new Material(shader);
    }

    /// <summary>
    /// Hook for subclasses to fill boneList. The base version adds nothing, so with it every loop
    /// over boneList does no work.
    /// </summary>
    public virtual void InitBoneList()
    {

    }

    /// <summary>
    /// Finds, for each bone, the position of the separator slot whose string form equals slotName.
    /// If several match, the last one wins; with no match, slotIndex stays -1 and the bone cannot
    /// take sprites.
    /// </summary>
    public void GenerateSeparatorSlots()
    {
        for (int i = 0; i < boneList.Count; i++)
        {
            for (int j = 0; j < model.separatorSlots.Count; j++)
            {
                if (boneList[i].slotName == model.separatorSlots[j].ToString())
                {
                    boneList[i].slotIndex = j;
                }
            }
        }
    }

    /// <summary>
    /// Index 0 makes ChangeCloth load the "casual" set whatever name is passed.
    /// </summary>
    public void InitCloth()
    {
        ChangeCloth("casual", 0);
    }

    public void InitHair()
    {
        // Keeps a hair choice already in place (for example from Restore or LoadConfig) from being
        // overwritten.
        if (string.IsNullOrEmpty(hairPathName))
        {
            ChangeHair("hairfemale", 1);
        }
    }

    public void InitEmotion()
    {
        ChangeEmotion("eye", 0);
        ChangeEmotion("eyebrow", 1);
        ChangeEmotion("mouth", 1);
    }
    /// <summary>
    /// Reloads the current cloth path at index 0 (which ChangeCloth turns into "casual") and the
    /// current hair path at index 1. It puts back every bone's initcolor, reapplies the age (which
    /// reloads cloth again), resets the face parts, then pushes the tints.
    /// </summary>
    public void Reset()
    {
        ChangeCloth(clothPathName, 0);
        ChangeHair(hairPathName, 1);
        for (int i = 0; i < boneList.Count; i++)
        {
            boneList[i].color = boneList[i].initcolor;
        }
        ChangeType(typeIndex);
        InitEmotion();
        
        UpdateModel();
    }
    /// <summary>
    /// Always writes to the slot named by the "create_model_current" counter, which is read here
    /// but not advanced. For example, counter 2 gives modelName "create_model_2". The return value
    /// is always true.
    /// </summary>
    public bool Save()
    {
        int currentIndex = PlayerPrefs.GetInt("create_model_current", 0);
        modelName = "create_model_" + currentIndex;
        PlayerPrefs.SetString(modelName + "_age", age);
        for (int i = 0; i < boneList.Count; i++)
        {
            // Only ids up to 5, ids 41 through 53, cloths and hair keep sprite choices. Delete and
            // Restore test the same set, so the three conditions must change together.
            if (boneList[i].id <= 5 || (boneList[i].id >= 41 && boneList[i].id <= 53) || boneList[i].id == (int)CreatePersonView.BoneEnum.cloths || boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
            {
                if (string.IsNullOrEmpty(boneList[i].save))
                {
                    PlayerPrefs.SetString(modelName + "_" + boneList[i].id, "");
                }
                else
                {
                    PlayerPrefs.SetString(modelName + "_" + boneList[i].id, boneList[i].save);
                }
            }
            // Only skin, gloves and hair tints are stored. Restore reads back exactly these three.
            if (boneList[i].id == (int)CreatePersonView.BoneEnum.skin || boneList[i].id == (int)CreatePersonView.BoneEnum.gloves || boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
            {
                PlayerPrefsX.SetColor(modelName + "_" + boneList[i].id, boneList[i].color);
            }
        }
        //发送埋点
        Dictionary<string, string> prop = new Dictionary<string, string>();
        // The doll label is offset by 50 from the save slot. For example, slot 2 gives "doll52".
        prop["doll"] = "doll" + (currentIndex + 50);
        prop["shape"] = "shape_" + age;
        prop["hair"] = "hair_0";
        if (age == "baby")
        {
            prop["diapers"] = "diapers_1";
            prop["nipple"] = "nipple_1";
            prop["bibs"] = "bibs_0";
        }
        else
        {
            prop["glasses"] = "glasses_0";
            prop["hairAccessory"] = "hairAccessory_0";
            prop["cloths"] = "cloths_0";
            prop["eye"] = "eye_0";
            prop["mouth"] = "mouth_1";
            prop["eye"] = "eye_0";
            prop["eyebrow"] = "eyebrow_0";
            prop["blush"] = "blush_0";
            prop["stickers"] = "stickers_0";
            prop["beard"] = "beard_0";
            prop["scar"] = "scar_0";
            prop["necklace"] = "necklace_0";
            prop["earring"] = "earring_0";
            prop["bracelets"] = "bracelets_0";
            prop["scar"] = "scar_0";
        }

        for (int i = 0; i < boneList.Count; i++)
        {
            if (boneList[i].id == (int)CreatePersonView.BoneEnum.skin)
            {
                // Invariant culture keeps '.' as the decimal separator. For example, a skin tint
                // of (1, 0.5, 0.25) gives "fuse_(1, 0.5, 0.25)".
                prop["fuse"] = string.Format(CultureInfo.InvariantCulture, "fuse_({0}, {1}, {2})", boneList[i].color.r, boneList[i].color.g, boneList[i].color.b);
            }
            if (boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
            {
                prop["fase"] = string.Format(CultureInfo.InvariantCulture, "fase_({0}, {1}, {2})", boneList[i].color.r, boneList[i].color.g, boneList[i].color.b);
            }
            // A save such as "hat-3-0" splits into ["hat","3","0"]. The analytics value then
            // becomes "hat_3" under the key for that bone group.
            var spt = boneList[i].save.Split('-');
            if (!string.IsNullOrEmpty(boneList[i].save) && spt.Length >= 2)
            {
                if (boneList[i].id == (int)CreatePersonView.BoneEnum.ornaments)
                {
                    prop["hairAccessory"] = spt[0] + "_" + spt[1];
                }
                else if (boneList[i].id == (int)CreatePersonView.BoneEnum.glasses)
                {
                    prop["glasses"] = spt[0] + "_" + spt[1];
                }
                else if (boneList[i].id == (int)CreatePersonView.BoneEnum.cloths)
                {
                    prop["cloths"] = spt[0] + "_" + spt[1];
                }
                else if (boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
                {
                    prop["hair"] = spt[0] + "_" + spt[1];
                }
                else if ((boneList[i].id >= (int)CreatePersonView.BoneEnum.necklace && boneList[i].id <= (int)CreatePersonView.BoneEnum.earring) ||
                    boneList[i].id <= (int)CreatePersonView.BoneEnum.eyes ||
                    (boneList[i].id >= (int)CreatePersonView.BoneEnum.mouthFront && boneList[i].id <= (int)CreatePersonView.BoneEnum.scar))
                {
                    if (age != "baby")
                    {
                        prop[spt[0]] = spt[0] + "_" + spt[1];
                    }
                }
                else if(boneList[i].id >= (int)CreatePersonView.BoneEnum.diapers && boneList[i].id <= (int)CreatePersonView.BoneEnum.nipple)
                {
                    if(age == "baby")
                        prop[spt[0]] = spt[0] + "_" + spt[1];
                }
            }
        }
        AnalyticsManager.SendEvent("diy_finish", prop, false);
        Debug.Log("model save "+ modelName);
        return true;
    }

    /// <summary>
    /// Clearing the age makes Restore and CreateModel(string) treat this slot as empty. The room
    /// flag is set to 0, so IsInRoom becomes false for a parent that shares this name.
    /// </summary>
    public void Delete()
    {
        PlayerPrefs.SetString(modelName + "_age", "");
        PlayerPrefs.SetInt(modelName+"_room", 0);
        for (int i = 0; i < boneList.Count; i++)
        {
            // Same id set as Save and Restore. Skin and hair tints are reset to white; the stored
            // gloves tint is left as is.
            if ((boneList[i].id <= 5) || (boneList[i].id >= 41 && boneList[i].id <= 53) || boneList[i].id == (int)CreatePersonView.BoneEnum.cloths || boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
            {
                PlayerPrefs.SetString(modelName + "_" + boneList[i].id, "");
            }
            if (boneList[i].id == (int)CreatePersonView.BoneEnum.skin || boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
            {
                PlayerPrefsX.SetColor(modelName + "_" + boneList[i].id, Color.white);
            }
        }
        Debug.Log("model delete " + modelName);
    }

    /// <summary>
    /// Returns false without touching any bone when the saved age is missing or not one of the
    /// three known values. It sets typeIndex but not the age field, so sprite paths keep using the
    /// age the prefab already has.
    /// </summary>
    public bool Restore()
    {
        string ageTamp = PlayerPrefs.GetString(modelName + "_age", "");
        if (ageTamp == "adult")
        {
            typeIndex = 1;
        }
        else if (ageTamp == "kid")
        {
            typeIndex = 2;
        }
        else if (ageTamp == "baby")
        {
            typeIndex = 3;
        }
        else
        {
            return false;
        }
        for (int i = 0; i < boneList.Count; i++)
        {
            if (boneList[i].id <= 5 || (boneList[i].id >= 41 && boneList[i].id <= 53) || boneList[i].id == (int)CreatePersonView.BoneEnum.cloths|| boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
            {
                string boneSave = PlayerPrefs.GetString(modelName + "_" + boneList[i].id, "");
                // Saves with fewer than three '-' parts are skipped. int.Parse throws when the
                // index or level part is not numeric.
                if (!string.IsNullOrEmpty(boneSave) && boneSave.Split('-').Length >= 3)
                {
                    var tmp = boneSave.Split('-');
                    string name = tmp[0];
                    int index = int.Parse(tmp[1]);
                    int level = int.Parse(tmp[2]);
                    if (boneList[i].id == (int)CreatePersonView.BoneEnum.cloths)
                    {
                        ChangeCloth(name, index, false, level);
                    }
                    else if (boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
                    {
                        ChangeHair(name, index, false, level);
                    }
                    else if (boneList[i].id >= (int)CreatePersonView.BoneEnum.eyes && boneList[i].id <= (int)CreatePersonView.BoneEnum.eyebrow)
                    {
                        if (boneList[i].id != (int)CreatePersonView.BoneEnum.hidden)
                        {
                            ChangeEmotion(name, index, false, level);
                        }
                    }
                    else
                    {
                        // needSave is false on every call here, because the values being applied
                        // were just read from PlayerPrefs.
                        ChangeSlot(name, index, false, level);
                    }
                }
            }
            if (boneList[i].id == (int)CreatePersonView.BoneEnum.skin || boneList[i].id == (int)CreatePersonView.BoneEnum.gloves || boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
            {
                // Falls back to the bone's current tint when nothing was stored.
                Color boneColor = PlayerPrefsX.GetColor(modelName + "_" + boneList[i].id, boneList[i].color);
                if (boneList[i].id == (int)CreatePersonView.BoneEnum.skin)
                {
                    ChangeSkinColor(boneColor);
                }
                else if (boneList[i].id == (int)CreatePersonView.BoneEnum.gloves)
                {
                    ChangeGlovesColor(boneColor);
                }
                else if (boneList[i].id == (int)CreatePersonView.BoneEnum.hair)
                {
                    ChangeHairColor(boneColor);
                }
            }
        }
        Debug.Log("model restore "+modelName);
        return true;
    }
    /// <summary>
    /// Applies a preset from initConfig rather than from PlayerPrefs. Every field must split into
    /// at least three '-' parts with numeric second and third parts, or indexing or int.Parse
    /// throws. The return value is false only when initConfig is null or its age is unknown.
    /// </summary>
    public bool LoadConfig()
    {
        if (initConfig == null)
        {
            return false;
        }
        if (initConfig.age == "adult")
        {
            typeIndex = 1;
        }
        else if (initConfig.age == "kid")
        {
            typeIndex = 2;
        }
        else if (initConfig.age == "baby")
        {
            typeIndex = 3;
        }
        else
        {
            return false;
        }

        ChangeSkinColor(initConfig.skin);
        ChangeHairColor(initConfig.hairColor);
        var hair = initConfig.hair.Split('-');
        // Hair is applied even at index 0. Most other parts below are applied only when their
        // index is positive.
        ChangeHair(hair[0], int.Parse(hair[1]), false, int.Parse(hair[2]));

        var head = initConfig.head.Split('-');
        if (int.Parse(head[1]) > 0)
            ChangeSlot(head[0], int.Parse(head[1]), false, int.Parse(head[2]));

        var necklace = initConfig.necklace.Split('-');
        if (int.Parse(necklace[1]) > 0)
            ChangeSlot(necklace[0], int.Parse(necklace[1]), false, int.Parse(necklace[2]));

        var glasses = initConfig.glasses.Split('-');
        if (int.Parse(glasses[1]) > 0)
            ChangeSlot(glasses[0], int.Parse(glasses[1]), false, int.Parse(glasses[2]));

        var bracelets = initConfig.bracelets.Split('-');
        if (int.Parse(bracelets[1]) > 0)
            ChangeSlot(bracelets[0], int.Parse(bracelets[1]), false, int.Parse(bracelets[2]));

        var earring = initConfig.earring.Split('-');
        if (int.Parse(earring[1]) > 0)
            ChangeSlot(earring[0], int.Parse(earring[1]), false, int.Parse(earring[2]));


        var emotion = initConfig.emotion.Split('-');
        // A positive emotion index replaces the separate eye, eyebrow and mouth entries; otherwise
        // those three are applied.
        if (int.Parse(emotion[1]) > 0)
            ChangeSlot(emotion[0], int.Parse(emotion[1]), false, int.Parse(emotion[2]));
        else
        {
            var eye = initConfig.eye.Split('-');
            ChangeSlot(eye[0], int.Parse(eye[1]), false, int.Parse(eye[2]));

            var eyebrow = initConfig.eyebrow.Split('-');
            ChangeSlot(eyebrow[0], int.Parse(eyebrow[1]), false, int.Parse(eyebrow[2]));

            var mouth = initConfig.mouth.Split('-');
            ChangeSlot(mouth[0], int.Parse(mouth[1]), false, int.Parse(mouth[2]));
        }

        var beard = initConfig.beard.Split('-');
        if (int.Parse(beard[1]) > 0)
            ChangeSlot(beard[0], int.Parse(beard[1]), false, int.Parse(beard[2]));

        var blush = initConfig.blush.Split('-');
        if (int.Parse(blush[1]) > 0)
            ChangeSlot(blush[0], int.Parse(blush[1]), false, int.Parse(blush[2]));

        var scar = initConfig.scar.Split('-');
        if (int.Parse(scar[1]) > 0)
            ChangeSlot(scar[0], int.Parse(scar[1]), false, int.Parse(scar[2]));

        var stickers = initConfig.stickers.Split('-');
        if (int.Parse(stickers[1]) > 0)
            ChangeSlot(stickers[0], int.Parse(stickers[1]), false, int.Parse(stickers[2]));

        
        var diapers = initConfig.diapers.Split('-');
        if (int.Parse(diapers[1]) > 0)
            ChangeSlot(diapers[0], int.Parse(diapers[1]), false, int.Parse(diapers[2]));

        var bibs = initConfig.bibs.Split('-');
        if (int.Parse(bibs[1]) > 0)
            ChangeSlot(bibs[0], int.Parse(bibs[1]), false, int.Parse(bibs[2]));

        var nipple = initConfig.nipple.Split('-');
        if (int.Parse(nipple[1]) > 0)
            ChangeSlot(nipple[0], int.Parse(nipple[1]), false, int.Parse(nipple[2]));


        // Cloth is applied only for adult and kid (typeIndex 1 or 2). A cloth string with fewer
        // than three parts is skipped without an error.
        if (typeIndex < 3)
        {
            var cloth = initConfig.cloth.Split('-');
            if (cloth.Length >= 3)
            {
                if (int.Parse(cloth[1]) > 0)
                    ChangeSlot(cloth[0], int.Parse(cloth[1]), false, int.Parse(cloth[2]));

                ChangeCloth(cloth[0], int.Parse(cloth[1]), false, int.Parse(cloth[2]));
            }
        }
        
        Debug.Log("model LoadConfig success");
        return true;
    }
    
    /// <summary>
    /// Each slotName must exist in the skeleton; FindSlot returns null for a missing name, and
    /// SetColor on it throws.
    /// </summary>
    public void UpdateModel()
    {
        for (int i = 0; i < boneList.Count; i++)
        {
            skeleton.FindSlot(boneList[i].slotName).SetColor(boneList[i].color);
        }
    }
    
    public void test()
    {
        
    }
    /// <summary>
    /// BoneStruct is a class, so changes made through the returned reference also change the entry
    /// in boneList.
    /// </summary>
    public BoneStruct GetBoneById(int id)
    {
        for (int i = 0; i < boneList.Count; i++)
        {
            if (boneList[i].id == id)
            {
                return boneList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Gives -1 when the id is absent. Callers that index boneList with the result must check it
    /// first.
    /// </summary>
    public int GetIndexById(int id)
    {
        for (int i = 0; i < boneList.Count; i++)
        {
            if (boneList[i].id == id)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// One customizable part: the bone id, the skeleton slot it tints and the separator slot it
    /// feeds, the default-skin attachment name used as the template for clones, the last applied
    /// "name-index-level" save string, the current tint and the tint that Reset puts back.
    /// </summary>
    public class BoneStruct
    {
        public int id;
        /// <summary>
        /// -1 until GenerateSeparatorSlots finds a matching separator slot.
        /// </summary>
        public int slotIndex = -1;
        public string slotName;
        public string displayName;
        public string save = "";
        public Color color;
        public Color initcolor;
        public BoneStruct(int id, string slotName, string displayName, Color color)
        {
            this.id = id;
            this.slotName = slotName;
            this.displayName = displayName;
            this.color = color;
            this.initcolor = color;
        }
    }
    /// <summary>
    /// The index parameter is a bone id. The clone is always made from the default skin's
    /// attachment named displayName, not from what the slot shows now, so repeated swaps do not
    /// stack. Only the separator slot's attachment is replaced, so the skeleton data is left as it
    /// was.
    /// </summary>
    public void ChangeBone(int index, UnityEngine.Sprite replaceSprite, bool useOriginalRegionSize = true)
    {
        var bone = GetBoneById(index);
        if (bone == null || bone.slotIndex < 0)
        {
            return;
        }
        var skin = skeleton.Data.FindSkin("default");
        int slotIndex = skeleton.Data.FindSlot(bone.slotName).Index;
        var attachment = skin.GetAttachment(slotIndex, bone.displayName);
        var clone = attachment.GetRemappedClone(replaceSprite, sourceMaterial, false, true, useOriginalRegionSize, true, false, TextureFormat.RGBA32, false);
        model.separatorSlots[bone.slotIndex].Attachment = clone;
    }
    /// <summary>
    /// Changes both the stored tint, which later UpdateModel calls reapply, and the live slot.
    /// Unknown ids are ignored.
    /// </summary>
    public void SetColor(int index, Color color)
    {
        if (GetBoneById(index) != null)
        {
            GetBoneById(index).color = color;
            skeleton.FindSlot(GetBoneById(index).slotName).SetColor(color);
        }
    }
    /// <summary>
    /// Changes only alpha (1 or 0) in both the stored tint and the live slot, so the RGB tint
    /// survives hiding and showing.
    /// </summary>
    public void SetEnable(int index, bool enable)
    {
        if (GetBoneById(index) != null)
        {
            var c = GetBoneById(index).color;
            Color nc = new Color(c.r, c.g, c.b, (enable) ? 1 : 0);
            GetBoneById(index).color = nc;
            skeleton.FindSlot(GetBoneById(index).slotName).A = (enable) ? 1 : 0;
        }
    }
    /// <summary>
    /// typeIndex is stored even when it is not 1, 2 or 3, in which case age stays unchanged. Cloth
    /// is reloaded afterwards because cloth sprite paths include the age folder.
    /// </summary>
    public void ChangeType(int index, bool needSave = false)
    {
        typeIndex = index;
        if (typeIndex == 1)
        {
            age = "adult";
        }
        else if (typeIndex == 2)
        {
            age = "kid";
        }
        else if (typeIndex == 3)
        {
            age = "baby";
        }
        if (needSave)
        {
            PlayerPrefs.SetString(modelName + "_age", age);
        }
        if (clothIndex == 0)
        {
            InitCloth();
        }
        else {
            ChangeCloth(clothPathName, clothIndex);
        }
    }
    
    /// <summary>
    /// Unknown names map to id -1 and return early. Index 0 or below hides the part and records its
    /// save right away without loading anything, and does not write PlayerPrefs even when needSave
    /// is true. A positive index loads assetPath + name/index.png. For example, ("hat", 3) loads
    /// ".../Texture/hat/3.png", and the save and PlayerPrefs entry are written only if that sprite
    /// is found.
    /// </summary>
    public void ChangeSlot(string name, int index, bool needSave = false, int level = 0)
    {
        var id = GetIDByName(name);
        if (GetIndexById(id) < 0)
        {
            return;
        }
        if (index <= 0)
        {
            SetEnable(id, false);
            string save = name + "-" + index + "-" + level;
            boneList[GetIndexById(id)].save = save;
            return;
        }
        LoadSprite(assetPath + name + "/" + index + ".png", (sprite) =>
           {
               if (sprite != null)
               {
                   ChangeBone(id, sprite);
                   SetEnable(id, true);
                   string save = name + "-" + index + "-" + level;
                   boneList[GetIndexById(id)].save = save;
                   if (needSave)
                       PlayerPrefs.SetString(modelName + "_" + id, save);
               }
           }, level);
        // Ornaments hide bone 1 right away, before the sprite arrives.
        if (id == (int)CreatePersonView.BoneEnum.ornaments)
        {
            SetEnable(1, false);
        }

        // A veil also has a second sprite, name/index_1.png, which goes into bone 1 and shows it
        // again after the hide above.
        if (name == "veil")
        {
            LoadSprite(assetPath + name + "/" + index + "_1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    ChangeBone(1, sprite);
                    SetEnable(1, true);
                }
            }, level);
        }
    }
    
    /// <summary>
    /// Several names share one id. For example, crown, hat, hairpin and veil all map to ornaments,
    /// so only one of them can be worn at a time. Any other name gives -1.
    /// </summary>
    public int GetIDByName(string name)
    {
        int id = 0;
        if (name == "crown" || name == "hat" || name == "hairpin" || name == "veil")
        {
            id = (int)CreatePersonView.BoneEnum.ornaments;
        }
        else if (name == "glasses" || name == "sunglasses")
        {
            id = (int)CreatePersonView.BoneEnum.glasses;
        }
        else if (name == "necklace")
        {
            id = (int)CreatePersonView.BoneEnum.necklace;
        }
        else if (name == "bracelets")
        {
            id = (int)CreatePersonView.BoneEnum.bracelets;
        }
        else if (name == "earring")
        {
            id = (int)CreatePersonView.BoneEnum.earring;
        }
        else if (name == "mouth")
        {
            id = (int)CreatePersonView.BoneEnum.mouthFront;
        }
        else if (name == "beard")
        {
            id = (int)CreatePersonView.BoneEnum.beard;
        }
        else if (name == "blush")
        {
            id = (int)CreatePersonView.BoneEnum.blush;
        }
        else if (name == "stickers")
        {
            id = (int)CreatePersonView.BoneEnum.stickers;
        }
        else if (name == "scar")
        {
            id = (int)CreatePersonView.BoneEnum.scar;
        }
        else if (name == "diapers")
        {
            id = (int)CreatePersonView.BoneEnum.diapers;
        }
        else if (name == "bibs")
        {
            id = (int)CreatePersonView.BoneEnum.bibs;
        }
        else if (name == "nipple")
        {
            id = (int)CreatePersonView.BoneEnum.nipple;
        }
        else if (name == "stethoscope")
        {
            id = (int)CreatePersonView.BoneEnum.doctorEquipment1;
        }
        else if (name == "mask")
        {
            id = (int)CreatePersonView.BoneEnum.doctorEquipment2;
        }
        else
        {
            id = -1;
        }
        return id;
    }
    public void ChangeEmotion(string name,  int index, bool needSave = false, int level = 0)
    {
        // "emotion" drives the full-face overlay on the hidden bone. Index 0 brings back the
        // separate eyes, mouth and eyebrow; a positive index loads emotion/<age>/<index>.png and
        // hides those three parts. The hidden bone must be in boneList, or the save write at index
        // 0 throws.
        if (name == "emotion")
        {
            // The emotion index is also stored per parent object when the character is placed in a
            // room.
            if (IsInRoom())
            {
                PlayerPrefs.SetInt(transform.parent.name + "_emotion", index);
            }
            if (index == 0)
            {
                SetEnable((int)CreatePersonView.BoneEnum.eyes, true);
                SetEnable((int)CreatePersonView.BoneEnum.hidden, false);
                SetEnable((int)CreatePersonView.BoneEnum.mouthFront, true);
                SetEnable((int)CreatePersonView.BoneEnum.eyebrow, true);
                emotionIndex = 0;

                string save = name + "-" + 0 + "-" + level;
                boneList[GetIndexById((int)CreatePersonView.BoneEnum.hidden)].save = save;
                if (needSave)
                    PlayerPrefs.SetString(modelName + "_" + (int)CreatePersonView.BoneEnum.hidden, save);
            }
            else
            {
                if (GetIndexById((int)CreatePersonView.BoneEnum.hidden) >= 0)
                {
                    LoadSprite(assetPath + name + "/" + age + "/" + index + ".png", (sprite) =>
                    {
                        if (sprite != null)
                        {
                            ChangeBone((int)CreatePersonView.BoneEnum.hidden, sprite);
                            SetEnable((int)CreatePersonView.BoneEnum.eyes, false);
                            SetEnable((int)CreatePersonView.BoneEnum.hidden, true);
                            SetEnable((int)CreatePersonView.BoneEnum.mouthFront, false);
                            SetEnable((int)CreatePersonView.BoneEnum.eyebrow, false);

                            string save = name + "-" + index + "-" + level;
                            boneList[GetIndexById((int)CreatePersonView.BoneEnum.hidden)].save = save;
                            if (needSave)
                                PlayerPrefs.SetString(modelName + "_" + (int)CreatePersonView.BoneEnum.hidden, save);
                        }
                    }, level);
                }
            }

        }
        else
        {
            // Names other than eye, mouth and eyebrow keep id 100, and they load only if some bone
            // has that id.
            int id = 100;
            if (name == "eye")
            {
                // eyesIndex and mouthIndex are updated before the load, so Blink and Eat reuse
                // them even when that sprite turns out to be missing.
                eyesIndex = index;
                id = (int)CreatePersonView.BoneEnum.eyes;
            }
            else if (name == "mouth")
            {
                mouthIndex = index;
                id = (int)CreatePersonView.BoneEnum.mouthFront;
            }
            else if(name == "eyebrow")
            {
                id = (int)CreatePersonView.BoneEnum.eyebrow;
            }
            if (GetIndexById(id) >= 0)
            {
                // For example, ("eye", 2) on an adult loads ".../eye/adult/2.png". On success the
                // regular face is shown and the overlay hidden, so picking any face part cancels
                // an active emotion.
                LoadSprite(assetPath + name + "/" + age + "/" + index + ".png", (sprite) =>
                {
                   if (sprite != null)
                   {
                       ChangeBone(id, sprite);
                       SetEnable((int)CreatePersonView.BoneEnum.eyes, true);
                       SetEnable((int)CreatePersonView.BoneEnum.hidden, false);
                       SetEnable((int)CreatePersonView.BoneEnum.mouthFront, true);
                       SetEnable((int)CreatePersonView.BoneEnum.eyebrow, true);
                       emotionIndex = 0;

                       string save = name + "-" + index + "-" + level;
                       boneList[GetIndexById(id)].save = save;
                       if (needSave)
                           PlayerPrefs.SetString(modelName + "_" + id, save);
                   }
               }, level);
            }
        }
    }
    /// <summary>
    /// Closing puts eye/&lt;age&gt;/close.png on the eyes bone from the main bundle without
    /// touching its save string. Opening reloads eyesIndex, using the level in the eyes save so the
    /// sprite comes from the same bundle. Because opening goes through ChangeEmotion, it also shows
    /// the regular face and hides the overlay. The eyes bone must exist, or boneList[-1] throws.
    /// </summary>
    public void Blink(bool isopen)
    {
        if (isopen)
        {
            int tmplevel = 0;
            string s = boneList[GetIndexById((int)CreatePersonView.BoneEnum.eyes)].save;
            if (!string.IsNullOrEmpty(s) && s.Split('-').Length >= 3)
            {
                tmplevel = int.Parse(boneList[GetIndexById((int)CreatePersonView.BoneEnum.eyes)].save.Split('-')[2]);
            }
           
            ChangeEmotion("eye", eyesIndex, false, tmplevel);
        }
        else
        {
            LoadSprite(assetPath + "eye/" + age + "/close.png", (sprite) =>
            {
                if (sprite != null)
                {
                    ChangeBone((int)CreatePersonView.BoneEnum.eyes, sprite);
                }
            }, 0);
        }

    }
    /// <summary>
    /// Stopping reloads mouthIndex at level 0, so the mouth comes from the main bundle even if its
    /// save had a level.
    /// </summary>
    public void Eat(bool isEat)
    {
        if (isEat)
        {
            LoadSprite(assetPath + "mouth/" + age + "/eat_mouth.png", (sprite) =>
            {
                if (sprite != null)
                {
                    ChangeBone((int)CreatePersonView.BoneEnum.mouthFront, sprite);
                }
            }, 0);
        }
        else
        {
            ChangeEmotion("mouth", mouthIndex, false);
        }
    }
    /// <summary>
    /// Loads one sprite per hair bone with ids from hair up to, but not including, hairmark, all
    /// from the same name/age/index folder. A part whose sprite is missing is hidden. Every part
    /// writes the same save string onto the main hair bone, which must therefore be in boneList.
    /// </summary>
    public void ChangeHair(string name, int index, bool needSave = false, int level = 0)
    {
        hairPathName = name;
        hairIndex = index;
        for (int id = (int)CreatePersonView.BoneEnum.hair; id < (int)CreatePersonView.BoneEnum.hairmark; id++)
        {
            var bone_index = GetIndexById(id);
            if (bone_index >= 0)
            {
                string boneName = boneList[bone_index].slotName;
                // Turns slot names into file names. For example, "hair" becomes "hair_0", so
                // ("hairfemale", 1) on an adult loads ".../hairfemale/adult/1/hair_0.png".
                if (boneName == "hair")
                {
                    boneName = "hair_0";
                }
                else if (boneName == "1hair/hair_b_0")
                {
                    boneName = "hair_b_0";
                }
                else if (boneName == "1hair/hair_b_1")
                {
                    boneName = "hair_b_1";
                }
                // A C# for-loop variable is shared by all iterations, so each callback needs its
                // own copy; otherwise callbacks that run after the loop has moved on would all see
                // the final id.
                int tempId = id;
                LoadSprite(assetPath + name + "/" + age + "/" + index + "/" + boneName + ".png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        ChangeBone(tempId, sprite);
                        SetEnable(tempId, true);
                        string save = name + "-" + index + "-" + level;
                        boneList[GetIndexById((int)CreatePersonView.BoneEnum.hair)].save = save;
                        if (needSave)
                            PlayerPrefs.SetString(modelName + "_" + (int)CreatePersonView.BoneEnum.hair, save);
                    }
                    else
                    {
                        SetEnable(tempId, false);
                    }
                }, level);
            }
        }
    }

    /// <summary>
    /// clothPathName keeps the name as passed, even at index 0. The loads and the save string use
    /// "casual" because of the reassignment below, which the lambdas capture. Parts from bodySuit
    /// up to, but not including, gloves are loaded; missing ones are hidden, and the cloths bone
    /// must exist for the save write.
    /// </summary>
    public void ChangeCloth(string name, int index, bool needSave = false, int level = 0)
    {
        clothPathName = name;
        clothIndex = index;
        if (index == 0)
        {
            name = "casual";
        }
        for (int id = (int)CreatePersonView.BoneEnum.bodySuit; id < (int)CreatePersonView.BoneEnum.gloves; id++)
        {
            var bone_index = GetIndexById(id);
            if (bone_index >= 0)
            {
                string boneName = boneList[bone_index].slotName;
                // Keeps only the text after the first '/'. For example, "a/b" becomes "b", giving
                // cloth/<age>/<name>/<index>/b.png.
                if (boneName.IndexOf("/") >= 0)
                {
                    boneName = boneName.Substring(boneName.IndexOf("/") + 1);
                }
                int tempId = id;
                LoadSprite(assetPath + "cloth/" + age + "/" + name + "/" + index + "/" + boneName + ".png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        ChangeBone(tempId, sprite);
                        SetEnable(tempId, true);
                        string save = name + "-" + index + "-" + level;
                        boneList[GetIndexById((int)CreatePersonView.BoneEnum.cloths)].save = save;
                        if (needSave)
                            PlayerPrefs.SetString(modelName + "_" + (int)CreatePersonView.BoneEnum.cloths, save);
                    }
                    else
                    {
                        SetEnable(tempId, false);
                    }
                }, level);
            }
        }
    }
    /// <summary>
    /// Tints every bone with an id from head up to, but not including, skinmark, and ignores ids
    /// with no bone. The given alpha replaces each bone's alpha, so an alpha of 1 shows parts that
    /// were hidden.
    /// </summary>
    public void ChangeSkinColor(Color color, bool needSave = false)
    {
        for (int id = (int)CreatePersonView.BoneEnum.head; id < (int)CreatePersonView.BoneEnum.skinmark; id++)
        {
            SetColor(id, color);
        }
        if (needSave)
        {
            PlayerPrefsX.SetColor(modelName + "_" + (int)CreatePersonView.BoneEnum.skin, color);
        }
    }
    /// <summary>
    /// Unlike skin, the hair and tail tints keep each bone's current alpha, so hidden hair stays
    /// hidden.
    /// </summary>
    public void ChangeHairColor(Color color, bool needSave = false)
    {
        if (GetBoneById((int)CreatePersonView.BoneEnum.hair) != null)
        {
            SetColor((int)CreatePersonView.BoneEnum.hair, new Color(color.r, color.g, color.b, GetBoneById((int)CreatePersonView.BoneEnum.hair).color.a));
        }

        if (GetBoneById((int)CreatePersonView.BoneEnum.tail) != null)
        {
            SetColor((int)CreatePersonView.BoneEnum.tail, new Color(color.r, color.g, color.b, GetBoneById((int)CreatePersonView.BoneEnum.tail).color.a));
        }

        if (needSave)
        {
            PlayerPrefsX.SetColor(modelName + "_" + (int)CreatePersonView.BoneEnum.hair, color);
        }
    }
    public void ChangeGlovesColor(Color color, bool needSave = false)
    {
        if (GetBoneById((int)CreatePersonView.BoneEnum.gloves) != null)
        {
            SetColor((int)CreatePersonView.BoneEnum.gloves, color);
        }
        if (GetBoneById((int)CreatePersonView.BoneEnum.gloves1) != null)
        {
            SetColor((int)CreatePersonView.BoneEnum.gloves1, color);
        }
        if (needSave)
        {
            PlayerPrefsX.SetColor(modelName + "_" + (int)CreatePersonView.BoneEnum.gloves, color);
        }
    }
    /// <summary>
    /// The head bone's tint stands in for the whole skin, since ChangeSkinColor gives every skin
    /// bone the same tint.
    /// </summary>
    public Color GetSkinColor()
    {
        if (GetBoneById((int)CreatePersonView.BoneEnum.head) != null)
        {
            return GetBoneById((int)CreatePersonView.BoneEnum.head).color;
        }
        return UnityEngine.Color.white;
    }
    public Color GetHairColor()
    {
        if (GetBoneById((int)CreatePersonView.BoneEnum.hair) != null)
        {
            return GetBoneById((int)CreatePersonView.BoneEnum.hair).color;
        }
        return UnityEngine.Color.white;
    }
    /// <summary>
    /// Returns without doing anything until boneList, separator slots, the animation state and the
    /// skeleton data all exist. A request to loop the same clip that is already looping is ignored;
    /// any other request restarts the clip. An index outside 0 to 36 throws. An unknown clip name
    /// is recorded but nothing plays.
    /// </summary>
    public void PlayAnim(int index, bool loop = false)
    {
        if (boneList.Count <= 0 || model.separatorSlots.Count <= 0)
        {
            return;
        }
        if (model.AnimationState == null || model.skeletonDataAsset == null || model.skeletonDataAsset.GetSkeletonData(false) == null)
        {
            return;
        }

        animIndex = index;
        string name = animationNames[index];
        if (animationName == name && isLoop == loop && isLoop == true)
        {
            return;
        }
        animationName = name;
        isLoop = loop;
        // Runs even when the track is cleared, so "no animation" (index 0) is also saved for the
        // room.
        StartCoroutine(DelaySaveAnim());
        if (string.IsNullOrEmpty(name))
        {
            model.AnimationState.ClearTrack(0);
            return;
        }

        Spine.Animation anim = model.skeletonDataAsset.GetSkeletonData(false).FindAnimation(animationName);
        if (anim != null)
        {
            model.AnimationState.SetAnimation(0, anim, isLoop);
        }

    }

    /// <summary>
    /// The 0.1 second wait defers the PlayerPrefs write; the saved values are read when the wait
    /// ends, so the latest call within that time is the one stored.
    /// </summary>
    private IEnumerator DelaySaveAnim()
    {
        yield return new WaitForSeconds(0.1f);
        if (IsInRoom())
        {
            PlayerPrefs.SetInt(transform.parent.name + "_anim", animIndex);
            PlayerPrefsX.SetBool(transform.parent.name + "_animloop", isLoop);
        }
    }

    /// <summary>
    /// Starts true so that the first looping PlayAnim of a clip still runs, because the name
    /// comparison fails at first.
    /// </summary>
    private bool isLoop = true;
    /// <summary>
    /// For example, left hand up while sitting plays index 15 ("15left hand\sit"); no hand up while
    /// standing plays 19 ("19reset").
    /// </summary>
    public void UpdateHandAnim()
    {
        if (leftHandUp && rightHandUp)
        {
            PlayAnim(isSit ? 17 : 13, false);
        }
        else if (leftHandUp)
        {
            PlayAnim(isSit ? 15 : 11, false);
        }
        else if (rightHandUp)
        {
            PlayAnim(isSit ? 16 : 12, false);
        }
        else
        {
            PlayAnim(isSit ? 14 : 19, false);
        }
    }
    /// <summary>
    /// Acts only when the lying state changes, switching the eyes to index 9 when lying down and to
    /// 1 otherwise, without saving.
    /// </summary>
    public void UpdateEyesOpenOrClose(bool liedown)
    {
        if (isLieDown == liedown)
        {
            return;
        }
        
        isLieDown = liedown;
        if (liedown)
        {
            ChangeEmotion("eye", 9);
        }
        else
        {
            ChangeEmotion("eye", 1);
        }

    }
    /// <summary>
    /// True once the SkeletonGraphic is cached, either by Start or by the Model getter.
    /// </summary>
    public bool IsReady()
    {
        if (model == null)
        {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Static and shared by every instance. LoadSprite's level rewrite expects this path to contain
    /// the MainApp CreatePerson texture directory.
    /// </summary>
    public static string assetPath = "Assets/MainApp/UI/CreatePerson/Texture/";
    /// <summary>
    /// Level 0 uses the main person-texture bundle. For example, level 2 points the path at the
    /// Level2 texture tree and the bundle at "level2/level2_person_texture.unity3d". If the bundle
    /// fails to load, the callback is never called; if the bundle loads but the asset is missing,
    /// the callback gets null.
    /// </summary>
    public static void LoadSprite(string pathName, System.Action<Sprite> callback, int level = 0)
    {
        string bundleName = "mainapp/mainapp_person_texture.unity3d";
        if (level > 0)
        {
            pathName = pathName.Replace("MainApp/UI/CreatePerson/Texture", "ElsaDex/Level"+level+"/Texture/CreatePerson");
            bundleName = "level" + level + "/level" + level + "_person_texture.unity3d";
        }
        AssetBundleManager.Instance.LoadAsset(bundleName, (obj) =>
        {
            if (obj != null)
            {
                Sprite sprite = obj.LoadAsset<Sprite>(pathName);
                callback(sprite);
            }
        });
    }
    /// <summary>
    /// Instantiate copies the whole GameObject, and the copy's component is returned.
    /// </summary>
    public static ModelSpineManager CloneModel(ModelSpineManager originalModel)
    {
        var model = Instantiate(originalModel);
        return model;
    }

    /// <summary>
    /// If this list is null or shorter than the source, it is rebuilt through the constructor,
    /// which resets slotIndex to -1, save to "" and initcolor to the source's current tint.
    /// Otherwise the first list.Count entries are overwritten field by field. For example, 12 local
    /// entries and 10 source entries leave the last 2 as they were.
    /// </summary>
    public void CopyBoneList(List<BoneStruct> list)
    {
        if (boneList == null || boneList.Count < list.Count)
        {
            boneList = new List<BoneStruct>();
            for (int i = 0; i < list.Count; i++)
            {
                boneList.Add(new BoneStruct(list[i].id, list[i].slotName, list[i].displayName, list[i].color));
            }
        }
        else {
            for (int i = 0; i < list.Count; i++)
            {
                boneList[i].id = list[i].id;
                boneList[i].slotIndex = list[i].slotIndex;
                boneList[i].slotName = list[i].slotName;
                boneList[i].displayName = list[i].displayName;
                boneList[i].save = list[i].save;
                boneList[i].color = list[i].color;
                boneList[i].initcolor = list[i].initcolor;
            }
        }
    }

    /// <summary>
    /// Copies attachment references slot by slot, so the source needs at least as many separator
    /// slots. Both instances need model cached; then the tints from this boneList are reapplied.
    /// </summary>
    public void CloneData(ModelSpineManager originalModel)
    {
        for (int i = 0; i < model.separatorSlots.Count; i++)
        {
            model.separatorSlots[i].Attachment = originalModel.model.separatorSlots[i].Attachment;
        }
        UpdateModel();
    }

    /// <summary>
    /// The prefab is chosen by config.age. initConfig is only stored here; modelName keeps the
    /// prefab's value. The callback runs only if both the bundle and the prefab load.
    /// </summary>
    public static void CreateModel(ModelConfig.ModelInitConfig config, System.Action<Transform> callback = null)
    {
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_model.unity3d", (obj) =>
        {
            if (obj != null)
            {
                GameObject template = obj.LoadAsset<GameObject>(config.age);
                if (template != null)
                {
                    ModelSpineManager model = GameObject.Instantiate(template).GetComponent<ModelSpineManager>();
                    model.name = config.name;
                    model.initConfig = config;
                    if (callback != null)
                    {
                        callback(model.transform);
                    }
                }
            }
        });
    }
    /// <summary>
    /// Accepts only "create_model_&lt;n&gt;" or "default_model_&lt;n&gt;". The prefixes are 13 and
    /// 14 characters long, so "create_model_3" parses n = 3, and "create_model_-1" is rejected by
    /// the n &lt; 0 check.
    /// </summary>
    public static void CreateModel(string name, System.Action<Transform> callback = null)
    {
        int n = -1;
        if (name.StartsWith("create_model_"))
        {
            if (!int.TryParse(name.Substring(13), out n))
            {
                Debug.Log("model can only named create_model_x or default_model_x");
                return;
            }
        }
        else if (name.StartsWith("default_model_"))
        {
            if (!int.TryParse(name.Substring(14), out n))
            {
                Debug.Log("model can only named create_model_x or default_model_x");
                return;
            }
        }
        else
        {
            Debug.Log("model can only named create_model_x or default_model_x");
            return;
        }
        if (n < 0)
        {
            Debug.Log("model index must >= 0");
            return;
        }
        // A valid saved age is required, because it names the prefab to instantiate.
        string age = PlayerPrefs.GetString(name + "_age", "");
        if (age != "adult" && age != "kid" && age != "baby") {
            Debug.Log("load model restore fail");
            return;
        }
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_model.unity3d", (obj) =>
        {
            if (obj != null)
            {
                GameObject template = obj.LoadAsset<GameObject>(age);
                if (template != null)
                {
                    ModelSpineManager model = GameObject.Instantiate(template).GetComponent<ModelSpineManager>();
                    model.name = age;
                    // Set before the new instance's Start runs, so its Restore reads this slot's
                    // saves.
                    model.modelName = name;
                    if (callback != null)
                    {
                        callback(model.transform);
                    }
                }
            }
        });
    }

    /// <summary>
    /// True only for a parent that has a DragToolPlayer and a positive "&lt;parent name&gt;_room"
    /// value. The emotion and animation saves are keyed by that parent name.
    /// </summary>
    public bool IsInRoom()
    {
        if (transform.parent != null && transform.parent.GetComponent<DragToolPlayer>() != null && PlayerPrefs.GetInt(transform.parent.name + "_room", 0) > 0)
        {
            return true;
        }
        return false;
    }
}
