/*
 * Shows a level's earned stars in a selector entry. SetStars looks up the children Star1 to Star3
 * again on every call and gives the first num of them the full-star texture. A num above three is
 * capped by the break. Stars past num keep whatever texture they already had.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectStars : MonoBehaviour
{
    public List<RawImage> Stars;
    public Texture2D FullStar;

    public void SetStars (int num)
    {
        Stars.Clear();
        Stars.Add(gameObject.transform.Find("Star1").GetComponent<RawImage>());
        Stars.Add(gameObject.transform.Find("Star2").GetComponent<RawImage>());
        Stars.Add(gameObject.transform.Find("Star3").GetComponent<RawImage>());

        if(num == 0)
        {
            return;
        }

        for (int i = 0; i < (num); i++)
        {
            if(i >= Stars.Count)
            {
                break;
            }
            Stars[i].texture = FullStar;
        }
    }
}
