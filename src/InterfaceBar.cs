/*
 * Shows a value as text and as a horizontal bar whose width scales with value over maxValue,
 * relative to the sprite's starting x scale.
 */
using UnityEngine;

public class InterfaceBar : MonoBehaviour
{
    public TextMesh text;
    public SpriteRenderer sprite;
    /// <summary>
    /// A maxValue of -1 leaves out the "/max" part of the text.
    /// </summary>
    public int value = -1;
    public int maxValue = -1;
    float spriteScaleX = 1;

    void Start()
    {
        if (sprite != null)
            spriteScaleX = sprite.transform.localScale.x;
    }

    void Update()
    {
        if (text != null)
        {
            text.text = value.ToString();
            if (maxValue != -1)
                text.text += "/" + maxValue.ToString();
        }

        if (sprite != null)
        {
            Vector3 scale = sprite.transform.localScale;
            // A zero maxValue collapses the bar instead of dividing by zero. For example, value 7
            // of 14 with a starting scale of 2 gives a scale of 1.
            if (Mathf.Abs(maxValue) > 0.0001f)
            {
                scale.x = spriteScaleX * value / maxValue;
            }
            else
            {
                scale.x = 0;
            }

            sprite.transform.localScale = scale;
        }
    }
}
