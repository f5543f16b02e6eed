/*
 * Builds, on first use, one shared catalog of clothing configurations split into four lists. The
 * Instance getter creates the object and calls Init, which appends fixed ClothConfig entries to
 * clothList[0] through clothList[3]; each entry records a ClothType, an age string of "adult" or
 * "kid", a category string and a numeric index. Nothing here reads or filters the lists; callers
 * get them through the public clothList field, in the order Init added the entries.
 */
using System.Collections.Generic;
public sealed class ClothPackage
{
    /// <summary>
    /// Backing field for the lazily created instance; null until Instance is first read.
    /// </summary>
    static ClothPackage m_Instance = null;
    public static ClothPackage Instance
    {
        get
        {
            // The first read creates the object and fills it; every later read returns that same
            // object without running Init again.
            if (m_Instance == null)
            {
                m_Instance = new ClothPackage();
                // Init runs right after construction and before the instance is returned, so a
                // caller of Instance receives already filled lists.
                m_Instance.Init();
            }
            return m_Instance;
        }
    }
    /// <summary>
    /// Exactly four lists, indexed 0 to 3; an index outside that range throws
    /// IndexOutOfRangeException. The field is public and not read-only, so other code can replace
    /// the array or edit the lists after Init.
    /// </summary>
    public List<ClothConfig>[] clothList = new List<ClothConfig>[] { new List<ClothConfig>(), new List<ClothConfig>(), new List<ClothConfig>(), new List<ClothConfig>() };
    /// <summary>
    /// Only appends: calling Init a second time, including on the shared instance, adds every entry
    /// again, since nothing clears the lists first. Entry counts after one run are 36, 29, 18 and
    /// 25 for lists 0 to 3.
    /// </summary>
    public void Init()
    {
        // List 0 is the only one holding Hair entries and mixes Cloth, Hair, Glasses and Head
        // types.
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 1));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 2));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 3));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 4));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 5));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 6));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 229));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 230));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 231));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 232));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 233));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 234));
        // Age strings vary within a list: these two "kid" royal entries sit among adult ones, and
        // list 1 holds the only other kid entries.
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "kid", "royal", 5));
        clothList[0].Add(new ClothConfig(ClothType.Cloth, "kid", "royal", 6));
        clothList[0].Add(new ClothConfig(ClothType.Hair, "adult", "hairfemale", 5));
        clothList[0].Add(new ClothConfig(ClothType.Hair, "adult", "hairfemale", 15));
        clothList[0].Add(new ClothConfig(ClothType.Hair, "adult", "hairfemale", 16));
        clothList[0].Add(new ClothConfig(ClothType.Hair, "adult", "hairfemale", 31));
        clothList[0].Add(new ClothConfig(ClothType.Hair, "adult", "hairfemale", 51));
        clothList[0].Add(new ClothConfig(ClothType.Hair, "adult", "hairmale", 1));
        clothList[0].Add(new ClothConfig(ClothType.Hair, "adult", "hairmale", 15));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 3));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 9));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 16));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 17));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 18));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 20));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 22));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "sunglasses", 1));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "sunglasses", 2));
        clothList[0].Add(new ClothConfig(ClothType.Glasses, "adult", "sunglasses", 5));
        clothList[0].Add(new ClothConfig(ClothType.Head, "adult", "hat", 21));
        clothList[0].Add(new ClothConfig(ClothType.Head, "adult", "hat", 22));
        clothList[0].Add(new ClothConfig(ClothType.Head, "adult", "hat", 23));
        clothList[0].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 36));
        clothList[0].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 41));
        // List 1 holds Cloth, Head and Earring entries; it is the only list with Earring entries.
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "royal", 11));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "royal", 12));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "royal", 13));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "royal", 14));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "royal", 15));

        // These adult casual indexes 415 to 421 lie just above the 403 to 412 block of list 2 but
        // do not overlap it.
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 415));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 416));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 417));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 418));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 419));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 420));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 421));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "kid", "casual", 3));
        clothList[1].Add(new ClothConfig(ClothType.Cloth, "kid", "casual", 4));

        clothList[1].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 1));
        clothList[1].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 2));
        clothList[1].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 3));
        clothList[1].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 5));
        clothList[1].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 7));
        clothList[1].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 39));
        // Index values are not dense: hairpin 234 follows hairpin 39, and the same hairpin
        // category uses 36 and 41 in list 0, with no index repeated between the two lists.
        clothList[1].Add(new ClothConfig(ClothType.Head, "adult", "hairpin", 234));

        clothList[1].Add(new ClothConfig(ClothType.Earring, "adult", "earring", 1));
        clothList[1].Add(new ClothConfig(ClothType.Earring, "adult", "earring", 2));
        clothList[1].Add(new ClothConfig(ClothType.Earring, "adult", "earring", 3));
        clothList[1].Add(new ClothConfig(ClothType.Earring, "adult", "earring", 4));
        clothList[1].Add(new ClothConfig(ClothType.Earring, "adult", "earring", 5));
        clothList[1].Add(new ClothConfig(ClothType.Earring, "adult", "earring", 6));
        clothList[1].Add(new ClothConfig(ClothType.Earring, "adult", "earring", 7));
        clothList[1].Add(new ClothConfig(ClothType.Earring, "adult", "earring", 17));
        // List 2 holds Cloth, Glasses and Head entries.
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 403));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 404));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 405));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 406));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 407));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 408));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 409));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 410));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 411));
        clothList[2].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 412));
        clothList[2].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 7));
        clothList[2].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 8));
        clothList[2].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 15));
        clothList[2].Add(new ClothConfig(ClothType.Glasses, "adult", "sunglasses", 3));
        clothList[2].Add(new ClothConfig(ClothType.Glasses, "adult", "sunglasses", 4));
        // Entries are not grouped by type here: hat 48 precedes glasses 26, so code walking this
        // list in order meets them in that sequence.
        clothList[2].Add(new ClothConfig(ClothType.Head, "adult", "hat", 48));
        clothList[2].Add(new ClothConfig(ClothType.Glasses, "adult", "glasses", 26));
        clothList[2].Add(new ClothConfig(ClothType.Head, "adult", "hat", 89));

        // List 3 holds Cloth, Head and Necklace entries and is the only list with Necklace
        // entries.
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 351));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 352));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 353));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 354));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 361));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 362));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 363));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 364));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 365));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 382));
        clothList[3].Add(new ClothConfig(ClothType.Cloth, "adult", "casual", 383));
        clothList[3].Add(new ClothConfig(ClothType.Head, "adult", "crown", 3));
        clothList[3].Add(new ClothConfig(ClothType.Head, "adult", "crown", 4));
        clothList[3].Add(new ClothConfig(ClothType.Head, "adult", "crown", 5));
        clothList[3].Add(new ClothConfig(ClothType.Head, "adult", "crown", 7));
        clothList[3].Add(new ClothConfig(ClothType.Head, "adult", "crown", 8));
        clothList[3].Add(new ClothConfig(ClothType.Head, "adult", "crown", 9));
        clothList[3].Add(new ClothConfig(ClothType.Head, "adult", "crown", 10));
        clothList[3].Add(new ClothConfig(ClothType.Head, "adult", "crown", 27));
        clothList[3].Add(new ClothConfig(ClothType.Necklace, "adult", "necklace", 1));
        clothList[3].Add(new ClothConfig(ClothType.Necklace, "adult", "necklace", 2));
        clothList[3].Add(new ClothConfig(ClothType.Necklace, "adult", "necklace", 3));
        clothList[3].Add(new ClothConfig(ClothType.Necklace, "adult", "necklace", 8));
        clothList[3].Add(new ClothConfig(ClothType.Necklace, "adult", "necklace", 10));
        clothList[3].Add(new ClothConfig(ClothType.Necklace, "adult", "necklace", 12));

    }
    /// <summary>
    /// Plain data holder nested in ClothPackage; it does no checking, so null strings or any index
    /// value are stored as given.
    /// </summary>
    public class ClothConfig
    {
        public ClothType clothType;
        /// <summary>
        /// These initial values are always overwritten, because the only constructor assigns all
        /// four fields.
        /// </summary>
        public string age = "";
        public string path = "";
        public int index = 1;
        public ClothConfig(ClothType clothType, string age, string path, int index)
        {
            this.clothType = clothType;
            this.age = age;
            this.path = path;
            this.index = index;
        }
    }
    /// <summary>
    /// Values are numbered 0 to 5 in declaration order, Cloth being 0; inserting a member before
    /// the end shifts the numbers of those after it, which matters anywhere they are stored or
    /// compared as integers.
    /// </summary>
    public enum ClothType
    {
        Cloth,
        Hair,
        Glasses,
        Head,
        Earring,
        Necklace
    }
}
