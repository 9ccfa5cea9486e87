// Stand-in for Unity's UI, which is not rebuilt here: a picture is its sprite's name, a text its string, and a
// button the action that the host calls when the player presses it.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public Action onClick;
    }
}
