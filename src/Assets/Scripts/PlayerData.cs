/*
 * Describes a player by name, race, points and a stat array, and turns these into a sprite name:
 * unique players get one built from their names, others one picked by race.
 */
using System;
using UnityEngine;

public class PlayerData  {
	/// <summary>
	/// Index positions into the stats array.
	/// </summary>
	public const int STAT_ACCURACY = 0;
	public const int STAT_POWER = 1;
	public const int STAT_ENDURANCE = 2;
	public const int STAT_SPEED = 3;
	
	/// <summary>
	/// Keeps a reference to the caller's stats array, so later changes through either reference are
	/// shared; grip, frame, strings and dampener are left at 0.
	/// </summary>
	public PlayerData(string forename, string surename, bool unique, int race, int points ,int[] stats) {
		this.forename = forename;
		this.surename = surename;
		this.unique = unique;
		this.race = race;
		this.points = points;
		this.stats = stats;
	}
	
	public string forename {
		get;
		set;
	}
	
	public string surename {
		get;
		set;
	}

	public bool unique {
		get;
		set;
	}
	
	public int race {
		get;
		set;
	}
	
	public int points {
		get;
		set;
	}
	
	public int[] stats {
		get;
		set;
	}
	
	public int grip {
		get;
		set;
	}
	
	public int frame {
		get;
		set;
	}
	
	public int strings {
		get;
		set;
	}
	
	public int dampener {
		get;
		set;
	}
	
	public const int RACE_CAUCASIAN = 0;
	public const int RACE_CAUCASIAN2 = 1;
	public const int RACE_TAN = 2;
	public const int RACE_HISPANIC = 3;
	public const int RACE_ASIAN = 4;
	public const int RACE_BLACK = 5;

	[HideInInspector]
	public string[] raceSprite = new string[6]{
		"player_caucasian2", 
		"player_caucasian", 
		"player_tan", 
		"player_hispanic", 
		"player_asian", 
		"player_black"
	};

	public string GetSpriteName(){
		if( unique==true )
		{
			// Example: forename "A. B" and surename "Cole" give "player_a_b_cole"; only the
			// forename has dots removed and spaces turned into underscores.
			return "player_"+forename.ToLower().Replace(".",string.Empty).Replace(" ","_")+"_"+surename.ToLower();
		} else {
			// A race outside 0 to 5 throws IndexOutOfRangeException.
			return raceSprite[ race ];
		}
	}
}
