/*
 * One star on the results panel. Activate shows the full-star sprite, fires the "In" animation,
 * posts a sound chosen by starNum, and sets activated. An index outside 0 to 2 posts no sound.
 * GameOverPopup reads activated so each star fires only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStar : MonoBehaviour
{
    public Sprite FullStar;
    public bool activated = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Activate(uint starNum)
    {
        gameObject.GetComponent<Image>().sprite = FullStar;
        gameObject.GetComponent<Animator>().SetTrigger("In");
        switch(starNum)
        {
            case 0:
                AkSoundEngine.PostEvent("Play_Star1", this.gameObject);
                break;
            case 1:
                AkSoundEngine.PostEvent("Play_Star2", this.gameObject);
                break;
            case 2:
                AkSoundEngine.PostEvent("Play_Star3", this.gameObject);
                break;
        }
        activated = true;
    }
}
