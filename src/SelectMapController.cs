/*
 * Drives the level select map. Start unlocks level markers up to the saved level and centers the
 * camera on the current one. While enabled, a swipe handler pans the map horizontally unless the
 * tutorial flag is set.
 */
using UnityEngine;

public class SelectMapController : MonoBehaviour
{
    public GameObject _map;
    public GameObject[] arrLevel;
    public GameObject effect;

    void OnEnable()
    {
        EasyTouch.On_Swipe += SwipeMap;
    }

    void OnDisable()
    {
        EasyTouch.On_Swipe -= SwipeMap;
    }

    void SwipeMap(Gesture gesture)
    {
        if (!SaveVariable._isTut)
        {
            // Swipe distance is scaled down by 90, and the map's x is kept between 36.5 units left
            // of the camera x and the camera x.
            _map.transform.position = new Vector3(Mathf.Clamp(_map.transform.position.x + gesture.swipeVector.x / 90, -36.5f + Camera.main.transform.position.x, 0 + Camera.main.transform.position.x), _map.transform.position.y, _map.transform.position.z);
        }
    }

    // Use this for initialization
    void Start () 
	{
		for (int i = 0; i < arrLevel.Length; i ++) 
		{
			// With _currentLevelMap 3, markers 0 to 2 become clickable and the rest lose their
			// colliders; boss markers keep their own sprite.
			if (i < SaveVariable._currentLevelMap) {
				if(!arrLevel[i].GetComponent<LevelMap>().isBoss)
				{
					arrLevel[i].GetComponent<tk2dSprite> ().SetSprite ("cheng_1");
				}
				arrLevel [i].GetComponent<BoxCollider> ().enabled = true;

			} 
			else 
			{
				if(!arrLevel[i].GetComponent<LevelMap>().isBoss)
				{
					arrLevel[i].GetComponent<tk2dSprite> ().SetSprite ("cheng_2");
				}
				arrLevel [i].GetComponent<BoxCollider> ().enabled = false;
			}
		}
		Camera.main.transform.position = new Vector3 (Mathf.Clamp (arrLevel [SaveVariable._currentLevelMap - 1].transform.position.x, 0, 36.5f), Camera.main.transform.position.y, Camera.main.transform.position.z);
		effect.transform.position = arrLevel [SaveVariable._currentLevelMap - 1].transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
