// Stand-in for the Spine runtime's skeleton model: skeleton data (slots, bones, skins, animations), and a skeleton's slots with colour and attachment.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class SkeletonData
    {
        internal readonly List<SlotData> slots = new List<SlotData>();
        internal readonly List<string> bones = new List<string>();
        internal readonly List<Skin> skins = new List<Skin>();
        internal readonly List<Animation> animations = new List<Animation>();
        public string Name { get; internal set; }

        /// <summary>
        /// A null name finds nothing here, or finds a slot whose name is null. The Spine runtime
        /// throws ArgumentNullException for a null slot name instead.
        /// </summary>
        public SlotData FindSlot(string slotName) { return slots.Find(s => s.Name == slotName); }
        public Skin FindSkin(string skinName) { return skins.Find(s => s.Name == skinName); }
        public Animation FindAnimation(string animationName) { return animations.Find(a => a.Name == animationName); }
    }

    public class SlotData
    {
        public int Index { get; internal set; }
        public string Name { get; internal set; }
        public string AttachmentName { get; internal set; }
        public override string ToString() { return Name; }
    }

    public class Skin
    {
        internal readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();
        public string Name { get; internal set; }
        public Attachment GetAttachment(int slotIndex, string name)
        {
            return name != null && attachments.TryGetValue((slotIndex, name), out var a) ? a : null;
        }
        public override string ToString() { return Name; }
    }

    // An attachment is art; here it keeps its name and, once remapped, the sprite it shows.
    public class Attachment
    {
        public string Name { get; internal set; }
        public Sprite Sprite { get; internal set; }
        internal Attachment(string name, Sprite sprite = null) { Name = name; Sprite = sprite; }
        public override string ToString() { return Name; }
    }

    public class Animation
    {
        public string Name { get; internal set; }
        public float Duration { get; internal set; }
        public override string ToString() { return Name; }
    }

    // Bones do not move, rotate or scale here: a bone stays where the host put it, in the skeleton's local space.
    public class Bone
    {
        public string Name { get; internal set; }
        public float X, Y;
        public override string ToString() { return Name; }
    }

    public class Slot
    {
        public SlotData Data { get; internal set; }
        public float R = 1, G = 1, B = 1, A = 1;
        public Attachment Attachment { get; set; }

        public void SetColor(Color color) { R = color.r; G = color.g; B = color.b; A = color.a; }
        public override string ToString() { return Data.Name; }
    }

    public class Skeleton
    {
        readonly List<Slot> m_Slots = new List<Slot>();
        readonly List<Bone> m_Bones = new List<Bone>();
        public SkeletonData Data { get; }

        public Skeleton(SkeletonData data)
        {
            Data = data;
            var setup = data.FindSkin("default");
            foreach (var sd in data.slots)
                m_Slots.Add(new Slot { Data = sd, Attachment = setup?.GetAttachment(sd.Index, sd.AttachmentName) });
            foreach (var b in data.bones) m_Bones.Add(new Bone { Name = b });
        }

        /// <summary>
        /// As with SkeletonData.FindSlot, a null name here returns null or a match rather than
        /// throwing ArgumentNullException as the Spine runtime does.
        /// </summary>
        public Slot FindSlot(string slotName) { return m_Slots.Find(s => s.Data.Name == slotName); }
        public Bone FindBone(string boneName) { return m_Bones.Find(b => b.Name == boneName); }
    }
}
