// Stand-in for Spine.Unity.AttachmentTools: an attachment's copy that shows another sprite.
using UnityEngine;

namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial, bool premultiplyAlpha = true,
            bool cloneMeshAsLinked = true, bool useOriginalRegionSize = false, bool pivotShiftsMeshUVCoords = true, bool useOriginalRegionScale = false,
            TextureFormat pmaCloneTextureFormat = TextureFormat.RGBA32, bool pmaCloneMipmaps = false)
        {
            // Every argument but the sprite is ignored here, unlike Spine's, which applies the
            // material and the flags.
            return new Attachment(o.Name, sprite);
        }
    }
}
