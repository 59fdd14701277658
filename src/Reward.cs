/*
 * Shows the end of round reward: Star greys all stars, then lights some, sets the dollar text and
 * adds money through Shop.inst according to its argument. OnButton and OffButton show and hide the
 * button that offers a rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Reward : MonoBehaviour
{
    public Image[] Stars;
    public Color YellowColor;
    public Color greyColor;
    public TextMeshProUGUI DollarText;
    public Button RewardButton;

    /// <summary>
    /// Values 1 to 3 come from characters left after a win; 4 to 6 come from AdCompleted after a
    /// watched ad. Any other value, 0 included, leaves all stars grey, gives nothing and keeps the
    /// previous dollar text.
    /// </summary>
    public void Star(int i)
    {
        ResetColor();
        if (i == 1)
        {
            Stars[0].color = YellowColor;
            DollarText.text = "10";
            Shop.inst.IncreaseMoney(10);
        }
        if (i == 2)
        {
            Stars[0].color = YellowColor;
            Stars[1].color = YellowColor;
            DollarText.text = "25";
            Shop.inst.IncreaseMoney(25);
        }
        if (i == 3)
        {
            Stars[0].color = YellowColor;
            Stars[1].color = YellowColor;
            Stars[2].color = YellowColor;
            DollarText.text = "50";
            Shop.inst.IncreaseMoney(50);
        }
        if (i == 4)
        {
            Stars[0].color = YellowColor;
            Stars[1].color = YellowColor;
            DollarText.text = "50";
            Shop.inst.IncreaseMoney(25);
        }
        if (i == 6)
        {
            Stars[0].color = YellowColor;
            Stars[1].color = YellowColor;
            Stars[2].color = YellowColor;
            DollarText.text = "100";
            Shop.inst.IncreaseMoney(50);
        }
        if (i == 5)
        {
            Stars[0].color = YellowColor;

            DollarText.text = "20";
            Shop.inst.IncreaseMoney(10);
        }
    }
    private void ResetColor()
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].color = greyColor;
        }
    }
    public void OffButton()
    {
        RewardButton.gameObject.SetActive(false);
    }
    public void OnButton()
    {
        RewardButton.gameObject.SetActive(true);
    }
}
