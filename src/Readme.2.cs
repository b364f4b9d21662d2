using UnityEngine;

// This class stores our Readme info so it can persist across script compilation.
public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    /// <summary>
    /// Serializable so the sections are stored in the asset.
    /// </summary>
    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
