/*
 * Runs a timed prize wheel. Spin picks a random prize index and a target angle, and Update eases
 * the wheel there over targetSpinDuration with SmoothStep. When the ease ends, Update calls
 * PayPrize, which pays the money, counts the statistic and saves the spin time under lastSpin.
 * spinDuration doubles as the spinning flag and starts equal to targetSpinDuration. Between spins,
 * while the menu reports no spin available, the text counts down to lastSpin plus SPIN_HOURS; when
 * no lastSpin is saved yet, Awake stores one SPIN_HOURS back.
 */
using UnityEngine;
using System;

public class LuckyWheel : MonoBehaviour {
	public Transform wheel;
	public tk2dTextMesh txtPrize;
	public int[] prizes;

	public float targetSpinDuration = 4;
	[HideInInspector]
	public float spinDuration;

	private const int SPIN_ROUNDS = 5;
	public const int SPIN_HOURS = 6;

	private int prize;
	private float startAngle;
	private float targetAngle;
	private bool won;

	void Awake () {
		spinDuration = targetSpinDuration;
		if (!PlayerPrefs.HasKey("lastSpin")) {
			CommonScript.i.SaveDateTime("lastSpin", DateTime.Now.AddHours(-SPIN_HOURS));
		}
	}

	void OnEnable () {
		won = false;
		txtPrize.text = string.Empty;
	}

	void Update () {
		if (spinDuration < targetSpinDuration) {
			spinDuration += Time.deltaTime;
			wheel.localEulerAngles = new Vector3(0, 0, Mathf.SmoothStep(startAngle, targetAngle, spinDuration / targetSpinDuration));
			if (spinDuration >= targetSpinDuration) {
				PayPrize();
			}
		} else if (!won && !CommonScript.i.menuController.SpinAvailable()) {
			TimeSpan timeLeft = CommonScript.i.LoadDateTime("lastSpin").AddHours(SPIN_HOURS) - DateTime.Now;
			txtPrize.text = string.Format("{0:00}:{1:00}:{2:00}", (int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds);
		}
	}

	public void Spin () {
		if (spinDuration < targetSpinDuration || !CommonScript.i.menuController.SpinAvailable()) return;
		prize = UnityEngine.Random.Range(0, prizes.Length);
		startAngle = wheel.localEulerAngles.z % 360;
		// With six prizes and index 2: 5 * 360 + 2 * 360 / 6 = 1800 + 120 = 1920 degrees.
		targetAngle = SPIN_ROUNDS * 360 + prize * 360f / prizes.Length;
		txtPrize.text = string.Empty;
		spinDuration = 0;
	}

	void PayPrize () {
		won = true;
		CommonScript.i.EarnMoney(prizes[prize]);
		CommonScript.i.AddStatistic("LUCKY_WHEEL_PRICES_WON");
		CommonScript.i.SaveDateTime("lastSpin", DateTime.Now);
		CommonScript.i.menuController.UpdatePlayerMoney();
		txtPrize.text = "$ " + CommonScript.i.GetMoneyString(prizes[prize]);
	}
}
