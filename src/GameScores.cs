/*
 * Counts kills, headshots, hits and shots for each mission and the time it began. It fills the
 * failed or complete result panel and pays a reward into cash, a balance kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScores : MonoBehaviour {
	public static GameScores instance;

	[HideInInspector]
	public int kills;
	[HideInInspector]
	public int headshots;
	[HideInInspector]
	public int hits;
	[HideInInspector]
	public int fired;
	[HideInInspector]
	public float timeAtload;

	public Text FailedkillsText;
	public Text FailedheadshotsText;
	public Text FailedAccuracyText;
	public Text FailedTimeText;
	public Text FailedMissionText;

	public Text CompletekillsText;
	public Text CompleteheadshotsText;
	public Text CompleteAccuracyText;
	public Text CompletehTimeText;
	public Text CompleteMissionText;

	public Text PasueCashText;
	string CashString = "GameCash";
	/// <summary>
	/// Backing value. Writing through cash instead also saves it under "GameCash" and refreshes the
	/// pause text.
	/// </summary>
	public float Cash;
	[HideInInspector]
	public float cash
	{
		set
		{
			Cash = value;
			PlayerPrefs.SetFloat (CashString, Cash);
			PlayerPrefs.Save ();
			PasueCashText.text = "" + Cash;
		}
		get
		{
			return Cash;
		}
	}

	void Awake ()
	{
		instance = this;

		// Elapsed mission time is later taken as Time.time minus this.
		timeAtload = Time.time;

		// A first run starts with 500. Otherwise the saved value is loaded, and the setter writes
		// it back.
		if (!PlayerPrefs.HasKey (CashString))
		{
			cash = 500;
		} else
		{
			cash = PlayerPrefs.GetFloat (CashString);
		}

		PasueCashText.text = "" + Cash;
	}

	public void UpdateFailed ()
	{
		float accuracy = 0;
		
		// With no shots fired, accuracy stays 0 and so does the reward. Otherwise 7 hits from 20
		// shots gives 35.
		if (fired > 0)
		{
			accuracy = hits / (float)fired * 100;
		}

		FailedkillsText.text = "" + kills;
		FailedheadshotsText.text = "" + headshots;
		FailedAccuracyText.text = "" + accuracy+"%";
		FailedTimeText.text = "" + LevelControl.instance.GetTimeString (Time.time - timeAtload);
		// The label is "0" plus build index minus 1: index 3 shows "02", index 11 shows "010".
		FailedMissionText.text = "0" + (Application.loadedLevel - 1);

		// Reward is 50 per kill plus 80 per headshot, scaled by accuracy and rounded up; e.g. 10
		// kills, 2 headshots at 50% gives 660 × 0.5 = 330. Failed and complete missions pay the
		// same way.
		float reward = kills * 50;
		reward += headshots * 80;
		reward *= (accuracy / 100);
		cash += Mathf.Ceil (reward);
	}

	/// <summary>
	/// Same calculation as UpdateFailed, written to the complete panel.
	/// </summary>
	public void UpdateComplete ()
	{
        float accuracy = 0;

		if(fired > 0)
		{
            accuracy = hits / (float)fired * 100;
		}

		CompletekillsText.text = "" + kills;
		CompleteheadshotsText.text = "" + headshots;
		CompleteAccuracyText.text = "" + accuracy + "%";
		CompletehTimeText.text = "" + LevelControl.instance.GetTimeString (Time.time - timeAtload);
		CompleteMissionText.text = "0" + (Application.loadedLevel - 1);

        float reward = kills * 50;
		reward += headshots * 80;
		reward *= (accuracy / 100);
		cash += Mathf.Ceil (reward);
	}
}
