/*
 * Builds a fixed table of preset character setups once per process and writes each one to
 * PlayerPrefs the first time a device sees it. The first read of Instance creates the object and
 * runs Init. Init appends one ModelInitConfig per brace block, setting appearance strings, two
 * colors and, for most entries, a room number, a path string and a position, plus in some entries
 * a lock type or action code. Init then walks the list and calls save for every position whose
 * per-position flag is not yet set. save flattens one entry into PlayerPrefs keys prefixed with
 * its list position, so list order is what ties an entry to its stored data.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the preset list behind one lazily built instance. Its only instance state is modelList,
/// which is public, so any caller can change it after Init has filled it.
/// </summary>
public sealed class ModelConfig {
    /// <summary>
    /// Stays null until Instance is first read. After that, every read returns this same object for
    /// the life of the process.
    /// </summary>
    private static ModelConfig m_Instance;

    /// <summary>
    /// The first read constructs the object and runs Init, which fills modelList and writes any
    /// unsaved presets to PlayerPrefs. That first access carries all the cost; later reads only
    /// return the stored field.
    /// </summary>
    public static ModelConfig Instance {
        get {
            if (m_Instance == null) {
                // The field is set before Init runs, so a read of Instance from inside Init would
                // return this partly filled object instead of constructing a second one.
                m_Instance = new ModelConfig();
                m_Instance.Init();
            }

            return m_Instance;
        }
    }
    
    
    /// <summary>
    /// Position in this list is the number used in every PlayerPrefs key and in the
    /// default_model_save flag, so new entries must only be appended at the end. Inserting or
    /// reordering would leave already flagged positions holding data saved from a different entry.
    /// </summary>
    public List<ModelInitConfig> modelList = new List<ModelInitConfig>();
    /// <summary>
    /// Expects modelList to be empty on entry. Each block adds one entry and then edits
    /// modelList[index], which is the new entry only while index equals the count before the add.
    /// Instance calls this exactly once.
    /// </summary>
    public void Init() {
        // Counts the position of the entry being built. Every block adds exactly one entry and
        // ends with index++, so between blocks index always equals modelList.Count.
        int index = 0;
#region girl
        {
            // Every block repeats this pattern: add an entry whose index field equals its list
            // position, set fields through modelList[index], then increment. This first entry is
            // position 0 with age "adult", so save writes it under keys starting
            // "default_model_0_".
            modelList.Add(new ModelInitConfig(index, "adult"));
            modelList[index].hair = "hairmale-1-0";
            // The field type is Color, so the Color32 converts implicitly by dividing each channel
            // by 255. (251,199,189,255) becomes about (0.984, 0.780, 0.741, 1).
            modelList[index].skin = new Color32(251,199,189,255);
            modelList[index].hairColor = new Color32(250,83,7,255);
            modelList[index].cloth = "royal-16-0";
            // room and siblingIndex are plain ints that save writes unchanged under "_room" and
            // "_siblingIndex". Nothing in this class reads them back.
            modelList[index].room = 4;
            modelList[index].siblingIndex = 1;
            // Stored verbatim under the "_path" key. Spaces and slashes in the string are kept
            // exactly as written.
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Middle/GameObject_8";
            // save hands the whole Vector3 to PlayerPrefsX.SetVector3, so the z component is kept
            // along with x and y.
            modelList[index].pos = new Vector3(15.76f, -0.61f, 0);
            index++;
        }

        {
            // The qualified name ModelConfig.ModelInitConfig is the same nested type used in the
            // first block. Position 1 sets no room, path or pos, so save writes room 0,
            // siblingIndex -1, an empty path and Vector3.zero.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(248,194,168,255);
            modelList[index].hair = "hairmale-2-0";
            modelList[index].hairColor = new Color32(85,44,12,255);
            modelList[index].cloth = "royal-17-0";
            index++;
        }
        {
            // Position 2, so its skin ends up under "default_model_2_11" and room 5 under
            // "default_model_2_room". 145/255 gives a red channel of about 0.569.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(145,83,63,255);
            modelList[index].hair = "hairmale-5-0";
            modelList[index].hairColor = new Color32(36,23,32,255);
            modelList[index].cloth = "office-16-0";
            modelList[index].room = 5;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/GameObject_4";
            // x values are negative for some entries and positive for others. save stores the
            // float components as written, with no range check in this class.
            modelList[index].pos = new Vector3(-9.54f, 0.04f, 0);
            index++;
        }
        {
            // Position 3 sets no placement fields, so, like position 1, it is saved with room 0,
            // siblingIndex -1 and an empty path.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(250,193,165,255);
            modelList[index].hair = "hairmale-3-0";
            modelList[index].hairColor = new Color32(0,0,0,255);
            modelList[index].cloth = "office-20-0";
            // lockType is saved as an int under "_locktype". Entries that never assign it keep the
            // field default 0, so they store 0 too.
            modelList[index].lockType = 1;
            index++;
        }
        {
            // Hair strings with either the "hairmale" or "hairfemale" prefix go into the same hair
            // field and are saved under the same key. Position 4 has lockType 2 and no placement.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(223,167,142,255);
            modelList[index].hair = "hairfemale-1-0";
            modelList[index].hairColor = new Color32(0,0,0,255);
            modelList[index].cloth = "royal-18-0";
            modelList[index].lockType = 2;
            index++;
        }
        {
            // Position 5 has room 7 and siblingIndex 1. Its hairColor (0,0,0,255) converts to
            // Color (0,0,0,1), which is opaque rather than transparent.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,220,215,255);
            modelList[index].hair = "hairfemale-2-0";
            modelList[index].hairColor = new Color32(0,0,0,255);
            modelList[index].cloth = "royal-19-0";
            modelList[index].room = 7;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/GameObject_3";
            modelList[index].pos = new Vector3(-8.74f, -1.75f, 0);
            index++;
        }
        {
            // Position 6 sets room 2 but not siblingIndex, so it keeps the constructor-time
            // default of -1, and -1 is what save stores for it.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(248,194,168,255);
            modelList[index].hair = "hairfemale-3-0";
            modelList[index].hairColor = new Color32(251,222,110,255);
            modelList[index].cloth = "royal-20-0";
            modelList[index].room = 2;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Down/GameObject_6";
            modelList[index].pos = new Vector3(4.71f, -3.13f, 0);
            index++;
        }
        {
            // Position 7 sets appearance only. The red channel of its hairColor, 247, converts to
            // about 0.969.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,220,215,255);
            modelList[index].hair = "hairfemale-4-0";
            modelList[index].hairColor = new Color32(247,83,209,255);
            modelList[index].cloth = "office-11-0";
            index++;
        }
        {
            // Position 8, so its room 6 and siblingIndex 1 go to "default_model_8_room" and
            // "default_model_8_siblingIndex".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,220,215,255);
            modelList[index].hair = "hairfemale-5-0";
            modelList[index].hairColor = new Color32(85,44,12,255);
            modelList[index].cloth = "office-3-0";
            modelList[index].room = 6;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Middle/GameObject_3";
            modelList[index].pos = new Vector3(-7.33f, -1.04f, 0);
            index++;
        }
        {
            // Position 9 has lockType 1 and no placement, so its pos stays Vector3.zero and its
            // path stays "".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,220,215,255);
            modelList[index].hair = "hairfemale-6-0";
            modelList[index].hairColor = new Color32(248,193,138,255);
            modelList[index].cloth = "office-17-0";
            modelList[index].lockType = 1;
            index++;
        }
        {
            // Position 10 has lockType 2. A skin red channel of 210 converts to about 0.824.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(210,164,148,255);
            modelList[index].hair = "hairfemale-7-0";
            modelList[index].hairColor = new Color32(187,153,130,255);
            modelList[index].cloth = "office-18-0";
            modelList[index].lockType = 2;
            index++;
        }
        {
            // Position 11 is placed in room 1 with siblingIndex 1. Room numbers in this list are
            // not in order and may repeat between entries.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,220,215,255);
            modelList[index].hair = "hairfemale-8-0";
            modelList[index].hairColor = new Color32(87,44,9,255);
            modelList[index].cloth = "office-19-0";
            modelList[index].room = 1;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Middle/GameObject";
            modelList[index].pos = new Vector3(-7.93f, 0.24f, 0);
            index++;
        }
        {
            // Position 12 sets room 3 but leaves siblingIndex at -1, just as position 6 does.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,220,215,255);
            modelList[index].hair = "hairfemale-9-0";
            modelList[index].hairColor = new Color32(252,233,144,255);
            modelList[index].cloth = "royal-7-0";
            modelList[index].room = 3;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Up/18/sleeproom";
            modelList[index].pos = new Vector3(-14.22f, -0.46f, 0);
            index++;
        }
#endregion

#region baby
        {
            // Position 13 is the first entry with age "baby". It sets diapers instead of cloth, so
            // its cloth keeps the "casual-0-0" default and that default is still saved.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "baby"));
            modelList[index].skin = new Color32(253,220,221,255);
            modelList[index].hair = "hairfemale-1-0";
            modelList[index].hairColor = new Color32(67,44,28,255);
            // diapers is saved under "_51" for every entry. Entries that never set it store
            // "diapers-0-0".
            modelList[index].diapers = "diapers-1-0";
            index++;
        }
        {
            // Position 14 has lockType 1 and no placement, so its room is saved as 0.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "baby"));
            modelList[index].skin = new Color32(234,183,160,255);
            modelList[index].hair = "hairfemale-3-0";
            modelList[index].hairColor = new Color32(67,44,28,255);
            modelList[index].diapers = "diapers-2-0";
            modelList[index].lockType = 1;
            index++;
        }
        {
            // Position 15 completes the three baby entries, with lockType 2.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "baby"));
            modelList[index].skin = new Color32(251,206,183,255);
            modelList[index].hair = "hairfemale-5-0";
            modelList[index].hairColor = new Color32(67,44,28,255);
            modelList[index].diapers = "diapers-3-0";
            modelList[index].lockType = 2;
            index++;
        }

        {
            // Only the age passed to the constructor decides what is saved under "_age". This
            // "adult" entry, position 16, sits inside the baby region, and the region markers have
            // no effect on the data.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(200,129,95,255);
            modelList[index].hair = "hairmale-15-0";
            modelList[index].hairColor = new Color32(252,228,184,255);
            // Cloth strings starting with "level-" are stored like any other cloth string. Nothing
            // in this class splits or checks the parts.
            modelList[index].cloth = "level-230-9";
            modelList[index].room = 9;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject_6";
            modelList[index].pos = new Vector3(-7.31f, -0.04f, 0);
            index++;
        }
        {
            // Position 17 puts a hairpin string in head. Any accessory string can replace the
            // "crown-0-0" default, because head is saved as a plain string under "_0".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,227,220,255);
            modelList[index].hair = "hairfemale-5-0";
            modelList[index].head = "hairpin-13-9";
            modelList[index].hairColor = new Color32(252,228,109,255);
            modelList[index].cloth = "level-229-9";
            modelList[index].room = 9;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/GameObject_6";
            modelList[index].pos = new Vector3(10.53f, -0.27f, 0);
            index++;
        }
        {
            // Position 18 has the largest x in this region, 35.33. pos values are saved as floats
            // with no bounds.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,205,180,255);
            modelList[index].hair = "hairfemale-20-0";
            modelList[index].hairColor = new Color32(182,133,90,255);
            modelList[index].cloth = "level-236-9";
            modelList[index].room = 9;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part4/GameObject_4";
            modelList[index].pos = new Vector3(35.33f, 0.28f, 0);
            index++;
        }
        {
            // Position 19 sets siblingIndex to 0 explicitly, which is different from the -1 left
            // on entries that never assign it.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(200,129,95,255);
            modelList[index].hair = "hairmale-1-0";
            modelList[index].hairColor = new Color32(231,205,255,255);
            modelList[index].cloth = "level-241-10";
            modelList[index].room = 10;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/GameObject";
            modelList[index].pos = new Vector3(-4.71f, -1.31f, 0);
            index++;
        }
        {
            // Position 20 uses a hair string whose last part is 10 rather than 0. The string is
            // saved as written and is not parsed here.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,227,220,255);
            modelList[index].hair = "hairfemale-51-10";
            modelList[index].hairColor = new Color32(201,244,173,255);
            modelList[index].cloth = "level-162-10";
            modelList[index].room = 10;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject_5";
            modelList[index].pos = new Vector3(13.18f, -2.28f, 0);
            index++;
        }
        {
            
            // Position 21 sets both glasses and head. save writes glasses under "_2" and head
            // under "_0", in addition to the appearance keys every entry gets.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,205,180,255);
            modelList[index].hair = "hairmale-5-0";
            modelList[index].hairColor = new Color32(69,56,49,255);
            modelList[index].cloth = "level-242-11";
            modelList[index].glasses = "glasses-9-11";
            modelList[index].head = "hat-2-11";
            modelList[index].room = 11;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject_3";
            modelList[index].pos = new Vector3(-6.42f, -0.19f, 0);
            index++;
        }
        {
            // Position 22 shares room 11 with the entries on either side. Each one still gets its
            // own key set because keys are built from position, not room.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(200,129,95,255);
            modelList[index].hair = "hairmale-6-0";
            modelList[index].hairColor = new Color32(37,36,35,255);
            modelList[index].cloth = "level-243-11";
            modelList[index].room = 11;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/GameObject_2";
            modelList[index].pos = new Vector3(-23.42f, -0.59f, 0);
            index++;
        }
        {
            // Position 23 leaves siblingIndex at -1, and its path stops at the "Content" segment.
            // Both values are saved as they stand.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,227,220,255);
            modelList[index].hair = "hairfemale-9-0";
            modelList[index].hairColor = new Color32(200,234,255,255);
            modelList[index].cloth = "level-244-11";
            modelList[index].room = 11;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content";
            modelList[index].pos = new Vector3(16.41f, -2.74f, 0);
            index++;
        }
        {
            // Position 24 sets head to a hairpin string, which overrides the crown default. The
            // "hairfemale-26-12" hair is stored unchanged.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,216,207,255);
            modelList[index].hair = "hairfemale-26-12";
            modelList[index].hairColor = new Color32(223,223,223,255);
            modelList[index].cloth = "level-132-12";
            modelList[index].head = "hairpin-29-12";
            modelList[index].room = 12;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Middle/GameObject_2";
            modelList[index].pos = new Vector3(-1f, -1.33f, 0);
            index++;
        }
        {
            // Position 25 is the last entry of this region. After its index++, index is 26 and
            // equals modelList.Count.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,216,207,255);
            modelList[index].hair = "hairmale-2-0";
            modelList[index].hairColor = new Color32(246,245,255,255);
            modelList[index].cloth = "level-251-12";
            modelList[index].head = "hat-11-12";
            modelList[index].room = 12;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Left/GameObject_4";
            modelList[index].pos = new Vector3(17.52f, 1.26f, 0);
            
            index++;
        }
#endregion

#region add the first batch adults
        {
            // From here, many colors come from hex strings through
            // ColorUtility.TryParseHtmlString. With the if guard, a failed parse leaves skin at
            // its Color.white default. "#fabd9c" gives channels 250,189,156, and alpha is 1
            // because no alpha pair is given.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            // The out variable color is declared inside this block's braces. That scope lets every
            // later block declare its own variable named color without a duplicate-name compile
            // error.
            if (ColorUtility.TryParseHtmlString("#fabd9c", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairfemale-30-13";
            // The same variable is reused for the second parse. If this parse fails, hairColor
            // keeps Color.white rather than taking the skin value still held in color.
            if (ColorUtility.TryParseHtmlString("#201f1c", out color))
                modelList[index].hairColor = color;
            modelList[index].cloth = "level-156-13";
            modelList[index].room = 13;
            // Assigning 0 gives the same value as the field default, so save writes 0 under
            // "_locktype" either way.
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Currency exchange window/window/work space/attach area/point";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(2.87f, -0.81f, 0);
            index++;
        }
        {
            // Position 27 uses the same guarded parsing. Here room is set before cloth; the order
            // of assignments inside a block has no effect, because each line writes a different
            // field.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#c5835f", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairmale-15-0";
            if (ColorUtility.TryParseHtmlString("#ffe2b2", out color)) modelList[index].hairColor = color;
            modelList[index].room = 13;
            modelList[index].cloth = "level-157-13";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Information desk/round desk/attach area/point";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(20.25f, -1.59f, 0);
            index++;
        }
        {
            // Position 28. "#ffeded" gives channels 255,237,237, which become about (1, 0.929,
            // 0.929, 1).
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#ffeded", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairfemale-15-0";
            if (ColorUtility.TryParseHtmlString("#ff98bb", out color)) modelList[index].hairColor = color;
            modelList[index].room = 13;
            modelList[index].cloth = "level-158-13";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Information desk/drag area_4";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(32.55f, -1.69f, 0);            
            index++;
        }
        {
            // Position 29 follows the guarded pattern. Its placement, unlike most, carries a
            // nonzero z.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#ffeded", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairmale-2-0";
            if (ColorUtility.TryParseHtmlString("#6cddff", out color)) modelList[index].hairColor = color;
            modelList[index].room = 13;
            modelList[index].cloth = "level-144-13";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Security check area/drag area_4";
            modelList[index].siblingIndex = 0;
            // The z component 90 is stored by save along with x and y. No code in this class
            // treats z differently from the other components.
            modelList[index].pos = new Vector3(51.82f, -4.63f, 90);            
            index++;
        }
        {
            // Position 30 is the first entry with room 14. Its skin uses the same hex string as
            // position 26, so both store the same color.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#fabd9c", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairfemale-26-14";
            if (ColorUtility.TryParseHtmlString("#bf74f2", out color)) modelList[index].hairColor = color;
            modelList[index].room = 14;
            modelList[index].cloth = "level-31-14";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Coffee Shop/4_1/attach area/point";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(4.4f, -1.55f, 0);   
            index++;
        }
        {
            // Position 31. This block's own color variable is shadowed by nothing outside, because
            // the previous block's variable went out of scope at its closing brace.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#ffeded", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairfemale-32-14";
            if (ColorUtility.TryParseHtmlString("#fadf5c", out color)) modelList[index].hairColor = color;
            modelList[index].room = 14;
            modelList[index].cloth = "level-159-14";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Coffee Shop/drag area";
            modelList[index].siblingIndex = 0;
            // Another entry with z 90. The value passes through save unchanged.
            modelList[index].pos = new Vector3(13.45f, -0.9f, 90);   
            index++;
        }
        {
            // Position 32 is the last room 14 entry. Like the others in this group, it sets
            // siblingIndex to 0 rather than leaving -1.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#ffeded", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairfemale-11-0";
            if (ColorUtility.TryParseHtmlString("#d1d5ff", out color)) modelList[index].hairColor = color;
            modelList[index].room = 14;
            modelList[index].cloth = "level-160-14";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/duty free shop/drag area";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(22.61f, -0.43f, 0);   
            index++;
        }
        {
            // Position 33 is the first of the room 15 entries. Its keys start with
            // "default_model_33_".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#fabd9c", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairmale-13-0";
            if (ColorUtility.TryParseHtmlString("#a2c0ff", out color)) modelList[index].hairColor = color;
            modelList[index].room = 15;
            modelList[index].cloth = "level-161-15";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Cockpit/6_1/attach area/point";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(2.61f, -1.16f, 0);   
            index++;
        }
        {
            // Position 34 sets pos z to 90 as well. save's handling is identical to z 0.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#ffeded", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairfemale-58-15";
            if (ColorUtility.TryParseHtmlString("#ffe7c0", out color)) modelList[index].hairColor = color;
            modelList[index].room = 15;
            modelList[index].cloth = "level-158-15";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Cockpit/drag area_1";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(10.17f, -1.21f, 90);   
            index++;
        }
        {
            // Position 35. The guard means skin and hairColor are assigned only when their parse
            // succeeds.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#c5835f", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairmale-37-15";
            if (ColorUtility.TryParseHtmlString("#542610", out color)) modelList[index].hairColor = color;
            modelList[index].room = 15;
            modelList[index].cloth = "level-163-15";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Pantry/45_1/attach area/point";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(20.8f, -0.4f, 0);   
            index++;
        }
        {
            // Position 36 has the largest x in this group, 57.1. It is stored as given.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            if (ColorUtility.TryParseHtmlString("#ffeded", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairfemale-51-15";
            if (ColorUtility.TryParseHtmlString("#f60023", out color)) modelList[index].hairColor = color;
            modelList[index].room = 15;
            modelList[index].cloth = "level-162-15";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/fallback area_1";
            modelList[index].siblingIndex = 0;
            modelList[index].pos = new Vector3(57.1f, -4.69f, 0);   
            index++;
        }
        {
            // Position 37 switches back to Color32 literals. It declares no out variable, so this
            // block needs no scope of its own for that reason.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(203, 131, 96, 255);
            modelList[index].hair = "hairfemale-10-0";
            modelList[index].hairColor = new Color32(20,20,17,255);
            modelList[index].cloth = "level-115-19";
            modelList[index].room = 19;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Up/Right/GameObject_2";
            modelList[index].pos = new Vector3(-0.37f, -0.92f, 0);   
            index++;
        }
        {
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            // Position 38. An eight-digit hex string carries alpha in its last pair; "ff" is 255,
            // which gives an alpha of 1.
            if (ColorUtility.TryParseHtmlString("#fdede5ff", out Color color)) modelList[index].skin = color;
            modelList[index].hair = "hairfemale-8-0";
            if (ColorUtility.TryParseHtmlString("#fadf5cff", out color)) modelList[index].hairColor = color;
            modelList[index].room = 20;
            modelList[index].cloth = "level-110-20";
            modelList[index].lockType = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Nail area/59/attach area/point";
            modelList[index].pos = new Vector3(24.47f, -3.48f, 0);
            modelList[index].siblingIndex = 0;
            // Because action is greater than 0, save also writes 14 under "default_model_38_anim".
            // Entries with action 0 never touch that key.
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 39 uses room 21 with siblingIndex 1. Its colors are Color32 literals again.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,237,227,255);
            modelList[index].hair = "hairfemale-29-21";
            modelList[index].hairColor = new Color32(251,227,33,255);
            modelList[index].cloth = "level-250-21";
            modelList[index].room = 21;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Up/GameObject_2";
            modelList[index].pos = new Vector3(-3.12f, 1.14f, 0);   
            index++;
        }
        {
            // Position 40. A skin red channel of 251 converts to about 0.984.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,210,189,255);
            modelList[index].hair = "hairfemale-33-21";
            modelList[index].hairColor = new Color32(248,150,146,255);
            modelList[index].cloth = "level-293-21";
            modelList[index].room = 21;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Up/GameObject_4";
            modelList[index].pos = new Vector3(8.77f, -0.99f, 0);   
            index++;
        }
        {
            // Position 41 sets a crown string in head and an action, so it gets an "_anim" key in
            // addition to the usual keys.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(232,189,136,255);
            modelList[index].hair = "hairfemale-57-16";
            modelList[index].hairColor = new Color32(254,243,217,255);
            modelList[index].cloth = "level-358-16";
            modelList[index].head = "crown-13-16";
            modelList[index].room = 16;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part4/92/sitroom";
            modelList[index].pos = new Vector3(18f, -0.2f, 0);
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 42 uses hair "hairfemale-15-16". Hair strings are not unique across entries
            // and need not be.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,205,180,255);
            modelList[index].hair = "hairfemale-15-16";
            modelList[index].hairColor = new Color32(249,170,102,255);
            modelList[index].cloth = "level-205-16";
            modelList[index].room = 16;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject";
            modelList[index].pos = new Vector3(-5f, -0.2f, 0);
            index++;
        }
        {
            // Position 43 replaces the "emotion-0-0" default. emotion is saved under "_42".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(203,131,96,255);
            modelList[index].hair = "hairmale-31-45";
            modelList[index].hairColor = new Color32(70,207,88,255);
            modelList[index].cloth = "level-210-45";
            modelList[index].emotion = "emotion-13-0";
            modelList[index].room = 45;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/GameObject";
            modelList[index].pos = new Vector3(-38.33f, -1.24f, 0);
            index++;
        }
        {
            // Position 44. The int literal 0 for y converts to 0f in the Vector3 constructor.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,224,221,255);
            modelList[index].hair = "hairmale-33-45";
            modelList[index].hairColor = new Color32(171,93,27,255);
            modelList[index].cloth = "level-226-45";
            modelList[index].room = 45;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/GameObject_100";
            modelList[index].pos = new Vector3(-8.5f, 0, 0);
            index++;
        }
        {
            // Position 45 is the last adult of room 45 before the baby entry that follows.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(250,189,157,255);
            modelList[index].hair = "hairfemale-47-45";
            modelList[index].hairColor = new Color32(251,214,53,255);
            modelList[index].cloth = "level-227-45";
            modelList[index].room = 45;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part5/person";
            modelList[index].pos = new Vector3(16.5f, -2.5f, 0);

            index++;
        }
        {
            // Position 46 is a baby that, unlike positions 13 to 15, also has placement fields, so
            // its room 45 and path are saved alongside diapers.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "baby"));
            modelList[index].skin = new Color32(250,189,157,255);
            modelList[index].hair = "hairfemale-7-0";
            modelList[index].hairColor = new Color32(170,93,26,255);
            modelList[index].diapers = "diapers-20-45";
            modelList[index].room = 45;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part4/GameObject_2";
            modelList[index].pos = new Vector3(8.5f, -1.3f, 0);
            index++;
        }
        {
            // Position 47 starts the room 33 group. Its keys start with "default_model_47_".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(250,189,157,255);
            modelList[index].hair = "hairfemale-29-33";
            modelList[index].hairColor = new Color32(56,56,56,255);
            modelList[index].cloth = "level-136-33";
            modelList[index].room = 33;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Up/GameObject";
            modelList[index].pos = new Vector3(-20.33f, -0.3f, 0);
            index++;
        }
        {
            // Position 48. A hairColor of (241,239,238) becomes about (0.945, 0.937, 0.933, 1).
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(203,131,96,255);
            modelList[index].hair = "hairmale-37-33";
            modelList[index].hairColor = new Color32(241,239,238,255);
            modelList[index].cloth = "level-128-33";
            modelList[index].room = 33;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Up/Machine/Mask/machineRoom";
            modelList[index].pos = new Vector3(22.6f, -0.8f, 0);
            index++;
        }
        {
            // Position 49 shares room 33 with positions 47 and 48.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(250,189,157,255);
            modelList[index].hair = "hairmale-24-33";
            modelList[index].hairColor = new Color32(178,128,103,255);
            modelList[index].cloth = "level-125-33";
            modelList[index].room = 33;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Up/GameObject_2";
            modelList[index].pos = new Vector3(19.5f, -1.7f, 0);
            index++;
        }
        {
            // Position 50 sets glasses and an action. Both the "_2" glasses key and the "_anim"
            // key are written for it.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(203,131,96,255);
            modelList[index].hair = "hairmale-25-34";
            modelList[index].hairColor = new Color32(109,35,0,255);
            modelList[index].cloth = "level-134-34";
            modelList[index].glasses = "glasses-19-34";
            modelList[index].room = 34;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/59/69/sitroom";
            modelList[index].pos = new Vector3(-1.8f, -0.8f, 0);
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 51 also has action 14, so save writes an "_anim" entry for it.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,224,221,255);
            modelList[index].hair = "hairfemale-28-34";
            modelList[index].hairColor = new Color32(249,180,161,255);
            modelList[index].cloth = "level-135-34";
            modelList[index].room = 34;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Up/32/sitroom";
            modelList[index].pos = new Vector3(-25.43f, -0.3f, 0);
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 52 uses age "kid". It sets cloth rather than diapers, so diapers stays at
            // its default.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "kid"));
            modelList[index].skin = new Color32(252,224,221,255);
            modelList[index].hair = "hairfemale-1-0";
            modelList[index].hairColor = new Color32(250,182,182,255);
            modelList[index].cloth = "level-23-34";
            modelList[index].room = 34;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part4/103/sitroom";
            modelList[index].pos = new Vector3(14.75f, 0, 0);
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 53 is the second kid in room 34. It also has an action, so it gets an
            // "_anim" key.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "kid"));
            modelList[index].skin = new Color32(252,224,221,255);
            modelList[index].hair = "hairmale-1-0";
            modelList[index].hairColor = new Color32(249,188,54,255);
            modelList[index].cloth = "level-24-34";
            modelList[index].room = 34;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Up/7/sitroom";
            modelList[index].pos = new Vector3(-35.3f, 0, 0);
            modelList[index].action = 14;
            index++;
        }

        {
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            // Position 54. Here the return value of the parse is ignored, so skin always takes
            // whatever the call wrote to color, parsed or not, instead of keeping Color.white on
            // failure.
            ColorUtility.TryParseHtmlString("#FFEDE5", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-32-30";
            // The same unguarded form is used for hairColor. The variable is assigned a second
            // time before hairColor reads it.
            ColorUtility.TryParseHtmlString("#FAD551", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-124-30";
            modelList[index].room = 30;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/reception desk/11/attach area/point";
            modelList[index].pos = new Vector3(5.92f, -0.65f, 0);
            index++;
        }        
        {
            // Position 55 is parsed the same unguarded way. "#3B3B3B" gives equal channels of 59,
            // about 0.231 each.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FABD9C", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-25-30";
            ColorUtility.TryParseHtmlString("#3B3B3B", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-149-30";
            modelList[index].room = 30;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Orthopedic diagnosis and treatment room/drag area_3";
            modelList[index].pos = new Vector3(17.39f, -3.78f, 0);
            index++;
        }
        {
            // Position 56 is the last entry of room 30. All three entries in that group use
            // siblingIndex 0.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FFEDE5", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-42-30";
            ColorUtility.TryParseHtmlString("#F9CC99", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-33-30";
            modelList[index].room = 30;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/laboratory/drag area_2";
            modelList[index].pos = new Vector3(40.83f, -3.89f, 0);
            index++;
        }
        {
            // Position 57 stores a sunglasses string in glasses. The field takes any accessory
            // string.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(255,190,157,255);
            modelList[index].hair = "hairmale-30-48";
            modelList[index].hairColor = new Color32(146,76,16,255);
            modelList[index].cloth = "level-215-48";
            modelList[index].glasses = "sunglasses-10-48";
            modelList[index].head = "hat-18-48";
            modelList[index].room = 48;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject_2";
            modelList[index].pos = new Vector3(-15f, -1.7f, 0);
            index++;
        }
        {
            // Position 58 is a kid with a hairpin in head, which shows that head is not limited to
            // the "adult" age.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "kid"));
            modelList[index].skin = new Color32(255,190,157,255);
            modelList[index].hair = "hairfemale-5-48";
            modelList[index].hairColor = new Color32(255,175,107,255);
            modelList[index].cloth = "level-87-48";
            modelList[index].head = "hairpin-36-48";
            modelList[index].room = 48;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/GameObject_5";
            modelList[index].pos = new Vector3(7f, -1.5f, 0);
            index++;
        }
        {
            // Position 59 is a kid with action 14. save writes "default_model_59_anim".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "kid"));
            modelList[index].skin = new Color32(255,224,221,255);
            modelList[index].hair = "hairfemale-6-48";
            modelList[index].hairColor = new Color32(254,100,178,255);
            modelList[index].cloth = "level-97-48";
            modelList[index].room = 48;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/66/sitroom";
            modelList[index].pos = new Vector3(15.3f, 0.2f, 0);
            modelList[index].action = 14;
            index++;
        }

        {
            // Position 60 begins the room 35 group, using unguarded parsing.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FDE0DD", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-17-35";
            ColorUtility.TryParseHtmlString("#FCE37A", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-121-35";
            modelList[index].room = 35;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/pharmacy/drag area_5 (1)";
            modelList[index].pos = new Vector3(8.08f, -0.81f, 0);   
            index++;
        }
        {
            // Position 61. The parsed colors are opaque because six-digit strings carry no alpha.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#C48360", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-5-35";
            ColorUtility.TryParseHtmlString("#4F0500", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-123-35";
            modelList[index].room = 35;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Infusion Room/drag area (1)";
            modelList[index].pos = new Vector3(31f, -4.19f, 0);   
            index++;
        }
        {
            // Position 62 adds glasses while using the same unguarded color pattern.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FDE0DD", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-27-35";
            ColorUtility.TryParseHtmlString("#FCC9FE", out color);
            modelList[index].hairColor = color;
            modelList[index].glasses = "glasses-22-35";
            modelList[index].cloth = "level-274-35";
            modelList[index].room = 35;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/dining room/drag area (2)";
            modelList[index].pos = new Vector3(52.73f, -2.51f, 0);   
            index++;
        }
        {
            // Position 63, with room 36. siblingIndex 0 is stored under
            // "default_model_63_siblingIndex".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#C7815F", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-37-36";
            ColorUtility.TryParseHtmlString("#FDFBFA", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-128-36";
            modelList[index].room = 36;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Gastroenterology/drg area_3";
            modelList[index].pos = new Vector3(6.72f, -3.86f, 0);   
            index++;
        }
        {
            // Position 64. Its path ends in "point", like the other entries that set "attach
            // area/point".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FFE0DD", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-3-36";
            ColorUtility.TryParseHtmlString("#89512A", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-121-36";
            modelList[index].room = 36;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Gastroenterology/39/attach area/point";
            modelList[index].pos = new Vector3(19.45f, -1.63f, 0);   
            index++;
        }
        {
            // Position 65 is the last room 36 entry. Its x of 41.81 is stored as given.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FFE0DD", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-24-36";
            ColorUtility.TryParseHtmlString("#FADB57", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-125-36";
            modelList[index].room = 36;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Neurology/drag area_1 (2)/101/attach area/point";
            modelList[index].pos = new Vector3(41.81f, -4.34f, 0);   
            index++;
        }
        {
            // Position 66 uses hex parsing but siblingIndex 1, so that value is not tied to the
            // way colors are written.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#c5835f", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-38-46";
            ColorUtility.TryParseHtmlString("#fffaf2", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-295-46";
            modelList[index].room = 46;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/GameObject_p";
            modelList[index].pos = new Vector3(-15f, -0.99f, 0);  
            index++;
        }
        {
            // Position 67 sets head and earring. The earring is saved under "_5".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#ffeded", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-34-46";
            ColorUtility.TryParseHtmlString("#ffe800", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-159-46";
            modelList[index].head = "hat-54-46";
            modelList[index].earring = "earring-13-46";
            modelList[index].room = 46;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject_p";
            modelList[index].pos = new Vector3(0f, -0.5f, 0);   
            index++;
        }
        {
            // Position 68. The three-decimal x of 12.735 is kept as a float.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#c5835f", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-28-46";
            ColorUtility.TryParseHtmlString("#fffaf1", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-274-46";
            modelList[index].head = "hat-38-46";
            modelList[index].earring = "earring-14-46";
            modelList[index].room = 46;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Obj_54_1/sitroom";
            modelList[index].pos = new Vector3(12.735f, -2.43f, 0);   
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 69 starts the room 47 group with Color32 literals.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(195,120,88,255);
            modelList[index].hair = "hairmale-5-0";
            modelList[index].hairColor = new Color32(61,23,7,255);
            modelList[index].cloth = "level-296-47";
            modelList[index].room = 47;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Up/3/GameObject_100";
            modelList[index].pos = new Vector3(-24f, 1f, 0);   
            index++;
        }
        {
            // Position 70 puts a hat string in head; hat and crown strings share the same field.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(249,181,149,255);
            modelList[index].hair = "hairfemale-29-47";
            modelList[index].hairColor = new Color32(65,30,10,255);
            modelList[index].cloth = "level-159-47";
            modelList[index].head = "hat-1-47";
            modelList[index].room = 47;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Wall/GameObject_100";
            modelList[index].pos = new Vector3(-12f, 0.7f, 0);   
            index++;
        }
        {
            // Position 71. A hairColor blue channel of 254 converts to about 0.996.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(198,118,88,255);
            modelList[index].hair = "hairmale-2-0";
            modelList[index].hairColor = new Color32(241,242,254,255);
            modelList[index].cloth = "level-31-47";
            modelList[index].head = "hat-2-47";
            modelList[index].room = 47;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Up/GameObject_2";
            modelList[index].pos = new Vector3(15f, -0.5f, 0);   
            index++;
        }
        {
            // Position 72 uses a cloth string starting with "normal-". cloth accepts it like any
            // other string.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#c7815f", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-12-32";
            ColorUtility.TryParseHtmlString("#393939", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "normal-35-32";
            modelList[index].head = "hat-66-32";
            modelList[index].room = 32;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Obj_22/sitroom";
            modelList[index].pos = new Vector3(-17.8f, 1.5f, 0);   
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 73. Its path has more segments than most, but it is saved as one string.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#ffe3dc", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-5-32";
            ColorUtility.TryParseHtmlString("#453831", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "normal-125-32";
            modelList[index].room = 32;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/GameObject_p/bgcollider_1";
            modelList[index].pos = new Vector3(3.5f, -0.8f, 0);   
            index++;
        }
        {
            // Position 74 uses siblingIndex 0 while its room 32 neighbours use 1. Each value is
            // saved per entry.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#ffb289", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-3-32";
            ColorUtility.TryParseHtmlString("#8261c0", out color);
            modelList[index].hairColor = color;
            modelList[index].head = "hat-17-32";
            modelList[index].cloth = "normal-149-32";
            modelList[index].room = 32;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part5/Obj_142 (2)/sleeproom";
            modelList[index].pos = new Vector3(22f, 0.8f, 0);   
            index++;
        }
        {
            // Position 75 starts room 31. "#df0500" gives a hairColor of 223,5,0.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#fce0dd", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-30-31";
            ColorUtility.TryParseHtmlString("#df0500", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "normal-123-31";
            modelList[index].head = "hat-15-31";
            modelList[index].room = 31;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/GameObject_p_2/Floor_3_Part1";
            modelList[index].pos = new Vector3(0f, -1f, 0);   
            index++;
        }
        {
            // Position 76. Both parses here are unguarded.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#fce0dd", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-31-31";
            ColorUtility.TryParseHtmlString("#b868df", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "normal-124-31";
            modelList[index].head = "hat-14-31";
            modelList[index].room = 31;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Land/Floor_0_PartAll";
            modelList[index].pos = new Vector3(-13f, -3.5f, 0);   
            index++;
        }
        {
            // Position 77 has the most negative x in room 31, -30.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#f19a7c", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-33-31";
            ColorUtility.TryParseHtmlString("#fccee9", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "normal-127-31";
            modelList[index].room = 31;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject_p_2/Floor";
            modelList[index].pos = new Vector3(-30f, -2.8f, 0);   
            index++;
        }
        {
            // Position 78 has action 14, so an "_anim" key is written for it.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,227,220,255);
            modelList[index].hair = "hairfemale-8-0";
            modelList[index].hairColor = new Color32(247,124,59,255);
            modelList[index].cloth = "level-308-18";
            modelList[index].room = 18;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Up/Chair1/sitroom";
            modelList[index].pos = new Vector3(-9f, -0.5f, 0);
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 79 starts the room 17 group. Its pos y of 0f matches the default.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(225,158,124,255);
            modelList[index].hair = "hairmale-15-0";
            modelList[index].hairColor = new Color32(97,103,246,255);
            modelList[index].cloth = "level-303-17";
            modelList[index].room = 17;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Up/GameObject_2";
            modelList[index].pos = new Vector3(-15f, 0f, 0);   
            index++;
        }
        {
            // Position 80 sets both sunglasses and a hairpin. glasses and head are independent
            // fields.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,205,180,255);
            modelList[index].hair = "hairmale-5-0";
            modelList[index].hairColor = new Color32(16,16,16,255);
            modelList[index].cloth = "level-305-17";
            modelList[index].glasses = "sunglasses-11-17";
            modelList[index].head = "hairpin-38-17";
            modelList[index].room = 17;
            modelList[index].siblingIndex = 1;
            // Position 80 shares its path string with position 81. They differ in pos x, 15
            // against 13, and are saved under separate position keys.
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Middle/GameObject_5";
            modelList[index].pos = new Vector3(15f, 0.5f, 0);   
            index++;
        }
        {
            // Position 81 is the other entry on that shared path.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,227,220,255);
            modelList[index].hair = "hairfemale-5-0";
            modelList[index].hairColor = new Color32(252,226,105,255);
            modelList[index].cloth = "level-304-17";
            modelList[index].head = "hairpin-30-17";
            modelList[index].room = 17;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Middle/GameObject_5";
            modelList[index].pos = new Vector3(13f, 0.5f, 0);   
            index++;
        }
        {
            // Position 82 starts the room 22 group.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FCDFDE", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-30-22";
            ColorUtility.TryParseHtmlString("#73F5E7", out color);
            modelList[index].hairColor =color;
            modelList[index].cloth = "level-320-22";
            modelList[index].room = 22;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Room1/drag area_2 (2)";
            modelList[index].pos = new Vector3(5.87f, -2.8f, 0);   
            index++;
        }
        {
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#F0B68E", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-31-22";
            // Position 83 sets emotion before hairColor. The two writes are independent, so their
            // order does not matter.
            modelList[index].emotion = "emotion-12-22";
            ColorUtility.TryParseHtmlString("#F4D2B4", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-319-22";
            modelList[index].room = 22;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Room3/drag area_1";
            modelList[index].pos = new Vector3(47.36f, -2.17f, 0);   
            index++;
        }
        {
            // Position 84 also sets an emotion. Each emotion string is stored under "_42".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#F0B68E", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-24-22";
            modelList[index].emotion = "emotion-1-22";
            ColorUtility.TryParseHtmlString("#D87C5A", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-318-22";
            modelList[index].room = 22;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Room3/85 (1)/attach area/point";
            modelList[index].pos = new Vector3(55.6f, -4.17f, 0);   
            index++;
        }
        {
            // Position 85 starts room 23.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FEEDEE", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-6-23";
            modelList[index].emotion = "emotion-0-23";
            ColorUtility.TryParseHtmlString("#FCDAB6", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-324-23";
            modelList[index].room = 23;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area2/drag area";
            modelList[index].pos = new Vector3(17.89f, -1.85f, 0);   
            index++;
        }
        {
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FABD9C", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-3-23";
            modelList[index].emotion = "emotion-0-23";
            modelList[index].head = "hat-55-23";
            ColorUtility.TryParseHtmlString("#141D11", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-321-23";
            modelList[index].room = 23;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area3/drag area_2 (1)";
            // Position 86 has z 90, which is stored like any other component.
            modelList[index].pos = new Vector3(54.87f, -3.62f, 90);   
            index++;
        }
        {
            // Position 87 sets an earring and has z 90.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FBD2C9", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-13-28";
            modelList[index].emotion = "emotion-0-28";
            modelList[index].earring = "earring-1-28";
            ColorUtility.TryParseHtmlString("#373737", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-330-28";
            modelList[index].room = 28;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area2/drag area (4)";
            modelList[index].pos = new Vector3(18.8f, -4.14f, 90);   
            index++;
        }
        {
            // Position 88 is the second room 28 entry.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#F9B28A", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-13-28";
            modelList[index].emotion = "emotion-0-28";
            ColorUtility.TryParseHtmlString("#464646", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-331-28";
            modelList[index].room = 28;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area3/drag area (6)";
            modelList[index].pos = new Vector3(43.63f, -4.48f, 0);   
            index++;
        }
        {
            // Position 89 starts room 29.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FBD2C9", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-2-29";
            modelList[index].emotion = "emotion-0-29";
            ColorUtility.TryParseHtmlString("#F99EB6", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-333-29";
            modelList[index].room = 29;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area1/drag area (3)";
            modelList[index].pos = new Vector3(9.31f, -3.48f, 90);   
            index++;
        }
        {
            // Position 90 completes room 29.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FDEDE5", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-9-29";
            modelList[index].emotion = "emotion-0-29";
            ColorUtility.TryParseHtmlString("#FCE71D", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-332-29";
            modelList[index].room = 29;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area3/drag area (10)";
            modelList[index].pos = new Vector3(53.98f, -4.37f, 0);   
            index++;
        }
        {
            // Position 91 sets a necklace string, saved under "_3".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,237,237,255);
            modelList[index].hair = "hairfemale-1-0";
            modelList[index].hairColor = new Color32(133,68,0,255);
            modelList[index].cloth = "level-1-38";
            modelList[index].head = "hat-1-38";
            modelList[index].necklace = "necklace-2-38";
            modelList[index].room = 38;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject/GameObject";
            modelList[index].pos = new Vector3(-15f, 2.5f, 0);   
            index++;
        }
        {
            // Position 92. The hairColor blue channel of 4 converts to about 0.016.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,237,237,255);
            modelList[index].hair = "hairfemale-29-38";
            modelList[index].hairColor = new Color32(249,184,4,255);
            modelList[index].cloth = "level-2-38";
            modelList[index].head = "hat-2-38";
            modelList[index].room = 38;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part4/Down";
            modelList[index].pos = new Vector3(25f, -0.1f, 0);   
            index++;
        }
        {
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(250,189,157,255);
            modelList[index].hair = "hairmale-3-0";
            modelList[index].hairColor = new Color32(19,29,21,255);
            modelList[index].cloth = "level-3-38";
            modelList[index].necklace = "necklace-1-38";
            modelList[index].room = 38;
            modelList[index].siblingIndex = 1;
            // Position 93. The trailing slash is part of the saved string, because the path is not
            // normalised here.
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/GameObject_3/49/GameObject/GameObject/";
            modelList[index].pos = new Vector3(0f, 1.3f, 0);   
            index++;
        }
        {
            // Position 94 starts room 24 and sets hat, emotion and hair strings.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,205,179,255);
            modelList[index].hair = "hairmale-1-24";
            modelList[index].hairColor = new Color32(241,242,254,255);
            modelList[index].cloth = "level-1-24";
            modelList[index].head = "hat-1-24";
            modelList[index].emotion = "emotion-1-24";
            modelList[index].room = 24;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/drag area_2";
            modelList[index].pos = new Vector3(-28.39f, -2.21f, 0);   
            index++;
        }
        {
            // Position 95 sets glasses too. Its keys start with "default_model_95_".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,205,179,255);
            modelList[index].hair = "hairmale-2-24";
            modelList[index].hairColor = new Color32(241,242,254,255);
            modelList[index].cloth = "level-2-24";
            modelList[index].head = "hat-2-24";
            modelList[index].glasses = "glasses-2-24";
            modelList[index].emotion = "emotion-1-24";
            modelList[index].room = 24;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part4/drag area_4";
            modelList[index].pos = new Vector3(18.63f, -2.65f, 0);   
            index++;
        }
        {
            // Position 96 sets a necklace after siblingIndex. The order of assignments has no
            // effect.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,227,220,255);
            modelList[index].hair = "hairfemale-3-24";
            modelList[index].hairColor = new Color32(241,242,254,255);
            modelList[index].cloth = "level-3-24";
            modelList[index].emotion = "emotion-3-24";
            modelList[index].room = 24;
            modelList[index].siblingIndex = 0;
            modelList[index].necklace = "necklace-3-24";
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/drag area_3";
            modelList[index].pos = new Vector3(-3.25f, -4.6f, 0);   
            index++;
        }
        {
            // Position 97 starts room 40. "#FF8E21" gives channels 255,142,33.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FFEDE6", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-21-40";
            ColorUtility.TryParseHtmlString("#FF8E21", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-360-40";
            modelList[index].room = 40;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area1/2/attach area (1)/point";
            modelList[index].pos = new Vector3(13.86f, -2.37f, 0);   
            index++;
        }
        {
            // Position 98 completes room 40.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#FFB389", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-1-40";
            ColorUtility.TryParseHtmlString("#CF2C44", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-340-40";
            modelList[index].room = 40;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area3/drag area (5)";
            modelList[index].pos = new Vector3(49.7f, -4.33f, 0);   
            index++;
        }
        {
            // Position 99 sets beard and scar. They are saved under "_45" and "_48".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#ffede6ff", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-22-41";
            ColorUtility.TryParseHtmlString("#3c3c3cff", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-389-41";
            modelList[index].beard = "beard-12-41";
            modelList[index].scar = "scar-2-41";
            modelList[index].room = 41;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area3/drag area (8)";
            modelList[index].pos = new Vector3(45.86f, -4.22f, 0);   
            // Logs the position of the entry just configured, since the log runs before index++.
            // For this entry that is 99.
            Debug.Log($"add model {index} to list");
            index++;
        }
        {
            // Position 100. The same log line prints 100.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#ffede6ff", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-11-41";
            ColorUtility.TryParseHtmlString("#5f321cff", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-390-41";
            modelList[index].room = 41;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area4/drag area (2)/64/attach area/point";
            modelList[index].pos = new Vector3(50.03f, -2.6f, 0);
            Debug.Log($"add model {index} to list");
            index++;
        }
        {
            // Position 101 starts room 42.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            ColorUtility.TryParseHtmlString("#fdede5ff", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-17-42";
            ColorUtility.TryParseHtmlString("#773800ff", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-359-42";
            modelList[index].room = 42;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area2/drag area_2";
            modelList[index].pos = new Vector3(37.67f, -2f, 0);
            Debug.Log($"add model {index} to list");
            index++;
        }
        {
            // Position 102 is a kid. Its eight-digit hex strings end in "ff", which gives an alpha
            // of 1.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "kid"));
            ColorUtility.TryParseHtmlString("#fac1b4ff", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairfemale-3-42";
            ColorUtility.TryParseHtmlString("#e9a6ffff", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-32-42";
            modelList[index].room = 42;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area2/37/attach area/point";
            modelList[index].pos = new Vector3(30.63f, -2.31f, 0);   
            Debug.Log($"add model {index} to list");
            index++;
        }
        {
            // Position 103 is the second kid in room 42.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "kid"));
            ColorUtility.TryParseHtmlString("#fde3dcff", out var color);
            modelList[index].skin = color;
            modelList[index].hair = "hairmale-3-42";
            ColorUtility.TryParseHtmlString("#fdedc0ff", out color);
            modelList[index].hairColor = color;
            modelList[index].cloth = "level-99-42";
            modelList[index].room = 42;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/Area2/37 (1)/attach area/point";
            modelList[index].pos = new Vector3(31.42f, -3.39f, 0);   
            Debug.Log($"add model {index} to list");
            index++;
        }
        {
            // Position 104 starts room 43 with Color32 literals.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(254, 237, 238, 255);
            modelList[index].hair = "hairmale-25-43";
            modelList[index].hairColor = new Color32(228,174,141,255);
            modelList[index].cloth = "level-347-43";
            modelList[index].room = 43;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/dragArea_1";
            modelList[index].pos = new Vector3(-4.08f, -2f, 0);   
            index++;
        }
        {
            // Position 105 is a kid whose head holds a veil string.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "kid"));
            modelList[index].skin = new Color32(250,189,156,255);
            modelList[index].hair = "hairfemale-3-43";
            modelList[index].hairColor = new Color32(77,34,20,255);
            modelList[index].cloth = "level-105-43";
            modelList[index].room = 43;
            modelList[index].head = "veil-70-43";
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/42_1/AttachArea/point";
            modelList[index].pos = new Vector3(-8.47f, -3.34f, 0);   
            index++;
        }
        {
            // Position 106 sets head after pos. This is still before index++, so the write lands
            // on the same entry.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "kid"));
            modelList[index].skin = new Color32(197,131,95,255);
            modelList[index].hair = "hairmale-3-43";
            modelList[index].hairColor = new Color32(107,55,45,255);
            modelList[index].cloth = "level-101-43";
            modelList[index].room = 43;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/42_3/AttachArea/point";
            modelList[index].pos = new Vector3(4.34f, -3.18f, 0);
            modelList[index].head = "veil-67-43";
            index++;
        }

        {
            // Position 107 starts room 39 and sets an earring.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,234,235,255);
            modelList[index].hair = "hairfemale-3-39";
            modelList[index].hairColor = new Color32(251,218,139,255);
            modelList[index].cloth = "level-27-39";
            modelList[index].earring = "earring-10-39";
            modelList[index].room = 39;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Down/GameObject/";
            modelList[index].pos = new Vector3(-17.5f, -1.9f, 0);
            index++;
        }
        {
            // Position 108 has a trailing slash on its path, which is kept.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(249,181,149,255);
            modelList[index].hair = "hairfemale-59-39";
            modelList[index].hairColor = new Color32(121,75,53,255);
            modelList[index].cloth = "level-336-39";
            modelList[index].earring = "earring-5-39";
            modelList[index].room = 39;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Up/GameObject/";
            modelList[index].pos = new Vector3(-3.45f, -0.05f, 0);
            index++;
        }
        {
            // Position 109 has the same path as position 108. The two are kept apart by their
            // position keys.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,234,235,255);
            modelList[index].hair = "hairmale-7-0";
            modelList[index].hairColor = new Color32(251,221,135,255);
            modelList[index].cloth = "level-335-39";
            modelList[index].head = "hat-65-39";
            modelList[index].room = 39;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Up/GameObject/";
            modelList[index].pos = new Vector3(1.68f, -0.37f, 0);
            index++;
        }
        {
            // Position 110 completes room 39.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,234,235,255);
            modelList[index].hair = "hairfemale-6-0";
            modelList[index].hairColor = new Color32(251,213,175,255);
            modelList[index].cloth = "level-324-39";
            modelList[index].room = 39;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Down/GameObject/";
            modelList[index].pos = new Vector3(23.76f, -2.36f, 0);
            index++;
        }
        {
            // Position 111 starts room 25.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,237,229,255);
            modelList[index].hair = "hairfemale-1-25";
            modelList[index].hairColor = new Color32(250,215,83,255);
            modelList[index].cloth = "level-1-25";
            modelList[index].head = "hat-1-25";
            modelList[index].room = 25;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/drag area_1";
            modelList[index].pos = new Vector3(-26.62f, -0.61f, 0);
            index++;
        }
        {
            // Position 112. Its x of 0.09 is close to 0 but is still stored exactly.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(250,189,157,255);
            modelList[index].hair = "hairfemale-2-25";
            modelList[index].hairColor = new Color32(225, 206, 252, 255);
            modelList[index].cloth =  "level-2-25";
            modelList[index].room = 25;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/drag area_1";
            modelList[index].pos = new Vector3(0.09f, -2.31f, 0);
            index++;
        }
        {
            // Position 113. beard is set after the placement fields.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,213,189,255);
            modelList[index].hair = "hairmale-3-25";
            modelList[index].hairColor = new Color32(128,73,46,255);
            modelList[index].cloth = "level-3-25";
            modelList[index].room = 25;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part4/drag area_3";
            modelList[index].pos = new Vector3(24.11f, -3.15f, 0);
            modelList[index].beard = "beard-4-0";
            index++;
        }
        {
            // Position 114 sets a necklace and an action.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,234,235,255);
            modelList[index].hair = "hairfemale-1-27";
            modelList[index].hairColor = new Color32(82,245,251,255);
            modelList[index].cloth = "level-1-27";
            modelList[index].head = "hat-1-27";
            modelList[index].room = 27;
            modelList[index].siblingIndex = 0;
            modelList[index].necklace= "necklace-1-27";
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/dragArea_1/7/attach area/point";
            modelList[index].pos = new Vector3(-23.44f, -0.97f, 0);
            modelList[index].action = 14;
            index++;
        }
        {
            // Position 115.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(195,120,88,255);
            modelList[index].hair = "hairmale-2-27";
            modelList[index].hairColor = new Color32(77,34,20,255);
            modelList[index].cloth = "level-2-27";
            modelList[index].room = 27;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/dragArea_2";
            modelList[index].pos = new Vector3(3.96f, -4.16f, 0);
            index++;
        }
        {
            // Position 116 completes room 27.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(193,119,87,255);
            modelList[index].hair = "hairmale-3-27";
            modelList[index].hairColor = new Color32(57,57,57,255);
            modelList[index].cloth = "level-3-27";
            modelList[index].room = 27;
            modelList[index].siblingIndex = 0;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/dragArea_2 (2)";
            modelList[index].pos = new Vector3(12f, -2.43f, 0);
            modelList[index].head = "hat-3-27";
            index++;
        }
        {
            // Position 117 starts room 51.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,224,221,255);
            modelList[index].hair = "hairfemale-38-51";
            modelList[index].hairColor = new Color32(0,0,0,255);
            modelList[index].cloth = "level-28-51";
            modelList[index].room = 51;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/In/GameObject/";
            modelList[index].pos = new Vector3(-26.07f, -0.72f, 0);
            index++;
        }
        {
            // Position 118.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,224,221,255);
            modelList[index].hair = "hairfemale-44-51";
            modelList[index].hairColor = new Color32(104,58,4,255);
            modelList[index].cloth = "level-281-51";
            modelList[index].room = 51;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Down/GameObject_1/";
            modelList[index].pos = new Vector3(-3.7f, -1.8f, 0);
            index++;
        }
        {
            // Position 119 completes room 51.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(252,224,221,255);
            modelList[index].hair = "hairmale-3-51";
            modelList[index].hairColor = new Color32(103,34,1,255);
            modelList[index].cloth = "level-31-51";
            modelList[index].room = 51;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part4/Up/GameObject/";
            modelList[index].pos = new Vector3(17.54f, -0.94f, 0);
            index++;
        }
        {
            // Position 120 starts room 52 and sets glasses.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(250,232,232,255);
            modelList[index].hair = "hairfemale-60-52";
            modelList[index].hairColor = new Color32(251,219,31,255);
            modelList[index].cloth = "level-290-52";
            modelList[index].glasses = "glasses-13-52";
            modelList[index].room = 52;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Down/GameObject_1/";
            modelList[index].pos = new Vector3(-26.88f, -1.5f, 0);
            index++;
        }
        {
            // Position 121 uses a cloth string that also appears on earlier entries.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(250,189,157,255);
            modelList[index].hair = "hairfemale-29-52";
            modelList[index].hairColor = new Color32(131,61,10,255);
            modelList[index].cloth = "level-159-52";
            modelList[index].room = 52;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Up/Right/GameObject/";
            modelList[index].pos = new Vector3(-6.81f, 0.21f, 0);
            index++;
        }
        {
            // Position 122 completes room 52.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(251,211,206,255);
            modelList[index].hair = "hairmale-26-52";
            modelList[index].hairColor = new Color32(246,107,6,255);
            modelList[index].cloth =  "level-349-52";
            modelList[index].room = 52;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part3/Up/GameObject/";
            modelList[index].pos = new Vector3(21.48f, 0.41f, 0);
            index++;
        }
        {
            // Position 123 sets eye, saved under "_41".
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(240,182,142,255);
            modelList[index].hair = "hairfemale-1-53";
            modelList[index].hairColor = new Color32(251,214,120,255);
            modelList[index].cloth = "level-1-53";
            modelList[index].head = "hat-1-53";
            modelList[index].eye = "eye-5-0";
            modelList[index].room = 53;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part1/Up/GameObject_1/";
            modelList[index].pos = new Vector3(-20.6f, -1.1f, 0);
            index++;
        }
        {
            // Position 124.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(240,182,142,255);
            modelList[index].hair = "hairmale-2-53";
            modelList[index].hairColor = new Color32(18,28,16,255);
            modelList[index].cloth = "level-2-53";
            modelList[index].eye = "eye-11-0";
            modelList[index].room = 53;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Down/GameObject_1/";
            modelList[index].pos = new Vector3(-1.17f, -1.62f, 0);
            index++;
        }
        {
            // Position 125 is the last block. After its index++, index equals modelList.Count.
            modelList.Add(new ModelConfig.ModelInitConfig(index, "adult"));
            modelList[index].skin = new Color32(253,227,220,255);
            modelList[index].hair = "hairfemale-3-53";
            modelList[index].hairColor = new Color32(247,134,61,255);
            modelList[index].cloth = "level-3-53";
            modelList[index].head = "hat-3-53";
            modelList[index].eye = "eye-7-0";
            modelList[index].room = 53;
            modelList[index].siblingIndex = 1;
            modelList[index].path = "GameUI/BG/Scroll View/Viewport/Content/part2/Down/GameObject_2/";
            modelList[index].pos = new Vector3(15.97f, -2.33f, 0);
            index++;
        }
#endregion

        // Runs after every entry has been added, so each position is checked once per process.
        for (int i = 0; i < modelList.Count; i++) {
            // The flag is keyed by list position. On a first launch every flag is false and every
            // entry is saved. On a later launch after three entries are appended, only those three
            // positions are saved, and changes to older entries are not written again.
            if (!PlayerPrefsX.GetBool($"default_model_save{i}", false)) {
                // save runs before the flag is set, so an exception from save leaves the flag
                // false and that position is tried again on the next launch.
                save(i);
                PlayerPrefsX.SetBool($"default_model_save{i}", true);
            }
        }
    }

    /// <summary>
    /// Requires 0 &lt;= index &lt; modelList.Count; otherwise the List indexer throws
    /// ArgumentOutOfRangeException. Each key is "default_model_" + index + "_" + suffix, so the
    /// skin of position 3 goes to "default_model_3_11".
    /// </summary>
    public void save(int index) {
        // Init never sets name, so every saved name is the default "none".
        PlayerPrefs.SetString("default_model_" + index + "_name", modelList[index].name);
        PlayerPrefs.SetString("default_model_" + index + "_age", modelList[index].age);
        // Color and Vector3 go through PlayerPrefsX because PlayerPrefs itself stores only int,
        // float and string values.
        PlayerPrefsX.SetColor("default_model_" + index + "_11", modelList[index].skin);
        PlayerPrefs.SetString("default_model_" + index + "_61", modelList[index].hair);
        PlayerPrefsX.SetColor("default_model_" + index + "_61", modelList[index].hairColor);
        PlayerPrefs.SetString("default_model_" + index + "_41", modelList[index].eye);
        PlayerPrefs.SetString("default_model_" + index + "_42", modelList[index].emotion);
        PlayerPrefs.SetString("default_model_" + index + "_44", modelList[index].eyebrow);
        PlayerPrefs.SetString("default_model_" + index + "_43", modelList[index].mouth);
        PlayerPrefs.SetString("default_model_" + index + "_46", modelList[index].blush);
        PlayerPrefs.SetString("default_model_" + index + "_47", modelList[index].stickers);
        PlayerPrefs.SetString("default_model_" + index + "_45", modelList[index].beard);
        PlayerPrefs.SetString("default_model_" + index + "_48", modelList[index].scar);
        PlayerPrefs.SetString("default_model_" + index + "_2", modelList[index].glasses);
        PlayerPrefs.SetString("default_model_" + index + "_0", modelList[index].head);
        PlayerPrefs.SetString("default_model_" + index + "_5", modelList[index].earring);
        PlayerPrefs.SetString("default_model_" + index + "_3", modelList[index].necklace);
        PlayerPrefs.SetString("default_model_" + index + "_4", modelList[index].bracelets);
        PlayerPrefs.SetString("default_model_" + index + "_35", modelList[index].cloth);
        PlayerPrefs.SetString("default_model_" + index + "_51", modelList[index].diapers);
        PlayerPrefs.SetString("default_model_" + index + "_52", modelList[index].bibs);
        PlayerPrefs.SetString("default_model_" + index + "_53", modelList[index].nipple);
        // lockType, room and siblingIndex are written as ints.
        PlayerPrefs.SetInt("default_model_" + index + "_locktype", modelList[index].lockType);
        PlayerPrefs.SetInt("default_model_" + index + "_room", modelList[index].room);
        PlayerPrefs.SetInt("default_model_" + index + "_siblingIndex", modelList[index].siblingIndex);
        PlayerPrefs.SetString("default_model_" + index + "_path", modelList[index].path);
        // Always written as an empty string, replacing any value stored earlier under this key.
        PlayerPrefs.SetString("default_model_" + index + "_status", "");
        PlayerPrefsX.SetVector3("default_model_" + index + "_pos", modelList[index].pos);
        // Only positive actions are written. With action 0 the "_anim" key is left untouched, so
        // any value already stored there remains.
        if (modelList[index].action > 0)
        {
            PlayerPrefs.SetInt("default_model_" + index + "_anim", modelList[index].action);
        }
    }
    /// <summary>
    /// Plain data record for one preset. Every field has a default, so an entry only needs to set
    /// the fields that differ.
    /// </summary>
    public class ModelInitConfig {
        /// <summary>
        /// The default 1 is always overwritten by the constructor, and save uses its own parameter
        /// rather than this field.
        /// </summary>
        public int index = 1;
        public string name = "none";
        public string age = "";
        /// <summary>
        /// White is what skin keeps when a guarded hex parse fails.
        /// </summary>
        public Color skin = Color.white;
        /// <summary>
        /// Appearance defaults follow a "kind-n-m" shape, and every one of them is saved when the
        /// entry does not override it.
        /// </summary>
        public string hair = "hairfemale-0-0";
        public Color hairColor = Color.white;
        public string eye = "eye-0-0";
        public string emotion = "emotion-0-0";
        public string eyebrow = "eyebrow-1-0";
        public string mouth = "mouth-1-0";
        public string blush = "blush-0-0";
        public string stickers = "stickers-0-0";
        public string beard = "beard-0-0";
        public string scar = "scar-0-0";
        public string glasses = "glasses-0-0";
        /// <summary>
        /// head defaults to a crown string, but entries store hat, hairpin, veil and crown strings
        /// here.
        /// </summary>
        public string head = "crown-0-0";
        public string earring = "earring-0-0";
        public string necklace = "necklace-0-0";
        public string bracelets = "bracelets-0-0";
        public string cloth = "casual-0-0";
        public string diapers = "diapers-0-0";
        public string bibs = "bibs-0-0";
        public string nipple = "nipple-0-0";
        /// <summary>
        /// lockType and room default to 0, and save writes those zeros.
        /// </summary>
        public int lockType;
        public int room;
        /// <summary>
        /// -1 stays for entries that never assign siblingIndex, and save stores it as it is.
        /// </summary>
        public int siblingIndex = -1;
        /// <summary>
        /// 0 means save writes no "_anim" key for this entry.
        /// </summary>
        public int action;
        /// <summary>
        /// The empty string and Vector3.zero are what entries without placement save.
        /// </summary>
        public string path = "";
        public Vector3 pos = Vector3.zero;
        /// <summary>
        /// Sets only index and age. Init passes the current position as index, so the index field
        /// equals the entry's list position.
        /// </summary>
        public ModelInitConfig(int index, string age) {
            this.index = index;
            this.age = age;
        }
    }
}
