using UnityEngine;

public class TileMapTester : MonoBehaviour
{
    public GameObject TilePrefab;
    private TileMap testMap;

    // Start is called before the first frame update
    void Start()
    {
        // Builds a 3 by 3 grid, which also becomes TileMap's static instance.
        testMap = new TileMap(3, TilePrefab);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
