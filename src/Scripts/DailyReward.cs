/*
 * Builds a 3 by 7 grid of daily reward items and marks each day as earlier than, equal to or later
 * than the saved "reward" counter.
 */
using UnityEngine;

public class DailyReward : MonoBehaviour
{
    private float itemW = 1.2f;
    private float itemH = 1.5f;
    private float startX;
    private float startY;

    public GameObject rewardPrefab;
    public int[] rewardValue;
    private int actualReward;

    void Awake()
    {
        actualReward = PlayerPrefs.GetInt("reward");
        // The counter covers 21 days (three rows of seven), so 21 or more restarts the cycle at 0.
        if (actualReward >= 21)
        {
            actualReward = 0;
            PlayerPrefs.SetInt("reward", actualReward);
        }
        Init();
    }

    void Init()
    {
        // startX = 3.6 and startY = 1.5 center the grid; row 0 sits at y = +1.5 and column 0 at x
        // = -3.6.
        startX = 7 * itemW * 0.5f - itemW * 0.5f;
        startY = 3 * itemH * 0.5f - itemH * 0.5f;

        GameObject rwItem;
        int day;
        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < 7; i++)
            {
                day = j * 7 + i;

                rwItem = Instantiate(rewardPrefab, Vector3.zero, Quaternion.identity);
                rwItem.transform.parent = transform;
                rwItem.transform.localPosition = Vector3.right * (-startX + itemW * i) + Vector3.down * (-startY + itemH * j);
                rwItem.transform.localScale = Vector3.one;
                // State 0 for days before actualReward, 1 for the current day, 2 for later days;
                // e.g. with actualReward 5, days 0 to 4 get 0 and day 5 gets 1.
                rwItem.GetComponent<DailyRewardItem>().SetValues(day, this, day < actualReward ? 0 : day > actualReward ? 2 : 1);
            }
        }
    }

    void Update()
    {
        
    }
}
