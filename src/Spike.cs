/*
 * Spike that starts sunk below ground and springs up once the player has moved more than
 * raiseDistance away from it. Start lowers the rendered child, and Update watches the distance
 * until Raise runs. Entering a NoSpikeZone trigger tweens the Visual child down and then destroys
 * the spike.
 */
using DG.Tweening;
using UnityEngine;

public class Spike : MonoBehaviour
{
    private const float raiseDistance = 0.8f;
    public Texture2D[] textures;
    MeshRenderer rend;

    private bool raised = false;
    private Player player;
    
    public AudioClip[] sfx;
    
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>();
        Plant();
    }

    // Update is called once per frame
    void Update()
    {
        // The raised flag stops this check after the first raise, so Raise runs at most once per
        // spike.
        if (!raised && Vector3.Distance(player.transform.position, transform.position) > raiseDistance) Raise();
    }

    // Lower if no spike zone is triggered
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("NoSpikeZone")) Lower();
    }

    void Plant()
    {
        rend = GetComponentInChildren<MeshRenderer>();
        Vector3 pos = rend.transform.localPosition;
        pos.y = -0.5f;
        rend.transform.localPosition = pos;
    }

    void Raise()
    {
        raised = true;
        rend = GetComponentInChildren<MeshRenderer>();
        // Random.Range with ints excludes its maximum, so the index always falls between 0 and
        // Length minus 1.
        rend.material.mainTexture = textures[Random.Range(0, textures.Length)];
        rend.transform.DOLocalMoveY(0.26f, 0.25f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            transform.Find("Footstep").gameObject.SetActive(false);
        });
        GetComponent<Collider>().enabled = true;

        AudioSource.PlayClipAtPoint(sfx[Random.Range(0, sfx.Length)], transform.position, 0.5f);
    }

    public void Lower()
    {
        transform.Find("Visual").DOLocalMoveY(-0.5f, 1).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
