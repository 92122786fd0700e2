// Stand-in for NGUI (not NGUI's code): small working replacements for the widgets the game calls.
using UnityEngine;

/// <summary>Base of the drawable widgets; only keeps the values the game sets.</summary>
public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

/// <summary>A button; setting normalSprite also changes the sprite on the same object, if any.</summary>
public class UIButton : MonoBehaviour
{
    string mNormalSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }
}

/// <summary>The UI's camera and its current touch.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static Camera mainCamera;
    public static MouseOrTouch currentTouch;
}

public static class Localization
{
    public static string language { get; set; } = "English";

    /// <summary>The game ships no texts, so every key is shown as itself.</summary>
    public static string Get(string key)
    {
        return key;
    }
}
