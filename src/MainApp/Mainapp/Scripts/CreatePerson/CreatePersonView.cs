// The character creation view's bone ids: the ids of ModelSpineManager's bone list (AdultSpine, KidSpine, BabySpine), grouped in the ranges ModelSpineManager walks.
public class CreatePersonView
{
    public enum BoneEnum
    {
        ornaments = 0,
        glasses = 2,
        necklace = 3,
        bracelets = 4,
        earring = 5,
        head = 10,
        skin = 11,
        skinmark = 23,
        bodySuit = 27,
        cloths = 35,
        gloves = 37,
        gloves1 = 38,
        eyes = 41,
        hidden = 42,
        mouthFront = 43,
        eyebrow = 44,
        beard = 45,
        blush = 46,
        stickers = 47,
        scar = 48,
        diapers = 51,
        bibs = 52,
        nipple = 53,
        hair = 61,
        tail = 62,
        hairmark = 65,
        doctorEquipment1 = 71,
        doctorEquipment2 = 72,
    }
}
