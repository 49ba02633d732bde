using UnityEngine;

public class TileMapTester : MonoBehaviour
{
    private TileMap testMap;

    // Start is called before the first frame update
    void Start()
    {
        testMap = new TileMap(3);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
