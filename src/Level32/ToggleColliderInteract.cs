/*
 * After the base interaction logic, sets the collider's enabled state to _enable; it sets rather
 * than flips the state, so repeated interactions leave it unchanged.
 */
using System.Collections;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level13.Common.Interact
{
	/// <summary>
	/// 切换碰撞体状态的交互类型，可以用于简单的隐藏/显示的交互经行
	/// </summary>
    public class ToggleColliderInteract : InteractBase
    {
        [SerializeField] private Collider2D _collider2D;
        [SerializeField] private bool _enable = true;
        
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            
            _collider2D.enabled = _enable;
        }
    }
}
