using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The start, on MainMenu: opens the data and loads the saved progress once per run (while ds is
/// null), so coming back to MainMenu keeps what is in memory.
/// </summary>
public class ReadDataController : MonoBehaviour {
	public static MyDataService ds;
	/// <summary>
	/// Index hero - 1.
	/// </summary>
	public static List<hero_model> listHeroModel = new List<hero_model>();
	public static List<loading_model> listLoading = new List<loading_model>();
	/// <summary>
	/// Regular missions; their index is the arrMission flag.
	/// </summary>
	public static List<task_model> listTaskModel = new List<task_model>();
	/// <summary>
	/// Daily missions; their index is the arrMissionDaily flag.
	/// </summary>
	public static List<task_model> listTaskModel2 = new List<task_model>();
	/// <summary>
	/// Index soldier type = id - 1.
	/// </summary>
	public static List<friendly_model> listSolliderModel = new List<friendly_model>();
	/// <summary>
	/// Per soldier type, its level rows in level order (level n at n - 1).
	/// </summary>
	public static List<List<friendly_level>> listSolliderLevel = new List<List<friendly_level>>();
	/// <summary>
	/// Index level - 1.
	/// </summary>
	public static List<plot_model> listPlot = new List<plot_model>();
	/// <summary>
	/// Index typeEnemy = id - 1.
	/// </summary>
	public static List<enemy_model> listEnemyModel = new List<enemy_model>();

	void Awake () {
		if (ds == null) {
			ds = new MyDataService ();
			listHeroModel = ds.GetHeroModel ();
			listLoading = ds.GetLoading ();
			listTaskModel = ds.GetTaskModel (0);
			listTaskModel2 = ds.GetTaskModel (1);
			listSolliderModel = ds.GetFriendlyModel ("Select * From friendly_model Order By id");
			listSolliderLevel = new List<List<friendly_level>> ();
			foreach (friendly_model soldier in listSolliderModel) {
				listSolliderLevel.Add (ds.GetFriendlyLevel ("Select * From friendly_level Where friendlyid = ? Order By level", soldier.id));
			}
			listPlot = ds.GetPlot ();
			listEnemyModel = ds.GetEnemyModel ();
			SaveVariable.LoadGame ();
		}
	}
}
