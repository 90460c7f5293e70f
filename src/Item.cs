using DG.Tweening;
using UnityEngine;

public class Item : MonoBehaviour
{
    public Sprite itemPicture;
    public Texture2D itemTexture;
    [System.NonSerialized]
    public GameObject spawnPoint;
    [System.NonSerialized]
    public bool thrown;
    [System.NonSerialized]
    public bool pickedUp;

    /// <summary>
    /// Moves the item, instantiated just above its container, onto its spawn point.
    /// </summary>
    public void SpawnItem()
    {
        transform.DOMove(spawnPoint.transform.position, 0.3f);
    }

    /// <summary>
    /// Flies to the fireplace (the spawn point), landing as the fire's woosh plays 0.2 seconds
    /// later; the fire gains health as it lands and the item is gone.
    /// </summary>
    public void Throw()
    {
        transform.DOMove(spawnPoint.transform.position, 0.2f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            spawnPoint.GetComponent<Fire>().AddHealth();
            Destroy(gameObject);
        });
    }

    public void SetTexture(Texture2D texture)
    {
        GetComponent<MeshRenderer>().material.mainTexture = texture;
    }

    public void OnPicked()
    {
        pickedUp = true;
        Destroy(gameObject);
    }
}
