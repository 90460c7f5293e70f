/*
 * Holds the player's carried items as two parallel stacks, itemList with sprites for the UI and
 * textureList with textures for thrown objects. It tracks which item, container and fireplace the
 * player currently overlaps through trigger events. On a Fire1 press it picks up an item, bashes a
 * container or throws the newest item into the fireplace, refreshes the UI, and fades the idea
 * icon in whenever an action would have an effect.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// itemList and textureList are always appended and removed together, so equal indices describe
    /// the same item.
    /// </summary>
    public List<Sprite> itemList;
    public List<Texture2D> textureList;
    [System.NonSerialized]
    public GameObject availableItem;
    [System.NonSerialized]
    public GameObject availableContainer;
    [System.NonSerialized]
    public GameObject availableFireplace;

    public GameObject itemPlaceholder;
    public int maxInventoryItems;
    public Canvas UI;
    public GameObject hitContainerParticles;
    public GameObject idea;

    public AudioClip[] hitClips;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The three checks are independent, so one press can pick up, bash and throw in the same
        // frame if the player overlaps all three.
        if (Input.GetButtonDown("Fire1"))
        {
            // Items already thrown or picked up are skipped, so a flying item or one being
            // collected cannot be taken again.
            if (availableItem && !availableItem.GetComponent<Item>().thrown && !availableItem.GetComponent<Item>().pickedUp)
            {
                PickUpItem();
            }

            if (availableContainer)
            {
                BashContainer();
            }

            if (availableFireplace)
            {
                ThrowItem();
            }
        }

        //if the player can break or get items, show idea
        if (availableItem || (availableFireplace && itemList.Count > 0))
        {
            idea.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);
        }
        else if (availableContainer && availableContainer.GetComponent<ItemContainer>().items.Count > 0)
        {
            idea.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);
        }
        //else hide it
        else
        {
            idea.GetComponent<SpriteRenderer>().DOFade(0f, 0.25f);
        }
    }

    public void ThrowItem()
    {
        if (itemList.Count > 0)
        {
            // The thrown object is spawned at the player and aimed at the fireplace through
            // spawnPoint, and it takes the texture of the last picked item.
            var droppedItem = Instantiate(itemPlaceholder, transform.position, itemPlaceholder.transform.rotation);
            droppedItem.GetComponent<Item>().spawnPoint = availableFireplace;
            droppedItem.GetComponent<Item>().Throw();
            droppedItem.GetComponent<Item>().thrown = true;
            droppedItem.GetComponent<Item>().SetTexture(textureList.Last());

            FindObjectOfType<Fire>().OnThrowingItem();
            // Removes from the end of both lists, so items are thrown last in, first out.
            itemList.RemoveAt(itemList.Count - 1);
            textureList.RemoveAt(textureList.Count - 1);

            UI.GetComponent<UI>().UpdateInventory(itemList);
        }
    }

    public void PickUpItem()
    {
        // At maxInventoryItems the pickup is ignored and the item stays in the world.
        if (itemList.Count < maxInventoryItems)
        {
            itemList.Add(availableItem.GetComponent<Item>().itemPicture);
            textureList.Add(availableItem.GetComponent<Item>().itemTexture);

            availableItem.GetComponent<Item>().OnPicked();

            UI.GetComponent<UI>().UpdateInventory(itemList);
        }
    }

    public void BashContainer()
    {
        availableContainer.GetComponent<ItemContainer>().BashContainer();

        // The particle burst keeps the prefab's x and z rotation but turns its yaw to the player's
        // facing angle.
        var angle = FindObjectOfType<PlayerAnimator>().GetDegrees();

        var rotation = hitContainerParticles.transform.rotation;

        var vector = rotation.eulerAngles;
        vector.y = angle;

        Instantiate(hitContainerParticles, transform.position, Quaternion.Euler(vector));
        PlayHitSfx();
    }

    public Texture2D SpriteToTexture(Sprite sprite)
    {
        // Copies the sprite's region out of its atlas into a new texture of the sprite's size, and
        // Apply uploads the pixels.
        var croppedTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
        var pixels = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                (int)sprite.textureRect.y,
                                                (int)sprite.textureRect.width,
                                                (int)sprite.textureRect.height);
        croppedTexture.SetPixels(pixels);
        croppedTexture.Apply();
        
        return croppedTexture;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Item")
        {
            availableItem = other.gameObject;
        }
        if (other.gameObject.tag == "ItemContainer")
        {
            availableContainer = other.gameObject;
        }
        if (other.gameObject.tag == "Fireplace")
        {
            availableFireplace = other.gameObject;
        }
    }

    /// <summary>
    /// Clears the slot for any object of that tag that leaves, even when it is not the one
    /// currently stored.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Item")
        {
            availableItem = null;
        }
        if (other.gameObject.tag == "ItemContainer")
        {
            availableContainer = null;
        }
        if (other.gameObject.tag == "Fireplace")
        {
            availableFireplace = null;
        }
    }

    private void PlayHitSfx()
    {
        var sfx = hitClips[Random.Range(0, hitClips.Length)];
        AudioSource.PlayClipAtPoint(sfx, transform.position, 0.8f);
    }
}
