/*
 * Runs a three-phase coroutine: it starts every pre-interact child and waits until all of them
 * report Finished, then runs the overridable DoMyInteractLogic, then does the same for the
 * post-interact children, and finally invokes an optional callback. Subclasses add behaviour by
 * overriding DoMyInteractLogic, DoMyStopInteractLogic and ResetState. The state field records the
 * active phase, which StopInteract uses to decide what to cancel. Initialize passes down through
 * the pre and post lists, and Awake calls it when _initializeOnAwake is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class InteractBase : MonoBehaviour
    {
        /// <summary>
        /// Phases in the order InteractCoroutine enters them; parents wait for their children to
        /// reach Finished.
        /// </summary>
        public enum InteractState
        {
            Ready,
            PreInteract,
            Interacting,
            PostInteract,
            Finished,
        }

        [SerializeField] private bool _initializeOnAwake = true;

        [SerializeField] private List<InteractBase> _preInteracts;

        [SerializeField] private List<InteractBase> _postInteracts;

        [SerializeField] private bool _resetOnStart;

        /// <summary>
        /// Starts at Ready, the enum default; after a complete run it stays Finished until
        /// StopInteract sets Ready.
        /// </summary>
        private InteractState _state;

        public InteractState CurrentState => _state;



        public List<InteractBase> PostInteracts => _postInteracts;

        /// <summary>
        /// Write-only setter used for every phase change, so each transition is logged with the
        /// object's name.
        /// </summary>
        private InteractState _currentState
        {
            set
            {
                _state = value;
                UnityEngine.Debug.Log($"{gameObject.name} state change to {_state}");
            }
        }

        /// <summary>
        /// Non-null while a run is in progress; StartInteract ignores calls while it is set, so one
        /// object never runs two overlapping interactions.
        /// </summary>
        private Coroutine _interactCoroutine;

        /// <summary>
        /// Recursive: each child initializes its own children, so calling this on a root
        /// initializes the whole tree. Awake passes null data.
        /// </summary>
        public virtual void Initialize(object data)
        {
            _preInteracts.ForEach(interact => interact.Initialize(data));
            _postInteracts.ForEach(interact => interact.Initialize(data));
        }

        /// <summary>
        /// Stops the coroutine, then cancels only the current phase's work: the children of the
        /// active list, or the subclass stop hook. A child that already reached Finished only
        /// returns to Ready.
        /// </summary>
        public void StopInteract()
        {
            if (_interactCoroutine != null)
            {
                StopCoroutine(_interactCoroutine);
                _interactCoroutine = null;
            }

            if (_state == InteractState.PreInteract)
            {
                _preInteracts.ForEach(interact => interact.StopInteract());
            }
            else if (_state == InteractState.PostInteract)
            {
                _postInteracts.ForEach(interact => interact.StopInteract());
            }
            else if (_state == InteractState.Interacting)
            {
                DoMyStopInteractLogic();
            }

            // Always ends at Ready, even when nothing was running.
            _currentState = InteractState.Ready;
        }

        protected virtual void DoMyStopInteractLogic()
        {
        }

        /// <summary>
        /// The base body only optionally calls ResetState; overrides yield it first, so the reset
        /// happens before their own work.
        /// </summary>
        protected virtual IEnumerator DoMyInteractLogic()
        {
            if (_resetOnStart)
            {
                ResetState();
            }

            yield break;
        }

        protected virtual void ResetState()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// A second call during an active run does nothing, and its callback is dropped.
        /// </summary>
        public void StartInteract(Action callback = null)
        {
            UnityEngine.Debug.Log($"interact {gameObject.name} start interact");

            if (_interactCoroutine == null)
            {
                _interactCoroutine = StartCoroutine(InteractCoroutine(callback));
            }
        }

        private IEnumerator InteractCoroutine(Action callback)
        {
            _currentState = InteractState.PreInteract;

            yield return PreInteract();

            _currentState = InteractState.Interacting;

            yield return DoMyInteractLogic();

            _currentState = InteractState.PostInteract;

            yield return PostInteract();

            _currentState = InteractState.Finished;

            // Cleared before the callback runs, so the callback may call StartInteract and begin a
            // new run.
            _interactCoroutine = null;

            callback?.Invoke();
        }

        /// <summary>
        /// Starts all children at once, so they run in parallel; a child that is already running
        /// keeps its current run.
        /// </summary>
        private IEnumerator PreInteract()
        {
            foreach (var preInteract in _preInteracts)
            {
                preInteract.StartInteract();
            }

            // With an empty list, All returns true and this phase ends without depending on any
            // child.
            yield return new WaitUntil(() => _preInteracts.All(interact => interact.CurrentState == InteractState.Finished));
        }

        private IEnumerator PostInteract()
        {
            foreach (var postInteract in _postInteracts)
            {
                postInteract.StartInteract();
            }

            yield return new WaitUntil(() => _postInteracts.All(interact => interact.CurrentState == InteractState.Finished));
        }

        protected virtual void Awake()
        {
            if (_initializeOnAwake)
            {
                Initialize(null);
            }
        }

        protected virtual void Start()
        {
        }
    }
}
