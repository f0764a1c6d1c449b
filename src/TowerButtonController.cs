using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button with a price: the opened view shows the price, the locked view the stars needed.
/// </summary>
public class TowerButtonController : MonoBehaviour
{
    [SerializeField] private Text _priceText;
    [SerializeField] private Text _starsText;

    public void SetEnabled(bool opened, bool interactable)
    {
        _priceText.gameObject.SetActive(opened);
        _starsText.gameObject.SetActive(!opened);
        SetInteractable(opened && interactable);
    }

    public void SetPrice(int price)
    {
        _priceText.text = price.ToString();
    }

    public void SetStars(int stars)
    {
        _starsText.text = stars.ToString();
    }

    public void SetInteractable(bool interactable)
    {
        GetComponent<Button>().interactable = interactable;
    }
}
