/*
 * Summons friendly soldiers paid for from maxEnergy, every 0.7 seconds. Each round picks a random
 * selected friendly model, falling back to one it can afford, then spawns it here with an appear
 * effect and spends its call charges. It removes itself once it cannot pay or no model is
 * selected.
 */
using UnityEngine;

public class Skill4 : MonoBehaviour {
	public GameObject EffectApear;
	public int maxEnergy;
	// Use this for initialization
	void Start () {
		this.Invoke ("InstanceSoldier", 0.7f);
	}

	void InstanceSoldier(){
		if (SaveVariable.arrFriendlyModelSelected.Count > 0) {
			int index = Random.Range (0, SaveVariable.arrFriendlyModelSelected.Count);
			if(maxEnergy < SaveVariable.arrFriendlyModelSelected[index].call_charges){
				// The fallback keeps the last affordable model in list order. For example, costs
				// of 5, 2 and 3 with 3 energy left pick index 2.
				for(int i = 0 ; i < SaveVariable.arrFriendlyModelSelected.Count; i++){
					if(maxEnergy >= SaveVariable.arrFriendlyModelSelected[i].call_charges){
						index = i; 
					}
				}
			}
			// If even the fallback is unaffordable, the loop ends here.
			if(maxEnergy >= SaveVariable.arrFriendlyModelSelected [index].call_charges){
				maxEnergy -= SaveVariable.arrFriendlyModelSelected[index].call_charges;
				GameObject.FindGameObjectWithTag("ControllerSpawn").GetComponent<SpawnController>().SpawnSoldierCurrent(index, transform.position);
				var effect = (GameObject)Instantiate (EffectApear, transform.position, transform.rotation);
				Destroy (effect, 1);	
				this.Invoke ("InstanceSoldier", 0.7f);
			}
			else{
				this.CancelInvoke("InstanceSoldier");
				Destroy (this.gameObject);
			}

		} else {
			Destroy(this.gameObject);
		}



	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
