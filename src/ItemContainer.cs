/*
 * Holds a stack of item prefabs that come out one per bash, each paired with a spawn point it
 * moves toward. When the stack empties, it swaps the body texture to the destroyed image and plays
 * the break sound.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class ItemContainer : MonoBehaviour
{
    public List<GameObject> items;
    public List<GameObject> spawnPoints;
    public GameObject body;
    public Texture2D destroyedImage;
    public AudioClip breakSfx;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BashContainer()
    {
        if (items.Count > 0)
        {
            // Takes the last item and the last spawn point together, so both lists must be the
            // same length. The spawn happens one unit above the container.
            var item = Instantiate(items[items.Count - 1], new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), items.Last().transform.rotation);
            item.GetComponent<Item>().spawnPoint = spawnPoints.Last();
            item.GetComponent<Item>().SpawnItem();
            spawnPoints.RemoveAt(spawnPoints.Count - 1);
            items.RemoveAt(items.Count - 1);
            transform.DOShakePosition(0.3f, 0.1f, 20, 45f);

            // The break sound plays only on the bash that removes the final item.
            if(items.Count == 0 && breakSfx != null)
            {
                AudioSource.PlayClipAtPoint(breakSfx, transform.position);
            }
        }

        // This also runs on bashes after the container is already empty, reapplying the destroyed
        // texture and shaking each time.
        if(items.Count == 0)
        {
            body.GetComponent<MeshRenderer>().material.mainTexture = destroyedImage;
            transform.DOShakePosition(0.3f, 0.1f, 20, 45f);
        }
    }
}
