/*
 * Builds a stacked list of statistic rows. Awake creates one prefab row for each string in groups
 * and stacks the rows down under content, itemH apart. OnEnable fills the rows each time the
 * object is enabled, walking groups in the same group-then-entry order, so items[row] always
 * matches the flattened groups array. The first string of each group fills a header row, and the
 * rest fill value rows whose maximum comes from GetMax.
 */
using UnityEngine;
using System.Collections.Generic;

public class Statistics : MonoBehaviour {
	public GameObject itemPrefab;
	public Transform content;

	private const int SLAM_SETS = 4;
	private const int SKILLS = 4;
	private const int SKILL_LEVELS = 5;

	private float itemH = 0.42251f;
	private List<StatisticItem> items;

	/// <summary>
	/// The first id of each inner array is the group's header and the others are its entries. That
	/// gives 10 + 10 + 10 + 6 + 10 = 46 rows.
	/// </summary>
	private string[][] groups = {
		new string[] { LString.OVERALL_STATS, LString.TOTAL_MATCHES_PLAYED, LString.TOTAL_MATCHES_WON, LString.TOTAL_SETS_PLAYED, LString.TOTAL_SETS_WON, LString.TOTAL_GAMES_PLAYED, LString.TOTAL_GAMES_WON, LString.TOTAL_BREAK_POINTS_PLAYED, LString.TOTAL_BREAK_POINTS_WON, LString.TOTAL_ACES },
		new string[] { LString.CAREER_STATS, LString.CAREER_MATCHES_PLAYED, LString.CAREER_MATCHES_WON, LString.CAREER_SETS_PLAYED, LString.CAREER_SETS_WON, LString.CAREER_GAMES_PLAYED, LString.CAREER_GAMES_WON, LString.CAREER_BREAK_POINTS_PLAYED, LString.CAREER_BREAK_POINTS_WON, LString.CAREER_ACES },
		new string[] { LString.QUICKPLAY_STATS, LString.QUICKPLAY_MATCHES_PLAYED, LString.QUICKPLAY_MATCHES_WON, LString.QUICKPLAY_SETS_PLAYED, LString.QUICKPLAY_SETS_WON, LString.QUICKPLAY_GAMES_PLAYED, LString.QUICKPLAY_GAMES_WON, LString.QUICKPLAY_BREAK_POINTS_PLAYED, LString.QUICKPLAY_BREAK_POINTS_WON, LString.QUICKPLAY_ACES },
		new string[] { LString.TRAINING_STATS, LString.TRAININGS_COMPLETED, LString.ACCURACY_TRAININGS_COMPLETED, LString.POWER_TRAININGS_COMPLETED, LString.ENDURANCE_TRAININGS_COMPLETED, LString.SPEED_TRAININGS_COMPLETED },
		new string[] { LString.GAMES_STATS, LString.TOTAL_MONEY_EARNED, LString.TOTAL_MONEY_SPENT, LString.CAPS_BOUGHT, LString.SHIRTS_BOUGHT, LString.SHORTS_BOUGHT, LString.SNEAKERS_BOUGHT, LString.SLAM_SETS_UNLOCKED, LString.LUCKY_WHEEL_PRICES_WON, LString.DAILY_REWARDS_RECEIVED }
	};

	void Awake () {
		items = new List<StatisticItem>();
		foreach (string[] group in groups) {
			foreach (string id in group) {
				GameObject obj = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
				obj.transform.parent = content;
				// Uses the count before this row is added, so row 0 sits at 0 and row 3 at -3 *
				// 0.42251 = -1.26753 local units below content.
				obj.transform.localPosition = Vector3.down * (itemH * items.Count);
				obj.transform.localScale = Vector3.one;
				items.Add(obj.GetComponent<StatisticItem>());
			}
		}
	}

	/// <summary>
	/// Relies on Awake having filled items first, which Unity ensures when the object starts
	/// active.
	/// </summary>
	void OnEnable () {
		int row = 0;
		for (int g = 0; g < groups.Length; g++) {
			// A header row gets the number of entries in its group (the length minus the header),
			// true, and the group index. For the training group that is 5 entries at index 3.
			items[row].SetValues(groups[g][0], groups[g].Length - 1, true, g);
			row++;
			for (int i = 1; i < groups[g].Length; i++) {
				// An entry row gets its maximum, false, and its index within the group, counted
				// from 0 after the header.
				items[row].SetValues(groups[g][i], GetMax(groups[g][i]), false, i - 1);
				row++;
			}
		}
	}

	/// <summary>
	/// Returns 4 for slam sets, 4 * 5 = 20 for all trainings, 5 for each single-skill training, and
	/// 0 for every other id.
	/// </summary>
	int GetMax (string _id) {
		if (_id == LString.SLAM_SETS_UNLOCKED) return SLAM_SETS;
		if (_id == LString.TRAININGS_COMPLETED) return SKILLS * SKILL_LEVELS;
		if (_id == LString.ACCURACY_TRAININGS_COMPLETED || _id == LString.POWER_TRAININGS_COMPLETED || _id == LString.ENDURANCE_TRAININGS_COMPLETED || _id == LString.SPEED_TRAININGS_COMPLETED) return SKILL_LEVELS;
		return 0;
	}
}
