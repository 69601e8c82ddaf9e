/*
 * Plain row types that MyDataService returns from its queries. sqlite-net matches each result
 * column to the property of the same name, so a renamed property is no longer filled and keeps its
 * default. ReadDataController keeps the hero, soldier, plot and enemy rows in lists indexed by id
 * - 1. During a battle, GameController and Enemy read skills_level and enemy_model fields.
 */
using UnityEngine;

/// <summary>
/// Rows of the game's tables (Data/game.sql), one class a table, named as the table. The columns are
/// properties, which is what the database layer fills. -1 in a stat or price means "not used".
/// </summary>
public class hero_model {
	public int id { get; set; }
	public float movement_speed { get; set; }
	public int attack_near_distance { get; set; }
	public int attack_long_distance { get; set; }
	public int knockback_chance { get; set; }
}

public class skills_model {
	public int id { get; set; }
	public int heroid { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public string photo_url { get; set; }
	public int level_open { get; set; }
	public int max_level { get; set; }
	public int skills_cd { get; set; }
}

public class skills_level {
	public int skillsid { get; set; }
	/// <summary>
	/// Matched with skillsid against SaveVariable.arrSkillLevel; a skill at level 0 has no row read
	/// at all.
	/// </summary>
	public int level { get; set; }
	public int next_money { get; set; }
	public int next_diamond { get; set; }
	public int skills_damage { get; set; }
	/// <summary>
	/// GameController takes the hero's starting health from this column of the hero's life skill,
	/// id 3n, at its saved level.
	/// </summary>
	public int life { get; set; }
	public int reduce_hurt { get; set; }
	public int reduce_move_speed { get; set; }
	public int reduce_attack_speed { get; set; }
	public int improve_per { get; set; }
	public float duration { get; set; }
	public int rebound_hurt_per { get; set; }
	public int tigger_prob { get; set; }
}

public class friendly_model {
	public int id { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public string photo_url1 { get; set; }
	public string photo_url2 { get; set; }
	public int level_open { get; set; }
	public int max_level { get; set; }
	public int call_charges { get; set; }
	public int call_cd { get; set; }
	public int allow_cnum { get; set; }
	public float movement_speed { get; set; }
	public int distance_distance { get; set; }
}

public class friendly_level {
	public int friendlyid { get; set; }
	/// <summary>
	/// ReadDataController orders these rows by level for each soldier, so level n sits at index n -
	/// 1 of that soldier's list.
	/// </summary>
	public int level { get; set; }
	public int next_money { get; set; }
	public int next_diamond { get; set; }
	public int attack { get; set; }
	public int life { get; set; }
	public float friendly_damage { get; set; }
}

public class defense_model {
	public int id { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public string photo_url { get; set; }
	public int level_open { get; set; }
	public int max_level { get; set; }
	public int distance_distance { get; set; }
	public int attack_speed { get; set; }
}

public class defense_level {
	public int defenseid { get; set; }
	public int level { get; set; }
	public int next_money { get; set; }
	public int next_diamond { get; set; }
	/// <summary>
	/// "damage,x": readers take the number before the comma.
	/// </summary>
	public string attack { get; set; }
	public int life { get; set; }
}

public class enemy_model {
	/// <summary>
	/// Rows load ordered by id and Enemy reads them at typeEnemy = id - 1, so ids need to run 1, 2,
	/// 3 without gaps for that index to hold.
	/// </summary>
	public int id { get; set; }
	public float movement_speed { get; set; }
	/// <summary>
	/// Hundredths of a unit: Enemy.GetRange divides by 100, so 150 gives a range of 1.5, and
	/// skill_distance replaces it while a skill is ready.
	/// </summary>
	public int distance_distance { get; set; }
	public int skill_distance { get; set; }
	public int attack { get; set; }
	public int life { get; set; }
	public int skill_cd { get; set; }
	public int skill_damage { get; set; }
	public int percent_gold { get; set; }
	public int percent_prop { get; set; }
}

public class plot_model {
	public int id { get; set; }
	public int award_gold { get; set; }
	public int max_gool { get; set; }
}

public class plot_invasion {
	public int id { get; set; }
	public int plotid { get; set; }
	public int time { get; set; }
	/// <summary>
	/// Enemy ids spawned one after another, e.g. "3,1,3".
	/// </summary>
	public string listid { get; set; }
}

public class task_model {
	public int id { get; set; }
	/// <summary>
	/// 0 for regular missions, 1 for daily ones; the row count of each sizes SaveVariable's
	/// claimed-flag array of that kind.
	/// </summary>
	public int daily { get; set; }
	public int type { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public int award_gold { get; set; }
	public int award_diamond { get; set; }
	public int total_num { get; set; }
	public int b_level { get; set; }
	public int up_level { get; set; }
}

public class loading_model {
	public int id { get; set; }
	public string description { get; set; }
}
