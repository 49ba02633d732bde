/*
 * Sets the material alpha of this object and every descendant to the serialized alpha once, in
 * Awake. A queue walks the hierarchy breadth first. Objects without a renderer or material are
 * left unchanged, but their children are still visited.
 */
using System.Collections.Generic;
using UnityEngine;

public class MakeTransparent : MonoBehaviour
{
    [SerializeField]
    public float alpha; 

    void Awake()
    {
        List<GameObject> objList = new List<GameObject>();

        objList.Add(gameObject);
        while (objList.Count > 0)
        {
            GameObject obj = objList[0];
            objList.RemoveAt(0);
            Renderer renderer = obj.GetComponent<Renderer>();

            if (renderer)
            {
                Material material = renderer.material;

                if (material)
                {
                    Color color = material.color;
                    color.a = alpha;
                    material.color = color;
                }
            }

            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                objList.Add(obj.transform.GetChild(i).gameObject);
            }
        }
    }
}
