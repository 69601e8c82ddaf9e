/*
 * Revival prompt: Use spends one ankh to revive, Buy pauses and opens the purchase dialog through
 * the tagged UIController, and CloseDialog swaps this prompt for the revival buy panel. Update
 * keeps the ankh count text current every frame.
 */
using UnityEngine;

public class RevivalDialog : MonoBehaviour
{
    public PlayerController _player;
    public HomeController _home;
    public tk2dTextMesh _count;
    void CloseDialog()
    {
          AudioController.Play("Click");
       	  gameObject.SetActive(false);
          GameObject.FindGameObjectWithTag("UIController").GetComponent<UIController>().ShowRevivalBuy();
    }

	void Buy()
	{
		 Time.timeScale = 0;
         GameObject.FindGameObjectWithTag("UIController").GetComponent<UIController>().BuyItem(2, "goumai_chengsheng", 5, "After the resurrection of the hero and the use of the death of King Statue", "Ankh");
	}

    void Use()
    {
         AudioController.Play("Click");
        if (SaveVariable._ankh > 0)
        {
            SaveVariable._ankh--;
            foreach(GameObject enemy in SpawnController.listEnemyCurrent)
            {
              // Destroyed enemies compare equal to null in Unity, so stale list entries are
              // skipped.
              if(enemy != null)
              {
                enemy.GetComponent<HealthEnemy>().DamageEnemy(1000, false);
              }
            }
            Time.timeScale = GameController.GameTimeScale;
            // Invoke runs on scaled time, restored just above; with GameTimeScale 2 the 0.5 delay
            // is 0.25 real seconds. ActivePlayer is called by name, so renaming it breaks this.
            Invoke("ActivePlayer", 0.5F);
        }
        else
        {
              Buy();
        }
    }

    void ActivePlayer()
      {
            _player.RevivalPlayer();
             _home.MaxHealth();
              SaveVariable._TotalRevialUsed++;
              gameObject.SetActive(false);
      }

      void Update()
      {
            _count.text = SaveVariable._ankh +"";
      }
}
