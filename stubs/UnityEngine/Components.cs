// A plain stand-in for the Unity engine: the components and assets that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    /// <summary>
    /// Components here only hold values; nothing is drawn.
    /// </summary>
    public abstract class Renderer : Component {
        public abstract Bounds bounds { get; }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;

        /// <summary>
        /// Ignores the transform's scale, which Unity's world-space bounds take in.
        /// </summary>
        public override Bounds bounds {
            get { return new Bounds(transform.position, sprite == null ? Vector3.zero : sprite.size); }
        }
    }

    public class Sprite : Object {
        internal Vector2 size;
    }

    public class Animator : Component {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) {
            bools[name] = value;
        }

        public bool GetBool(string name) {
            return bools.GetValueOrDefault(name);
        }

        // For the host's view: the names of the parameters that are true.
        public IEnumerable<string> trueBools {
            get { return bools.Where(b => b.Value).Select(b => b.Key); }
        }

        internal override Component Copy() {
            Animator copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class AnimationClip : Object {
        public float length;
    }

    public class AudioSource : Component {
        public AudioClip clip;

        // The loudspeaker's stand-in: the clip's name on stdout.
        public void Play() {
            if (clip != null) {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }

    public class AudioClip : Object {
        public float length { get; internal set; }
    }

    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
    }

    public class Collider2D : Component {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
    }

    public class Grid : Component {
    }
}

namespace UnityEngine.Tilemaps {

    public class Tilemap : Component {
        // Set by the scene, as the painted cells would give it.
        public BoundsInt cellBounds;
    }
}

namespace UnityEngine.UI {

    public class Text : Component {
        public string text = "";
        public Color color = new Color(0, 0, 0, 1);
    }

    public class Image : Component {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent {
            private List<Action> listeners = new List<Action>();

            public void AddListener(Action call) {
                listeners.Add(call);
            }

            public void Invoke() {
                foreach (Action call in listeners.ToList()) {
                    call();
                }
            }

            internal ButtonClickedEvent Copy() {
                // Listeners added at run time are copied too, while Unity's Instantiate copies
                // only persistent listeners.
                return new ButtonClickedEvent { listeners = listeners.ToList() };
            }
        }

        internal override Component Copy() {
            Button copy = (Button)base.Copy();
            copy.onClick = onClick.Copy();
            return copy;
        }
    }

    public class Slider : Component {
        /// <summary>
        /// The value is not clamped, while Unity's Slider keeps it between minValue and maxValue.
        /// </summary>
        public float value;
    }
}
