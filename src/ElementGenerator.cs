/*
 * Drops element tiles onto the board. Awake gathers the column spawn points and the tile sprites
 * from two holders, StartGenerating drops six tiles down each of the first six columns, and
 * EndGenerating stops the drops and destroys every tile. GameController also runs GenerateElements
 * to refill emptied columns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElementGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject ElementsTemplate;
    [SerializeField]
    private Transform spawnerHolder, elementParent, imagesHolder;
    public List<Transform> columnSpawners = new List<Transform>();
    private List<Sprite> elementSprites = new List<Sprite>();


    void Awake()
    {
        foreach (Transform child in spawnerHolder)
        {
            columnSpawners.Add(child);
        }

        foreach (Transform image in imagesHolder)
        {
            elementSprites.Add(image.GetComponent<SpriteRenderer>().sprite);
        }
    }

    public void StartGenerating()
    {

        // Six columns of six tiles give the 36 tiles that GameController waits for before allowing
        // swaps.
        for (int i = 0; i < 6; i++)
        {
            StartCoroutine(GenerateElements(columnSpawners[i].position, 6));
        }
    }

    public void EndGenerating()
    {
        StopAllCoroutines();

        foreach (Transform child in elementParent)
        {
            Destroy(child.gameObject);
        }
    }
    public IEnumerator GenerateElements(Vector3 spawnPoint, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            var element = Instantiate(ElementsTemplate, spawnPoint, Quaternion.identity);
            element.GetComponent<Rigidbody2D>().isKinematic = false;
            element.transform.SetParent(elementParent);
            element.layer = 8;
            int rand = Random.Range(0, 6);
            element.GetComponent<SpriteRenderer>().sprite = elementSprites[rand];
            // The name, "1" to "6", is the tile's element as CheckElement reads it and the value
            // that CheckGrid compares.
            element.name = (rand + 1).ToString();
            // Tiles in one column drop half a second apart, so the sixth appears 2.5 seconds after
            // the first.
            yield return new WaitForSeconds(0.5f);
        }
    }
}
