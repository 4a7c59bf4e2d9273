/*
 * Gives each image the sprite at the same index, stopping at the shorter of the two arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageCollection : MonoBehaviour
{
    public Image[] images;

    public void ApplySpriteCollection(Sprite[] sprites, float[] timings)
    {
        for (int i = 0; i < images.Length && i < sprites.Length; i++)
        {
            images[i].sprite = sprites[i];
        }
    }
}
