// Stands in for the Unity engine: the UI, event, scene and audio members that the game's scripts
// call, not a rebuilt engine.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable = true;

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// A click from the host: while the button is shown and interactable it becomes the
        /// selected object and its listeners are called.
        /// </summary>
        public void Press()
        {
            if (interactable && gameObject.activeSelf)
            {
                EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
                onClick.Invoke();
            }
        }

        internal override Component Clone()
        {
            Button copy = (Button)base.Clone();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Ends the running scene and tells the host which scene was asked for.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Player.loadedScene = sceneName;
        }
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// In seconds.
        /// </summary>
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays nothing aloud: it prints the name of each clip it is asked to play.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            System.Console.WriteLine("sound: " + clip.name);
        }
    }
}
