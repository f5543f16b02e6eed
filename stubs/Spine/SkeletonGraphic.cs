// Stand-in for Spine.Unity's SkeletonDataAsset, SkeletonGraphic and BoneFollowerGraphic: a UI graphic that owns a skeleton and its animation state, advanced each frame; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class AtlasAssetBase : Object
    {
        public Material PrimaryMaterial { get; internal set; }
    }

    // The skeleton file is art and is not here: the host says which slots (with their setup attachment), bones, skins and animations (with durations) it holds.
    public class SkeletonDataAsset : Object
    {
        public AtlasAssetBase[] atlasAssets = new AtlasAssetBase[0];
        SkeletonData m_Data;

        public SkeletonData GetSkeletonData(bool quiet) { return m_Data; }

        public static SkeletonDataAsset Create(string name, IEnumerable<KeyValuePair<string, string>> slots, IEnumerable<string> skins,
            IEnumerable<KeyValuePair<string, float>> animations, IEnumerable<string> bones = null)
        {
            var data = new SkeletonData { Name = name };
            var setup = new Skin { Name = "default" };
            data.skins.Add(setup);
            foreach (var s in slots)
            {
                var sd = new SlotData { Index = data.slots.Count, Name = s.Key, AttachmentName = s.Value };
                data.slots.Add(sd);
                if (s.Value != null) setup.attachments[(sd.Index, s.Value)] = new Attachment(s.Value);
            }
            foreach (var k in skins ?? new string[0]) if (data.FindSkin(k) == null) data.skins.Add(new Skin { Name = k });
            foreach (var a in animations ?? new KeyValuePair<string, float>[0]) data.animations.Add(new Animation { Name = a.Key, Duration = a.Value });
            data.bones.Add("root");
            foreach (var b in bones ?? new string[0]) if (!data.bones.Contains(b)) data.bones.Add(b);
            var atlas = new AtlasAssetBase { name = name + "_Atlas", PrimaryMaterial = new Material(Shader.Find("Spine/SkeletonGraphic")) { name = name + "_Material" } };
            return new SkeletonDataAsset { name = name + "_SkeletonData", m_Data = data, atlasAssets = new[] { atlas } };
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string[] separatorSlotNames = new string[0];
        public readonly List<Slot> separatorSlots = new List<Slot>();
        Skeleton m_Skeleton;
        AnimationState m_State;

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }
        public Skeleton Skeleton { get { Initialize(); return m_Skeleton; } }
        public AnimationState AnimationState { get { Initialize(); return m_State; } }

        void Initialize()
        {
            if (m_Skeleton != null || skeletonDataAsset == null || skeletonDataAsset.GetSkeletonData(false) == null) return;
            m_Skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            m_State = new AnimationState();
            separatorSlots.Clear();
            foreach (var n in separatorSlotNames)
            {
                var slot = m_Skeleton.FindSlot(n);
                if (slot != null) separatorSlots.Add(slot);
            }
        }

        void Awake() { Initialize(); }

        void Update()
        {
            if (m_State != null) m_State.Update(Time.deltaTime);
        }

        // The skeleton has no mesh here, so there are no bounds to match: the rect keeps its size.
        public bool MatchRectTransformWithBounds() { return false; }
    }

    // Puts its transform on the named bone of the skeleton each frame; bones neither rotate nor scale here, so only the position follows.
    public class BoneFollowerGraphic : MonoBehaviour
    {
        public SkeletonGraphic skeletonGraphic;
        public string boneName;
        public bool followBoneRotation = true;
        public bool followLocalScale = false;

        void LateUpdate()
        {
            if (skeletonGraphic == null || skeletonGraphic.Skeleton == null) return;
            var bone = skeletonGraphic.Skeleton.FindBone(boneName);
            if (bone == null) return;
            transform.position = skeletonGraphic.transform.TransformPoint(new Vector3(bone.X, bone.Y, 0f));
        }
    }
}
