/*
 * Start sets time scale to 1; Buy plays a click, hides the pressed item and starts an in-app
 * purchase, and Close hides the panel and has the tagged UIController show the game-over screen.
 */
using UnityEngine;

public class BuyRevial : MonoBehaviour
{
    void Start()
    {
        Time.timeScale = 1;
    }

    void Buy(tk2dUIItem item)
    {
        AudioController.Play("Click");
        item.gameObject.SetActive(false);
        InAppController.PurchaseProduct("com.ffs.devil.vs.titan.ankh.package");
    }

    void Close()
    {
          AudioController.Play("Click");
          gameObject.SetActive(false);
          GameObject.FindGameObjectWithTag("UIController").GetComponent<UIController>().ShowGameOver();
      }

    void Update()
    {

    }
}
