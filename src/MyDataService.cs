using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;

/// <summary>
/// The game's database: Data/game.sql (shipped beside the game) run into an in-memory SQLite
/// database. The Get methods run the query they are given and return its rows as the model class;
/// values after the query fill its ? marks in order.
/// </summary>
public class MyDataService {
	SQLiteConnection _connection;

	public MyDataService(){
		_connection = new SQLiteConnection(":memory:");
		string sql = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "game.sql"));
		// The file holds many statements; sqlite3_exec runs them all, in order.
		if(SQLitePCL.raw.sqlite3_exec(_connection.Handle, sql, out string error) != SQLitePCL.raw.SQLITE_OK){
			throw new InvalidOperationException("Data/game.sql: " + error);
		}
	}

	public List<defense_level> GetDefenseLevel(string query, params object[] args){
		return _connection.Query<defense_level>(query, args);
	}

	public List<defense_model> GetDefenseModel(string query, params object[] args){
		return _connection.Query<defense_model>(query, args);
	}

	public List<plot_invasion> GetSpawn(string query, params object[] args){
		return _connection.Query<plot_invasion>(query, args);
	}

	public List<skills_level> GetSkillLevel(string query, params object[] args){
		return _connection.Query<skills_level>(query, args);
	}

	public List<skills_model> GetSkillModel(string query, params object[] args){
		return _connection.Query<skills_model>(query, args);
	}

	public List<friendly_level> GetFriendlyLevel(string query, params object[] args){
		return _connection.Query<friendly_level>(query, args);
	}

	public List<friendly_model> GetFriendlyModel(string query, params object[] args){
		return _connection.Query<friendly_model>(query, args);
	}

	public List<hero_model> GetHeroModel(){
		return _connection.Query<hero_model>("Select * From hero_model Order By id");
	}

	public List<loading_model> GetLoading(){
		return _connection.Query<loading_model>("Select * From loading_model Order By id");
	}

	/// <summary>
	/// daily 0: the regular missions, 1: the daily ones.
	/// </summary>
	public List<task_model> GetTaskModel(int daily){
		return _connection.Query<task_model>("Select * From task_model Where daily = ? Order By id", daily);
	}

	public List<plot_model> GetPlot(){
		return _connection.Query<plot_model>("Select * From plot_model Order By id");
	}

	public List<enemy_model> GetEnemyModel(){
		return _connection.Query<enemy_model>("Select * From enemy_model Order By id");
	}
}
