/*
 * Relays animation or emoji commands, each with an index, to whoever subscribes to
 * OnCharacterCommand. Drag items find it through the 2D trigger collider it requires, then call
 * HandleOnCharacterCommand.
 */
using System;
using UnityEngine;

namespace HotFix.Common
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class CharacterCommandDetector : MonoBehaviour
    {
        public enum CommandType
        {
            PlayAnim,
            PlayEmoji
        }

        private BoxCollider2D _boxCollider2D;

        public event Action<CommandType, int> OnCharacterCommand;

        public void HandleOnCharacterCommand(CommandType commandType, int index)
        {
            OnCharacterCommand?.Invoke(commandType, index);
        }

        private void Awake()
        {
            _boxCollider2D = GetComponent<BoxCollider2D>();
        }
    }
}
