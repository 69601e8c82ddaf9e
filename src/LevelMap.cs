using UnityEngine;

/// <summary>
/// Marker data for one stage node on the level map, read by the select-map screen.
/// </summary>
public class LevelMap : MonoBehaviour
{
    public int level;
    public bool isBoss;

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
