/*
 * Fills the inherited boneList with a 46-entry BoneStruct table for the kid model, using the same
 * build-once guard and id grouping as AdultSpine. Ids and colors largely match the adult table;
 * the differences are id 1, which is absent, and a few strings noted below.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
public class KidSpine : ModelSpineManager
{
    public override void InitBoneList()
    {
        // An already filled table is kept as is, so repeat calls add nothing; boneList must be
        // non-null before this line.
        if (boneList.Count > 0)
            return;
        boneList = new List<BoneStruct>();
        // Id 1 is skipped, so entry positions shift by one against AdultSpine: id 10 is at index 5
        // here but at index 6 there.
        boneList.Add(new BoneStruct(0, "head", "head", hideColor));
        boneList.Add(new BoneStruct(2, "glasses", "glasses", hideColor));
        boneList.Add(new BoneStruct(3, "necklace", "necklace", hideColor));
        boneList.Add(new BoneStruct(4, "bracelets", "bracelets_1", hideColor));
        boneList.Add(new BoneStruct(5, "earring", "earring", hideColor));
        // As in AdultSpine, ids 10 to 22 take a copy of initSkinColor as it stands when this runs,
        // since Color is a struct.
        boneList.Add(new BoneStruct(10, "face_0", "face_0", initSkinColor));
        boneList.Add(new BoneStruct(11, "body_1", "body_1", initSkinColor));
        boneList.Add(new BoneStruct(12, "body_0", "body_0", initSkinColor));
        boneList.Add(new BoneStruct(13, "arm_l_0", "arm_l_0", initSkinColor));
        boneList.Add(new BoneStruct(14, "arm_r_0", "arm_r_0", initSkinColor));
        boneList.Add(new BoneStruct(15, "forearm_l_0", "forearm_l_0", initSkinColor));
        boneList.Add(new BoneStruct(16, "forearm_r_0", "forearm_r_0", initSkinColor));
        boneList.Add(new BoneStruct(17, "hand_l_0", "hand_1_l_0", initSkinColor));
        boneList.Add(new BoneStruct(18, "hand_r_0", "hand_1_r_0", initSkinColor));
        boneList.Add(new BoneStruct(19, "thigh_l_0", "thigh_l_0", initSkinColor));
        boneList.Add(new BoneStruct(20, "thigh_r_0", "thigh_r_0", initSkinColor));
        boneList.Add(new BoneStruct(21, "calf_l_0", "calf_l_0", initSkinColor));
        boneList.Add(new BoneStruct(22, "calf_r_0", "calf_r_0", initSkinColor));

        boneList.Add(new BoneStruct(27, "calf_l", "1/calf_l", Color.white));
        boneList.Add(new BoneStruct(28, "calf_r", "1/calf_r", Color.white));
        boneList.Add(new BoneStruct(29, "thigh_l", "1/thigh_l", Color.white));
        boneList.Add(new BoneStruct(30, "thigh_r", "1/thigh_r", Color.white));
        boneList.Add(new BoneStruct(31, "arm_l", "1/arm_l", Color.white));
        boneList.Add(new BoneStruct(32, "arm_r", "1/arm_r", Color.white));
        boneList.Add(new BoneStruct(33, "forearm_l", "1/forearm_l", Color.white));
        boneList.Add(new BoneStruct(34, "forearm_r", "1/forearm_r", Color.white));
        boneList.Add(new BoneStruct(35, "body", "1/body", Color.white));
        // Id 36 points to "back" here, while AdultSpine uses "back2".
        boneList.Add(new BoneStruct(36, "back", "back", hideColor));
        // Ids 37 and 38 use glove strings here, where AdultSpine maps the same ids to hand
        // strings; both start in hideColor.
        boneList.Add(new BoneStruct(37, "gloves_l_1", "gloves_l_1", hideColor));
        boneList.Add(new BoneStruct(38, "gloves_r_1", "gloves_r_1", hideColor));

        boneList.Add(new BoneStruct(41, "eye", "eye_0", Color.white));
        boneList.Add(new BoneStruct(42, "emotion", "emo_0_1", hideColor));
        // The mouth entry's second string is "eat_mouth", unlike the adult table's "mouth".
        boneList.Add(new BoneStruct(43, "mouth", "eat_mouth", Color.white));
        boneList.Add(new BoneStruct(44, "eyebrow", "eyebrow", Color.white));
        boneList.Add(new BoneStruct(45, "beard", "beard", hideColor));
        boneList.Add(new BoneStruct(46, "blush", "blush_1", hideColor));
        boneList.Add(new BoneStruct(47, "stickers_1", "stickers_1", hideColor));
        boneList.Add(new BoneStruct(48, "special_status_1", "special_status_1", hideColor));
        boneList.Add(new BoneStruct(61, "hair", "1hair/hair_0", Color.white));
        boneList.Add(new BoneStruct(62, "hair_1", "1hair/hair_1", Color.white));
        // Ids 63 and 64 use the full "1hair/" string as the first string too, whereas AdultSpine
        // gives them "hair_b_0" and "hair_b_1".
        boneList.Add(new BoneStruct(63, "1hair/hair_b_0", "1hair/hair_b_0", Color.white));
        boneList.Add(new BoneStruct(64, "1hair/hair_b_1", "1hair/hair_b_1", Color.white));
        boneList.Add(new BoneStruct(71, "stethoscope", "stethoscope", hideColor));
        boneList.Add(new BoneStruct(72, "mask", "mask", hideColor));
        boneList.Add(new BoneStruct(73, "jiaota", "jiaotache/jiaota", hideColor));
        boneList.Add(new BoneStruct(74, "che1", "jiaotache/che", hideColor));
    }

}
