/*
 * One heart icon showing a full, half or empty sprite; HeartStatus values 0 to 2 match the clamped
 * HP per heart that HealthBar casts to this enum.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthHeart : MonoBehaviour
{
    public Sprite fullHeart;
    public Sprite halfHeart;
    public Sprite emptyHeart;
    Image heartImage;

    private void Awake()
    {
        heartImage = GetComponent<Image>();
    }

    private void Start()
    {
        // Resets the scale after HealthBar's SetParent, which keeps world scale and can leave an
        // altered local size.
        transform.localScale = Vector3.one;
    }

    public void SetHeartImage(HeartStatus status)
    {
        switch (status)
        {
            case HeartStatus.Empty:
                heartImage.sprite = emptyHeart;
                break;
            case HeartStatus.Half:
                heartImage.sprite = halfHeart;
                break;
            case HeartStatus.Full:
                heartImage.sprite = fullHeart;
                break;
        }    
    } //установка сердца
}

public enum HeartStatus
{
    Empty = 0,
    Half = 1,
    Full = 2,
}
