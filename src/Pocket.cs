/*
 * Shows one inventory slot. The background switches between the empty and full sprites and the
 * item image shows only while full. AddItem sets the state from a sprite and redraws, and Start
 * draws the initial state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pocket : MonoBehaviour
{
    public Sprite emptyImage;
    public Sprite fullImage;
    public Image inventoryImage;
    [System.NonSerialized]
    public bool full;

    // Start is called before the first frame update
    void Start()
    {
        UpdatePocket();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdatePocket()
    {
        if(full)
        {
            GetComponent<Image>().sprite = fullImage;
        }
        else
        {
            GetComponent<Image>().sprite = emptyImage;
            // The item image is hidden only in the empty branch. Showing it is left to AddItem.
            inventoryImage.enabled = false;
        }
    }

    public void AddItem(Sprite image)
    {
        // A missing sprite empties the slot, so passing null is how a slot is cleared.
        if(image)
        {
            full = true;

            inventoryImage.sprite = image;
            inventoryImage.enabled = true;
        }
        else
        {
            full = false;
            inventoryImage.sprite = null;
        }

        UpdatePocket();
    }
}
