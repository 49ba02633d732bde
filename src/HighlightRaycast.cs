/*
 * Brightens a 3D object's material color, or darkens a UI Image, by a fixed amount while
 * highlighted. It keeps that offset right when other code recolors the object. Awake picks UI or
 * 3D by whether a RectTransform is present and records the base color. Each frame Update compares
 * the live color with the one last applied. Any difference is taken as a new base color, and the
 * current highlight state is applied again on top of it.
 */
using UnityEngine.UI;
using UnityEngine;

public class HighlightRaycast : MonoBehaviour
{
    [SerializeField]
    public static float HighlightFactor = 0.25f;
    [SerializeField]
    [ReadOnly]
    public bool IsHighlighted = false;

    private Color color;
    private Color highlightColor;
    private bool isUi = false;
    private Color shouldbeColor;

    void Awake()
    {
        isUi = null != gameObject.GetComponent<RectTransform>();

        SetDefaultColor(GetColor());
    }

    void Update()
    {
        Color currentColor = GetColor();
        if (currentColor != shouldbeColor)
        {
            SetDefaultColor(currentColor);
            if (IsHighlighted)
                Highlight();
            else
                Unhighlight();
        }
    }

    public void Highlight()
    {
        SetColor(highlightColor);
        shouldbeColor = highlightColor;
        IsHighlighted = true;
    }

    public void Unhighlight()
    {
        SetColor(color);
        shouldbeColor = color;
        IsHighlighted = false;
    }

    void SetDefaultColor(Color defaultColor)
    {
        color = defaultColor;
        shouldbeColor = color;
        // UI colors shift down and others up. For example, a base of 0.5 per channel with factor
        // 0.25 gives 0.75 for a renderer and 0.25 for an Image. Alpha is unchanged and no channel
        // is clamped.
        float uiFactor = isUi ? -1 : 1;
        highlightColor = new Color(color.r + uiFactor * HighlightFactor, 
            color.g + uiFactor * HighlightFactor, color.b + uiFactor * HighlightFactor, color.a);
    }

    Color GetColor()
    {
        if (isUi)
            return GetComponent<Image>().color;
        else
            return GetComponent<Renderer>().material.color;
    }

    void SetColor(Color color)
    {
        if (isUi)
            GetComponent<Image>().color = color;
        else
            GetComponent<Renderer>().material.color = color;
    }
}
