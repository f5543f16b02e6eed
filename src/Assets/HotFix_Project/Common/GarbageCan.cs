/*
 * Deletes items dropped on this object's required AttachArea2D. When an item finishes attaching,
 * its drag is disabled and it shrinks to zero over half a second. The tween then destroys the item
 * and removes its saved transform data.
 */
using DG.Tweening;

namespace HotFix.Common
{
    /// <summary>
    /// 垃圾桶
    /// 对指定AttachArea2D贴纸才进行相关操作(删除，播动画等相关操作).
    /// </summary>
    [UnityEngine.RequireComponent(typeof(MainApp.Script.Drag2D.AttachArea2D))]
    public class GarbageCan : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// 目标垃圾桶AttachArea2D  结合DragArea2D 和 DragItem2D 来使用
        /// </summary>
        private MainApp.Script.Drag2D.AttachArea2D _attachArea;

        private void Awake()
        {
            _attachArea = GetComponent<MainApp.Script.Drag2D.AttachArea2D>();
            _attachArea.OnAttachItemFinishAttachEvent += OnAttachItemFinishAttach;
        }

        /// <summary>
        /// Holds every shrink tween so OnDestroy can stop them; entries are never removed.
        /// </summary>
        private System.Collections.Generic.List<DG.Tweening.Tweener> _tweeners = new System.Collections.Generic.List<DG.Tweening.Tweener>();

        /// <summary>
        /// Object.Destroy takes effect later in the frame, so the transform is still valid for the
        /// save-data call after it.
        /// </summary>
        private void OnAttachItemFinishAttach(MainApp.Script.Drag2D.AttachItem2D attachItem)
        {
            // 禁用被抓取的贴纸
            attachItem.DragParent.Drag.enabled = false;
            // 播放贴纸删除的相关动画及操作，并销毁自身
            _tweeners.Add(attachItem.DragParent.transform.DOScale(UnityEngine.Vector3.zero, 0.5f).SetEase(DG.Tweening.Ease.InOutQuad).OnComplete(() =>
            {
                // 销毁
                UnityEngine.Object.Destroy(attachItem.DragParent.gameObject);
                // Note: 通知清除保存的GameObject Transform数据
                MAINAPP.RoomSaveManager.Instance.DeleteObjectTransformData(attachItem.DragParent.transform);
            }));
        }

        /// <summary>
        /// Killing without completing skips OnComplete, so items still shrinking stay part-scaled
        /// and are neither destroyed nor cleared from save data.
        /// </summary>
        private void OnDestroy()
        {
            for (int i = 0; i < _tweeners.Count; i++)
            {
                _tweeners[i]?.Kill();
            }
        }
    }
}
