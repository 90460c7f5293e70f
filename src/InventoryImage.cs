/*
 * Sets the sprite shown by a UI Image, clearing it to null when given no sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryImage : MonoBehaviour
{
    public Image inventoryImage;

    public void setImage(Sprite image)
    {
        if (image)
        {
            inventoryImage.sprite = image;
        }
        else
        {
            inventoryImage.sprite = null;
        }
    }
}
