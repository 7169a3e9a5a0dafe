// Stand-in of the Unity engine (not Unity's code): the UI components and an empty SceneManager.
// Only what src/ and example/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    public class Image : Behaviour
    {
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>Filled by the scene, invoked by the host; an exception is printed.</summary>
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (var call in listeners)
                    try { call(); }
                    catch (Exception e) { Console.WriteLine(e); }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
