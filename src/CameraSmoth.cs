/*
 * Follows the player by parenting the camera to them at a fixed offset while their x is between
 * -1.4 and 30.2. Outside that range the camera is detached and keeps its place. Each frame two
 * background layers are moved in proportion to the player's position, for parallax.
 */
using UnityEngine;

public class CameraSmoth : MonoBehaviour {
	public GameObject _player;
	private Vector3 posNeed;
	public Transform mCamBG;
	public Transform mCamMid;
	private Vector3 targetPos;
	public float dampTime = 0.1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (_player.transform.position.x < -1.4f || _player.transform.position.x > 30.2f) {
			transform.parent = null;
		} else {
			transform.parent = _player.transform;
			transform.localPosition = new Vector3(0, 1.3f, -15);
		}
		// The back layer moves 4.4 units per 28 of player x and is clamped to 0 to 4.4. For
		// example, a player at x 14 gives x 2.2.
		mCamBG.position = new Vector3 (Mathf.Clamp (_player.transform.position.x / 28 * 4.4f, 0, 4.4f), _player.transform.position.y / 28 * 4.4f + 0.85f, mCamBG.position.z);
		mCamMid.position = new Vector3 (Mathf.Clamp (_player.transform.position.x / 8 * 5.4f, 0, 19.3f), _player.transform.position.y / 5 * 3 + 0.85f, mCamMid.position.z);
	}
}
