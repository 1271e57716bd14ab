/*
 * Range filter whose buttons step min and max and update their labels. DecreaseMin floors min at
 * 1, IncreaseMax caps max at 8, and each bound stops at the other. SetDefault restores 1 to 8.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFilterRange : UIFilter
{
    [SerializeField] private int min;
    [SerializeField] private int max;

    [SerializeField] private Text minText;
    [SerializeField] private Text maxText;

    public int Min { get { return min; } }
    public int Max { get { return max; } }

    public void DecreaseMin()
    {
        min = min > 1 ? min - 1 : 1;
        minText.text = min.ToString();

    }
    public void IncreaseMin()
    {
        // Example: with min and max both 5, IncreaseMin leaves min at 5, and DecreaseMax leaves
        // max at 5.
        min = min < max ? min + 1 : max;
        minText.text = min.ToString();
    }
    public void DecreaseMax()
    {
        max = max > min ? max - 1 : min;
        maxText.text = max.ToString();
    }
    public void IncreaseMax()
    {
        max = max < 8 ? max + 1 : 8;
        maxText.text = max.ToString();
    }

    public override void SetDefault()
    {
        min = 1;
        max = 8;

        minText.text = min.ToString();
        maxText.text = max.ToString();
    }
}
