/*
 * Fills the inherited boneList, once, with an 11-entry table for the baby model under the same
 * guard as AdultSpine: ids 10 and 11 take a copy of initSkinColor, id 42 starts in hideColor, and
 * every other entry starts in Color.white.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
public class BabySpine : ModelSpineManager
{
    public override void InitBoneList()
    {
        if (boneList.Count > 0)
            return;
        boneList = new List<BoneStruct>();
        boneList.Add(new BoneStruct(10, "face_0", "face_0", initSkinColor));
        boneList.Add(new BoneStruct(11, "body_0", "body_0", initSkinColor));
        boneList.Add(new BoneStruct(41, "eyes", "eyes", Color.white));
        boneList.Add(new BoneStruct(42, "emotion", "emotion", hideColor));
        boneList.Add(new BoneStruct(43, "mouth", "mouth", Color.white));
        boneList.Add(new BoneStruct(44, "eyebrow", "eyebrow", Color.white));
        boneList.Add(new BoneStruct(51, "cloth", "cloth_initial", Color.white));
        boneList.Add(new BoneStruct(52, "bib", "bib", Color.white));
        // Id 53 is the only entry whose second string is a bare number.
        boneList.Add(new BoneStruct(53, "dummy", "4", Color.white));
        boneList.Add(new BoneStruct(61, "hair_0", "hair_0", Color.white));
        boneList.Add(new BoneStruct(62, "hair_1", "hair_1", Color.white));
    }

}
