/*
 * Runs one shop slot. Clicking an unsold slot asks Push to buy it, while clicking a sold one marks
 * it installed and records its id in Push.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBlockScript : MonoBehaviour
{
    public Push Push;
    public GameObject CostText;
    public GameObject IconCoin;
    public Text Status;

    public int id;

    public bool Sale;

    private void Start()
    {
        // The saved background id reselects this slot at startup, but only as a buy request if
        // Sale is still false.
        if (PlayerPrefs.GetInt("BackGround") == id)
        {
            Click();
        }
    }

    public void Click()
    {
        if(!Sale)
        {
            Debug.Log("Покупка слота номер: " + id);
            Push.Buy(id);
        } else
        {
            Push.ReselectBackGround();
            Debug.Log("Установлен фон номер: " + id);
            Status.text = "Installed";
            Push.SetupIdBackGround = id;
        }
    }

    /// <summary>
    /// Swaps the price display for the status text.
    /// </summary>
    public void TrueBuy()
    {
        CostText.SetActive(false);
        IconCoin.SetActive(false);
        Status.gameObject.SetActive(true);
    }

    public void Exit()
    {
        Status.text = "Bought";
    }
}
