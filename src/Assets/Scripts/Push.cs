/*
 * Runs the main menu: it restores purchases and the game mode from a JSON Save kept in
 * PlayerPrefs, builds the background shop, animates the coin counter and hands off to the game
 * scene. Several PlayerPrefs keys are shared with GameScript: Push writes Mode and BackGround,
 * which GameScript.Start reads, and reads Coins, BestScore and AdLose, which GameScript writes.
 * The Save and BackGround are written only when Save runs, on StartGame, pause or quit, while Buy
 * writes coins at once. GPGSIds holds the leaderboard identifiers that GameScript reports to.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;
using System;
using AppodealAds.Unity.Api;

public static class GPGSIds
{
    public const string leaderboard_top = "LEADERBOARD_ID_TOP";
    public const string leaderboard_top_riches = "LEADERBOARD_ID_RICHES";
}

/// <summary>
/// Serialised with JsonUtility under the SV key; TrueBuyItemsSv is indexed like ItemsShops.
/// </summary>
[Serializable]
public class Save 
{
    public bool[] TrueBuyItemsSv;
    public bool HardMode;
}

public class Push : MonoBehaviour
{
    public Text BestScore;

    bool ConnectToGoogle;

    public GameObject ErrorGooglePlayPanel;
    public GameObject LoadPanel;

    public GameObject RatePanel;
    public bool NeverRateBool;

    public GameObject ShopPanel;
    public int Coins;

    public Text MoneyText;

    public ItemsShop[] ItemsShops;

    public bool[] TrueBuyItems;

    /// <summary>
    /// Running vertical position for shop rows: it starts at 100 and drops 450 per row, so the
    /// first row sits at -350.
    /// </summary>
    private int y = 100;

    public GameObject PrefBlock;

    public Transform ContentShop;

    public ShopBlockScript[] shopBlockScripts;

    public int SetupIdBackGround;

    /// <summary>
    /// Coin value currently shown; Update moves it one step per frame toward Coins to animate
    /// changes.
    /// </summary>
    private int MoneyTextint;

    public GameObject MenuPanel;

    public bool HardMode;

    public Text ModeText;

    private Save Sv = new Save();

    void Awake()
    {
        TrueBuyItems = new bool[ItemsShops.Length];
        shopBlockScripts = new ShopBlockScript[ItemsShops.Length];
        SetupIdBackGround = PlayerPrefs.GetInt("BackGround");

        if(PlayerPrefs.HasKey("SV"))
        {
            Sv = JsonUtility.FromJson<Save>(PlayerPrefs.GetString("SV"));
            // Copies element by element into an array sized to the current shop, so shop items
            // beyond the saved length start unbought.
            for (int i = 0; i < Sv.TrueBuyItemsSv.Length; i++)
            {
                TrueBuyItems[i] = Sv.TrueBuyItemsSv[i];
            }
            HardMode = Sv.HardMode;
        }
        else
        {
            // With no save, item 0 is owned and selected as the background.
            TrueBuyItems[0] = true;
            SetupIdBackGround = 0;
        }
        // Mirrors the mode into the Mode key that GameScript.Start reads; with no save, HardMode
        // stays false, so the first game runs in normal mode.
        if(HardMode)
        {
            ModeText.text = "Hard Mode";
            PlayerPrefs.SetInt("Mode", 1);
        } else
        {
            ModeText.text = "Normal Mode";
            PlayerPrefs.SetInt("Mode", 0);
        }
    }
    void Start()
    {
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => { 
            if(success)
            {
                ConnectToGoogle = true;
            }
        });
        if (PlayerPrefs.HasKey("BestScore"))
        {
            BestScore.text = "Best score\n" + PlayerPrefs.GetInt("BestScore");
        }
        else
        {
            BestScore.text = null;
        }

        if(PlayerPrefs.HasKey("Rate"))
        {
            NeverRateBool = true;
        } else
        {
            NeverRateBool = false;
        }
        // The rating prompt appears when it has not been declined and AdLose is exactly 1, which
        // happens right after the first loss of each three-loss ad cycle.
        if(PlayerPrefs.GetString("Rate") != "Rate_False" & PlayerPrefs.GetInt("AdLose") == 1)
        {
            RatePanel.SetActive(true);
        } else
        {
            RatePanel.SetActive(false);
        }

        if (PlayerPrefs.HasKey("Coins")) {
            Coins = PlayerPrefs.GetInt("Coins");
            MoneyTextint = Coins;
        } else
        {
            Coins = 0;
        }

        // Builds one shop block per item and wires its button back to this Push, together with its
        // index.
        for(int i=0; i < ItemsShops.Length; i++)
        {
            GameObject SpawnObj = Instantiate(PrefBlock, ContentShop);
            SpawnObj.transform.Find("IconImage").GetComponent<Image>().sprite = ItemsShops[i].Icon;
            SpawnObj.transform.Find("Text").GetComponent<Text>().text = ItemsShops[i].Cost.ToString();
            SpawnObj.transform.Find("Button").GetComponent<ShopBlockScript>().Push = gameObject.GetComponent<Push>();
            SpawnObj.transform.Find("Button").GetComponent<ShopBlockScript>().id = i;
            shopBlockScripts[i] = SpawnObj.transform.Find("Button").GetComponent<ShopBlockScript>();

            if (TrueBuyItems[i])
            {
                SpawnObj.transform.Find("Button").GetComponent<ShopBlockScript>().TrueBuy();
                SpawnObj.transform.Find("Button").GetComponent<ShopBlockScript>().Sale = true;
            }

            // Lays out a two-column grid: each even index starts a new row 450 lower at x 179, and
            // the odd index shares that row at x 524. E.g. i=0 and i=1 sit at y -350, and i=2 at
            // -800.
            if (i % 2 == 0)
            {
                y -= 450;
                SpawnObj.transform.localPosition = new Vector2(179, y);
            } else
            {
                SpawnObj.transform.localPosition = new Vector2(524, y);
            }
            // Hides the shop once blocks are placed; with no items the loop never runs, so the
            // panel keeps its scene state.
            ShopPanel.SetActive(false);
        }
    }

    void Update()
    {
        if(ErrorGooglePlayPanel.activeSelf & Input.anyKey)
        {
            ErrorGooglePlayPanel.SetActive(false);
        }
        MoneyText.text = MoneyTextint.ToString();
        if(MoneyTextint < Coins)
        {
            MoneyTextint++;
        }
        if (MoneyTextint > Coins)
        {
            MoneyTextint--;
        }

    }

    /// <summary>
    /// Shows the loading panel and persists state; the switch to scene 2 comes from Push.Load,
    /// which MenuLoadAnimScript.EndAnim calls.
    /// </summary>
    public void StartGame()
    {
        LoadPanel.SetActive(true);
        Save();
    }
    public void Load()
    {
        SceneManager.LoadScene(2);
    }

    public void OpenTop()
    {
        if(ConnectToGoogle)
        {
            Social.ShowLeaderboardUI();
        } else
        {
            ErrorGooglePlayPanel.SetActive(true);
        }
    }

    public void OpenShop()
    {
        ShopPanel.SetActive(true);
    }

    public void OpenMenu()
    {
        MenuPanel.SetActive(true);
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.MelreTo.PaperPlease");
        RatePanel.SetActive(false);
    }
    public void NeverRate()
    {
        PlayerPrefs.SetString("Rate", "Rate_False");
        RatePanel.SetActive(false);
    }

    /// <summary>
    /// Succeeds only when the item is affordable and not yet owned; e.g. buying a 100-coin item
    /// with 120 coins leaves 20. The purchase also becomes the selected background, stored under
    /// BackGround on the next Save.
    /// </summary>
    public void Buy(int Slot)
    {
        if(ItemsShops[Slot].Cost <= Coins & TrueBuyItems[Slot] == false)
        {
            Debug.Log("Товар успешно преобретён!");

            Coins -= ItemsShops[Slot].Cost;
            PlayerPrefs.SetInt("Coins", Coins);

            TrueBuyItems[Slot] = true;

            shopBlockScripts[Slot].TrueBuy();
            shopBlockScripts[Slot].Sale = true;
            SetupIdBackGround = Slot;

        } else
        {
            Debug.Log("Ошибка выполнения операции!");
        }
    }
    /// <summary>
    /// Assigning the array stores a reference to TrueBuyItems, so later purchases appear in the
    /// next serialisation.
    /// </summary>
    void Save()
    {
        Sv.TrueBuyItemsSv = TrueBuyItems;
        Sv.HardMode = HardMode;
        PlayerPrefs.SetInt("BackGround", SetupIdBackGround);
        PlayerPrefs.SetString("SV", JsonUtility.ToJson(Sv));
    }
    private void OnApplicationPause(bool pause)
    {
        Save();
    }
    private void OnApplicationQuit()
    {
        Save();
    }

    public void ReselectBackGround()
    {
        for (int i = 0; i < shopBlockScripts.Length; i++)
        {
            shopBlockScripts[i].Exit();
        }
    }

    public void CloseAll()
    {
        ShopPanel.SetActive(false);
        MenuPanel.SetActive(false);
    }

    /// <summary>
    /// Writes Mode at once so that the next game scene picks it up; the HardMode flag inside the
    /// Save changes only when Save runs.
    /// </summary>
    public void ReselectMode()
    {
        HardMode = !HardMode;
        if(HardMode)
        {
            ModeText.text = "Hard Mode";
            PlayerPrefs.SetInt("Mode", 1);
        } else
        {
            ModeText.text = "Normal Mode";
            PlayerPrefs.SetInt("Mode", 0);
        }
    }
}
