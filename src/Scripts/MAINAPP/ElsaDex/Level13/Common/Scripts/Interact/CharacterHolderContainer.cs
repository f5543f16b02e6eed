/*
 * Groups the character's body-part item holders (hands, mouth, chest, feet, eyes, head, face) so
 * they can be driven together. SetSkeletonGraphic points the bone followers under this object at
 * one skeleton, so attached holders track its bones. ToggleEnable switches every assigned holder
 * on or off in one call.
 */
using HotFix.Common;
using Spine.Unity;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    public class CharacterHolderContainer : MonoBehaviour
    {
        public CharacterItemHolder LeftHandHolder;
        public CharacterItemHolder LeftHandHolder2;
        public CharacterItemHolder RightHandHolder;
        public CharacterItemHolder RightHandHolder2;

        public CharacterItemHolder MouthHolder;
        public CharacterItemHolder MouthHolder2;

        public CharacterItemHolder ChestHolder;
        public CharacterItemHolder LeftChestHolder;
        public CharacterItemHolder RightChestHolder;

        public CharacterItemHolder LeftFootHolder;
        public CharacterItemHolder RightFootHolder;

        public CharacterItemHolder EyeHolder;
        public CharacterItemHolder LeftEyeHolder;
        public CharacterItemHolder RightEyeHolder;

        public CharacterItemHolder HeadHolder;
        public CharacterItemHolder FaceHolder;

        public void SetSkeletonGraphic(SkeletonGraphic skeletonGraphic)
        {
            // GetComponentsInChildren without the includeInactive flag returns only followers on
            // active objects. Followers under inactive children keep their previous skeleton.
            foreach (var boneFollowerGraphic in GetComponentsInChildren<BoneFollowerGraphic>())
            {
                boneFollowerGraphic.skeletonGraphic = skeletonGraphic;
            }
        }

        public void ToggleEnable(bool enable)
        {
            // The null-conditional calls let any slot stay unassigned in the Inspector, and empty
            // slots are skipped.
            LeftHandHolder?.ToggleEnable(enable);
            LeftHandHolder2?.ToggleEnable(enable);
            RightHandHolder?.ToggleEnable(enable);
            RightHandHolder2?.ToggleEnable(enable);

            MouthHolder?.ToggleEnable(enable);
            // Only the mouth holder also releases its item when disabling; the other holders keep
            // what they hold.
            if (!enable)
            {
                MouthHolder?.ReleaseItem(false);
            }

            MouthHolder2?.ToggleEnable(enable);
            ChestHolder?.ToggleEnable(enable);
            LeftChestHolder?.ToggleEnable(enable);
            RightChestHolder?.ToggleEnable(enable);

            LeftFootHolder?.ToggleEnable(enable);
            RightFootHolder?.ToggleEnable(enable);

            EyeHolder?.ToggleEnable(enable);
            LeftEyeHolder?.ToggleEnable(enable);
            RightEyeHolder?.ToggleEnable(enable);

            HeadHolder?.ToggleEnable(enable);
            FaceHolder?.ToggleEnable(enable);
        }
    }
}
