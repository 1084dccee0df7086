/*
 * Shows a three-digit number by enabling one child per digit place: hundreds, tens and units, in
 * child order, each place having ten children for 0–9. SetValue expects a value from 0 to 999. For
 * example, 137 turns on child 1, then 3, then 7.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedMeter : MonoBehaviour {
	List<List<GameObject>> digits;

	// Use this for initialization
	void Awake () {
		Init();
	}
	
	void Init()
	{
		digits = new List<List<GameObject>>();
		int counter = 0;
		foreach (Transform digitPlace in transform)
		{
			digits.Add(new List<GameObject>());
			foreach (Transform d in digitPlace)
			{
				digits[counter].Add(d.gameObject);
			}
			counter ++;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetValue(int value)
	{
		ResetNumbers();
		digits[0][value/100].SetActive(true);
		digits[1][(value %100) / 10].SetActive(true);
		digits[2][(value %10)].SetActive(true);
	}

	void ResetNumbers()
	{
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 10; j++)
			{
				digits[i][j].SetActive(false);
			}
		}
	}
}
