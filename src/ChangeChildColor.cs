/*
 * Tints every renderer-bearing child of a crop model to one color and later restores each child's
 * remembered color. Start collects the children and stores a base color for each in a parallel
 * list. ChangeColor and RevertColor then walk that list. While the sun cycle is running, the base
 * color comes from NextDaySunCycle, which returns its stored pre-cycle color for objects it
 * tracks, instead of the currently shaded material.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeChildColor : MonoBehaviour
{
    private List<GameObject> prefabChildren;
    private List<Color> originalColors;

    [ReadOnly]
    public bool colorIsChanged = false;

    void Start()
    {
        prefabChildren = new List<GameObject>();
        originalColors = new List<Color>();

        // With no children both lists stay empty, so ChangeColor and RevertColor only flip
        // colorIsChanged.
        if(gameObject.transform.childCount == 0)
        {
            return;
        }

        GameObject cropTransform = gameObject;

        // Only the first child is checked: if it is named pivot, the pivot's children are scanned
        // in place of the object's own.
        if(gameObject.transform.GetChild(0).name == "pivot")
        {
            cropTransform = gameObject.transform.GetChild(0).gameObject;
        }

        for (int i = 0; i < cropTransform.transform.childCount; ++i)
        {
            GameObject childObject = cropTransform.transform.GetChild(i).gameObject;

            Renderer renderer = childObject.GetComponent<Renderer>();

            // Children without a renderer or material are skipped in both lists together, keeping
            // originalColors[i] matched to prefabChildren[i] for RevertColor.
            if (renderer && renderer.material)
            {
                prefabChildren.Add(childObject);
                originalColors.Add(GetOriginalColor(childObject));
            }
        }
    }

    public void ChangeColor(Color newColor)
    {
        for (int i = 0; i < prefabChildren.Count; ++i)
        {
            Renderer renderer = prefabChildren[i].GetComponent<Renderer>();
            
            if (renderer && renderer.material)
            {
                renderer.material.color = newColor;
            }
        }

        colorIsChanged = true;
    }

    public void RevertColor()
    {
        for (int i = 0; i < prefabChildren.Count; ++i)
        {
            Renderer renderer = prefabChildren[i].GetComponent<Renderer>();

            if (renderer && renderer.material)
            {
                renderer.material.color = originalColors[i];
            }
        }

        colorIsChanged = false;
    }

    Color GetOriginalColor(GameObject gameObject)
    {
        GameObject obj = GameObject.FindWithTag("Sun");

        if (obj)
        {
            NextDaySunCycle newDaySunCycle = obj.GetComponent<NextDaySunCycle>();

            if (newDaySunCycle && newDaySunCycle.IsDoSunCycle())
            {
                return newDaySunCycle.GetOriginalColor(gameObject);
            }
        }

        return gameObject.GetComponent<Renderer>().material.color;
    }
}
