/*
 * At start, moves the top anchor of every child sprite by the screen's height-to-width ratio minus
 * 1.333, times offset. It then sets the bottom anchor from the new top so each sprite keeps its
 * height.
 */
using UnityEngine;

public class UICloud : MonoBehaviour {

    public float offset = 360;

    // Use this for initialization
    void Start()
    {
        UISprite[] sprites = this.GetComponentsInChildren<UISprite>();
        float aspect = (float)Screen.height / (float)Screen.width;
        foreach (var sprite in sprites)
        {
            // Example: a 1920x1080 screen (width 1920, height 1080) gives aspect 0.5625. (0.5625 -
            // 1.333) * 360 ≈ -277.4, and the int cast truncates that to -277.
            sprite.topAnchor.absolute = sprite.topAnchor.absolute + (int)((aspect - 1.333) * offset);
            // Uses the top value just updated, so the distance between top and bottom stays equal
            // to the sprite's height.
            sprite.bottomAnchor.absolute = sprite.topAnchor.absolute - sprite.height;
        }
    }
}
