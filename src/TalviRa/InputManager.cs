/*
 * A lazily created singleton dispatches mouse movement and key presses and releases to registered
 * callbacks, filtered by a bit mask of active input layers. Each HandleInput clears the
 * all-consumed flag and sends one mouse event if the pointer moved. It then sends a Pressed or
 * Released event for each key that changed this frame, to listeners in registration order. A
 * callback stops further delivery by setting InputActionConsumed for the current event or
 * AllInputConsumed for the rest of the dispatch. Registrations and removals are queued and applied
 * only after dispatch, so the listener list is not changed while it is iterated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalviRa
{
    public partial class InputManager
    {
        /// <summary>
        /// Replaces the whole mask. A listener is reached when its Layer shares a bit with this
        /// mask.
        /// </summary>
        public static InputLayer ActiveLayer
        {
            get
            {
                Initialize();

                return instance.activeLayers;
            }
            set
            {
                Initialize();

                instance.activeLayers = value;

                if (AutoConsumeOnLayerChange == true)
                    InputManager.AllInputConsumed = true;
            }
        }
        /// <summary>
        /// Cleared before each event is sent; a callback sets it to keep that event from later
        /// listeners.
        /// </summary>
        public static bool InputActionConsumed
        {
            get
            {
                Initialize();
                return instance.inputActionConsumed;
            }
            set
            {
                Initialize();
                instance.inputActionConsumed = value;
            }
        }
        /// <summary>
        /// Cleared at the start of HandleInput; once set, the remaining mouse and key dispatch of
        /// that call stops.
        /// </summary>
        public static bool AllInputConsumed 
        {
            get
            {
                Initialize();
                return instance.allInputConsumed;
            }
            set
            {
                Initialize();
                instance.allInputConsumed = value;
            }
        }
        /// <summary>
        /// True by default. While it is true, every change to the active layers sets
        /// AllInputConsumed, so a change made inside a callback ends that dispatch, and a change
        /// made between frames is cleared by the next HandleInput.
        /// </summary>
        public static bool AutoConsumeOnLayerChange
        {
            get
            {
                Initialize();
                return instance.autoConsume;
            }
            set
            {
                Initialize();
                instance.autoConsume = value;
            }
        }

        /// <summary>
        /// Registration sets only one of the two callbacks, which decides whether the listener gets
        /// key or mouse events.
        /// </summary>
        private struct InputListener
        {
            public InputEvent KeyCallback;
            public MouseMovement MouseCallback;
            public InputLayer Layer;

            public InputListener(InputEvent keyCallback, InputLayer layer)
                : this(keyCallback, null, layer)
            {
                if (keyCallback == null)
                    throw new ArgumentNullException("keyCallback", "keyCallback is null.");
            }

            public InputListener(MouseMovement mouseCallback, InputLayer layer)
                : this(null, mouseCallback, layer)
            {
                if (mouseCallback == null)
                    throw new ArgumentNullException("mouseCallback", "mouseCallback is null.");
            }

            private InputListener(InputEvent keyCallback, MouseMovement mouseCallback, InputLayer layer)
            {
                this.KeyCallback = keyCallback;
                this.MouseCallback = mouseCallback;
                this.Layer = layer;
            }
        }

        List<InputListener> listeners;
        List<InputListener> bufferedAdd;
        List<InputListener> bufferedRemove;
        /// <summary>
        /// Every KeyCode value, collected once at construction and scanned every frame.
        /// </summary>
        readonly KeyCode[] keyValues;
        InputLayer activeLayers;
        /// <summary>
        /// Pointer position at the end of the last mouse dispatch, used to compute the movement.
        /// </summary>
        Vector3 lastMousePosition;
        bool autoConsume = true;
        bool allInputConsumed;
        bool inputActionConsumed;

        static InputManager instance;




        private InputManager()
        {
            listeners = new List<InputListener>();
            bufferedAdd = new List<InputListener>();
            bufferedRemove = new List<InputListener>();

            activeLayers = InputLayer.NullLayer;

            allInputConsumed = false;
            inputActionConsumed = false;

            // Starting from the current pointer position keeps the first frame from reporting a
            // jump from the origin.
            lastMousePosition = Input.mousePosition;

            // Enum.GetValues returns an untyped Array, so each value is copied out with a cast.
            Array allKeys = Enum.GetValues(typeof(KeyCode));
            keyValues = new KeyCode[allKeys.Length];
            for (int i = 0; i < keyValues.Length; i++)
                keyValues[i] = (KeyCode)allKeys.GetValue(i);
        }

        /// <summary>
        /// Every public member calls this first, so the instance exists on first use; Reset
        /// replaces it.
        /// </summary>
        static void Initialize()
        {
            if (instance == null)
                instance = new InputManager();
        }

        public static void Register(InputEvent target, InputLayer layer)
        {
            if (target == null)
                throw new ArgumentNullException("target", "target is null.");

            Initialize();

            // Queued: the listener joins at the end of the next HandleInput, so its first events
            // come in the dispatch after that.
            instance.bufferedAdd.Add(new InputListener(target, layer));
        }

        public static void Register(MouseMovement target, InputLayer layer)
        {
            if (target == null)
                throw new ArgumentNullException("target", "target is null.");

            Initialize();

            instance.bufferedAdd.Add(new InputListener(target, layer));
        }

        public static void Unregister(InputEvent target)
        {
            if (target == null)
                throw new ArgumentNullException("target", "target is null.");

            Initialize();

            // Also queued, so a callback unregistered during dispatch still receives the rest of
            // that frame's events.
            instance.bufferedRemove.Add(new InputListener(target, InputLayer.AllLayers));
        }

        public static void Unregister(MouseMovement target)
        {
            if (target == null)
                throw new ArgumentNullException("target", "target is null.");

            Initialize();

            instance.bufferedRemove.Add(new InputListener(target, InputLayer.AllLayers));
        }

        /// <summary>
        /// Bitwise OR keeps the other active layers on.
        /// </summary>
        public static void AddActiveLayer(InputLayer layer)
        {
            Initialize();

            instance.activeLayers |= layer;

            if (AutoConsumeOnLayerChange == true)
                InputManager.AllInputConsumed = true;
        }

        /// <summary>
        /// Clears only this layer's bits.
        /// </summary>
        public static void RemoveActiveLayer(InputLayer layer)
        {
            Initialize();

            instance.activeLayers &= ~layer;

            if (AutoConsumeOnLayerChange == true)
                InputManager.AllInputConsumed = true;
        }

        /// <summary>
        /// Called once per frame from InputManagerComponent.LateUpdate; events are sent before
        /// queued listener changes are applied.
        /// </summary>
        public static void HandleInput()
        {
            Initialize();

            InputManager.AllInputConsumed = false;

            instance.CheckInput();
            instance.ApplyBuffered();
        }

        /// <summary>
        /// Drops all listeners, queued changes and layer state, and restores auto-consume, by
        /// building a fresh instance.
        /// </summary>
        public static void Reset()
        {
            instance = null;
            Initialize();
        }

        private void ApplyBuffered()
        {
            // Adds go in before the removal pass, so that pass also sees listeners registered
            // since the last dispatch.
            listeners.AddRange(bufferedAdd);

            if (bufferedRemove.Count > 0)
                listeners.RemoveAll(RemoveBufferedPredicate);

            bufferedAdd.Clear();
            bufferedRemove.Clear();
        }

        private void CheckInput()
        {
            // The mouse event goes out before any key event of the frame.
            SendMouseEvent();

            foreach (KeyCode k in keyValues)
            {
                // Checked before each key, so keys later in KeyCode order are skipped once a
                // callback consumes all input or changes layers while auto-consume is on.
                if (InputManager.AllInputConsumed == true)
                    break;

                // A key that goes down and up in the same frame is reported only as Pressed.
                if (Input.GetKeyDown(k) == true)
                    SendKeyEvent(k, KeyAction.Pressed);
                else if (Input.GetKeyUp(k) == true)
                    SendKeyEvent(k, KeyAction.Released);
            }
        }

        private void SendMouseEvent()
        {
            // Reset so that a flag left set by an earlier event doesn't block this one.
            InputManager.InputActionConsumed = false;
            // Example: last (100, 50, 0) and now (103, 50, 0) give a delta of (3, 0, 0); a zero
            // delta sends nothing.
            Vector3 mouseDelta = Input.mousePosition - lastMousePosition;

            if (mouseDelta.sqrMagnitude > 0)
            {
                foreach (InputListener listener in listeners)
                {
                    // Example: active layers 0b0110 reach a listener on 0b0010 but not one on
                    // 0b1000.
                    if ((activeLayers & listener.Layer) == 0
                        || listener.MouseCallback == null)
                        continue;

                    listener.MouseCallback(Input.mousePosition, mouseDelta);

                    if (InputManager.InputActionConsumed == true
                        || InputManager.AllInputConsumed == true)
                        break;
                }
            }

            // Updated even when nobody is listening, so movement during inactive layers isn't
            // delivered later as one large jump.
            lastMousePosition = Input.mousePosition;
        }

        private void SendKeyEvent(KeyCode key, KeyAction action)
        {
            // Each key event starts with a cleared flag, so consuming one key leaves the other
            // keys deliverable.
            InputManager.InputActionConsumed = false;
            foreach (InputListener listener in listeners)
            {
                if ((activeLayers & listener.Layer) == 0
                    || listener.KeyCallback == null)
                    continue;

                listener.KeyCallback(key, action);

                if (InputManager.InputActionConsumed == true
                    || InputManager.AllInputConsumed == true)
                    break;
            }
        }
    }
}
