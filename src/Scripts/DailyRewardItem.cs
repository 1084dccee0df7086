/*
 * Shows one day of a daily reward list and grants it when claimed. SetValues must run first: it
 * stores the day index and the shared DailyReward, fills the labels and sets the visible state.
 * Claim then reads the same reward value, adds money or items through CommonScript, saves, marks
 * the item claimed and records the claim time and count.
 */
using UnityEngine;
using System;

public class DailyRewardItem : MonoBehaviour
{
    private int id;
    private int value;

    private int status;//0 - claimed, 1 - unclaimed, 2 - locked
    public tk2dTextMesh txtDay;
    public tk2dTextMesh txtValue;
    public GameObject claimed;
    public GameObject unclaimed;
    public GameObject day;

    private DailyReward dailyReward;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetValues(int _id, DailyReward _dailyReward, int _status)
    {
        id = _id;

        dailyReward = _dailyReward;

        // Day numbers are shown one-based, so id 0 reads as day 1.
        txtDay.text = LocalizationManager.i.GetText("DAY") + " " + (_id + 1);
        // A positive value is a cash amount, while -1 and -2 mark item rewards; zero or other
        // negatives leave the value label unchanged.
        if (dailyReward.rewardValue[id] > 0)
        {
            txtValue.text = "$ " + CommonScript.i.GetMoneyString(dailyReward.rewardValue[id]);
        }
        else if (dailyReward.rewardValue[id] == -1)
        {
            txtValue.text = "PRECISION FRAME";
        }
        else if (dailyReward.rewardValue[id] == -2)
        {
            txtValue.text = "SONIC STRINGS\n+\nSONIC DAMPENER";
        }

        SetStatus(_status);
    }

    private void SetStatus(int _status)
    {
        claimed.SetActive(_status == 0);
        unclaimed.SetActive(_status == 1);
        // The day label is hidden only while the reward is unclaimed.
        day.SetActive(!(_status == 1));
    }

    public void Claim()
    {
        if (dailyReward.rewardValue[id] > 0)
        {
            CommonScript.i.EarnMoney(dailyReward.rewardValue[id]);
        }
        else if (dailyReward.rewardValue[id] == -1)
        {
            // An item already owned is paid out as its shop price instead.
            if (CommonScript.i.playerFrames[3] == 0)
            {
                CommonScript.i.playerFrames[3] = 1;
            }
            else
            {
                CommonScript.i.EarnMoney(CommonScript.i.framePrice[3]);
            }
            CommonScript.i.SaveRacketData();
        }
        else if (dailyReward.rewardValue[id] == -2)
        {
            if (CommonScript.i.playerStrings[5] == 0)
            {
                CommonScript.i.playerStrings[5] = 1;
            }
            else
            {
                CommonScript.i.EarnMoney(CommonScript.i.stringsPrice[5]);
            }

            if (CommonScript.i.playerDampeners[5] == 0)
            {
                CommonScript.i.playerDampeners[5] = 1;
            }
            else
            {
                CommonScript.i.EarnMoney(CommonScript.i.dampenerPrice[5]);
            }
            CommonScript.i.SaveRacketData();
        }
        CommonScript.i.AddStatistic("DAILY_REWARDS_RECEIVED");
        SetStatus(0);
        CommonScript.i.SaveDateTime("lastReward", DateTime.Now);
        // Increments a stored claim counter; a missing key reads as 0, so the first claim stores
        // 1.
        PlayerPrefs.SetInt("reward", PlayerPrefs.GetInt("reward") + 1);
        CommonScript.i.menuController.UpdatePlayerMoney();
    }
}
