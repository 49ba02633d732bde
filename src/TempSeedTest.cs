using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a seed menu with four entries built from one Seed that points at wheatObject.
/// </summary>
public class TempSeedTest : MonoBehaviour
{
    public GameObject buttonPrefab;
    UISeedButtons testButtons;
    List<Seed> seeds;
    public Crop wheatObject;

    // Start is called before the first frame update
    void Start()
    {
        testButtons = new UISeedButtons();
        testButtons.parent = gameObject;
        testButtons.buttonPrefab = buttonPrefab;
        seeds = new List<Seed>();
        Seed seed = new Seed();
        seed.crop = wheatObject;
        seeds.Add(seed);
        seeds.Add(seed);
        seeds.Add(seed);
        seeds.Add(seed);
        testButtons.PopulateSeedMenu(seeds);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
