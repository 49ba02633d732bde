/*
 * Shows a seed button's information panel while the pointer is over the button and hides it when
 * the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SeedButtonData : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Crop crop;
    public GameObject informationPanel;

    public void OnPointerEnter(PointerEventData eventData)
    {
        informationPanel.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        informationPanel.SetActive(false);
    }
}
