/*
 * Holds the HUD images and mirrors the player's inventory into pocket slots, with UpdateInventory
 * giving each Pocket the sprite at its own index.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public Image inventoryImageFrame;
    public Image vinjete;
    public Image blackOverlay;
    public Image deathOverlay;
    public float spaceBetweenFrames;
    public GameObject player;
    public List<Image> inventoryPockets;
    public List<Sprite> inventoryImagesOuter;
    private int maxInventoryItems;

    // Start is called before the first frame update
    void Start()
    {
        maxInventoryItems = player.GetComponent<Inventory>().maxInventoryItems;
    }

    public void UpdateInventory(List<Sprite> itemList)
    {
        for (int i = 0; i < inventoryPockets.Count; i++)
        {
            Sprite s;
            // Pockets past the end of the list get null. With 3 pockets and 2 sprites, pocket 2 is
            // emptied, and sprites beyond the pocket count are never shown.
            if (itemList.Count > i)
                s = itemList[i];
            else
                s = null;
            
            inventoryPockets[i].GetComponent<Pocket>().AddItem(s);
        }
    }
}
