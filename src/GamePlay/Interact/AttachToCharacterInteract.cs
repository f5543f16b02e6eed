/*
 * Makes _targetItem follow a bone of _skeletonGraphic when the interaction runs, reusing a
 * BoneFollowerGraphic already on the item or adding one. The base interaction logic is started as
 * its own coroutine, so this one does not wait for it and ends in the same frame.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class AttachToCharacterInteract : InteractBase
    {

        [SerializeField]
        private SkeletonGraphic _skeletonGraphic;
        
        [SerializeField]
        private string _attachSlotName;

        [SerializeField]
        private Transform _targetItem;

        protected override IEnumerator DoMyInteractLogic()
        {
            StartCoroutine(base.DoMyInteractLogic());

            BoneFollowerGraphic boneFollower = _targetItem.GetComponent<BoneFollowerGraphic>();
            if (boneFollower == null)
            {
                boneFollower = _targetItem.gameObject.AddComponent<BoneFollowerGraphic>();
            }

            boneFollower.followBoneRotation = false;
            boneFollower.followLocalScale = false;
            boneFollower.followLocalScale = true;
            boneFollower.skeletonGraphic = _skeletonGraphic;
            if (!string.IsNullOrEmpty(_attachSlotName))
            {
                // An empty _attachSlotName leaves whatever boneName the follower already had.
                boneFollower.boneName = _attachSlotName;
            }
            yield break;
        }
    }
}
