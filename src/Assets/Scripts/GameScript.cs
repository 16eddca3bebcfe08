/*
 * Runs a document-checking loop, one traveller per round. Generate builds a random traveller
 * through Genus and makes a 50/50 choice of whether the papers are valid; for invalid papers,
 * Mistake falsifies exactly one of six checks. The player compares the Talk answers and the face
 * against the documents, then calls Allow or Reject. A wrong call either costs a point or ends the
 * run through Lose, which pays out coins, saves the best score, reports leaderboards and counts
 * losses toward an interstitial ad. PersonAnimScript shares this object's public fields: it
 * reopens input on Enter and calls Generate on Exit. In hard mode, Update enforces a countdown for
 * each traveller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class GameScript : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this from the saved Mode key, so the inspector value does not survive.
    /// </summary>
    [Header("HARD мод для игры")]
    public bool HardModeActive;
    /// <summary>
    /// Seconds left for the current traveller; Start copies its inspector value to SetTime, which
    /// becomes the time limit for each traveller.
    /// </summary>
    public float PlayTime;
    public float SetTime;
    public Text TimeText;

    [Header("Основные компоненты:")]
    [SerializeField]
    private bool Accept;
    private bool Male;

    public Sprite[] Male_Sprites;
    public Sprite[] Female_Sprites;
    public Sprite[] Faces_Sprites;

    public Image Person;
    public Image PersonFace;
    public Image BackGroundImage;
    public ItemsShop[] ItemsShops;
    public Animator Person_Anim;
    public Sprite last_pers;

    public GameObject PlayPanel;
    public GameObject SayPanel;
    public GameObject DocumentsPanel;
    public GameObject DeadPanel;
    public GameObject DeadInfoPanel;

    public GameObject TutorialObj;

    public Text[] DocumentsTexts;
    public Text KGText;

    [Header("Статистика")]
    public int Score;
    public int BestScore;
    /// <summary>
    /// Counts only wrong rejections; a wrong Allow ends the run instead.
    /// </summary>
    private int mistakes;
    private bool NewBestScore;

    public Text InfoPanel;

    public Text Answer;
    public AudioSource WrongAnswerSound;
    /// <summary>
    /// Gate for Allow and Reject: any answer clears it and PersonAnimScript.Enter reopens it, so
    /// only one answer counts for each traveller.
    /// </summary>
    public bool ActiveCommands = true;
    public int DisplayWeight;
    public int Coins;
    public Text WeightText;

    /// <summary>
    /// Losses since the last interstitial, persisted under AdLose; Lose shows an ad on every third
    /// loss.
    /// </summary>
    private int AdLose;
    #region Личная информация героя
    [Header("Личная информация героя")]
    private string Target;
    private string Name;
    private string Surname;
    private string Middle_name;
    /// <summary>
    /// Previous full name, kept so that Genus never gives two travellers in a row the same name
    /// triple.
    /// </summary>
    private string Last_Name;
    private string Last_Surname;
    private string Last_Middle_Name;

    public int Weight;
    public int Years;

    [Tooltip("Цель поездки")]
    public string[] Targets;

    [Header("Мужские ФИО")]
    public string[] Male_Surname;
    public string[] Male_Name;
    public string[] Male_Middle_name;

    [Header("Женские ФИО")]
    public string[] Female_Surname;
    public string[] Female_Name;
    public string[] Female_Middle_name;

    #endregion
    /// <summary>
    /// Pauses the hard-mode countdown between an answer and the next traveller's entry.
    /// </summary>
    public bool ActiveTime = true;
    void Update()
    {
        if (TutorialObj.activeSelf && Input.anyKey)
        {
            TutorialObj.SetActive(false);
        }
        // The countdown runs only in hard mode, while input is open and no end panel is showing.
        if (HardModeActive && ActiveCommands && ActiveTime && !DeadPanel.activeSelf && !DeadInfoPanel.activeSelf)
        {
            if (PlayTime <= 0)
            {
                // Restoring PlayTime and clearing ActiveTime stops Lose from firing again on the
                // next frame.
                PlayTime = SetTime;
                Lose();
                ActiveTime = false;
            }
            else
            {
                PlayTime -= Time.deltaTime;
                TimeText.text = Mathf.Round(PlayTime).ToString();
            }
        }
    }

    void Start()
    {
        // A stored Mode of 1 means hard and any other value means normal; with no key, hard mode
        // is the default.
        if(PlayerPrefs.HasKey("Mode"))
        {
            if(PlayerPrefs.GetInt("Mode") == 1)
            {
                HardModeActive = true;
            }
            else
            {
                HardModeActive = false;
            }
        } else
        {
            HardModeActive = true;
        }

        SetTime = PlayTime;
        // GetInt returns 0 when BackGround is missing, which selects the first shop item.
        BackGroundImage.sprite = ItemsShops[PlayerPrefs.GetInt("BackGround")].BackGround;

        if(HardModeActive)
        {
            WeightText.gameObject.SetActive(false);
            TimeText.gameObject.SetActive(true);
        }
        else
        {
            WeightText.gameObject.SetActive(true);
            TimeText.gameObject.SetActive(false);
        }
        // The first traveller is generated before the saved stats load; Generate reads none of
        // them.
        Generate();
        if (PlayerPrefs.HasKey("AdLose"))
        {
            AdLose = PlayerPrefs.GetInt("AdLose");
            Debug.Log("Проигрышей: " + AdLose);
        } else
        {
            AdLose = 0;
        }
        // BestScore is saved only after a run that scores at least one point, so the tutorial
        // shows until such a run exists.
        if(PlayerPrefs.HasKey("BestScore"))
        {
            BestScore = PlayerPrefs.GetInt("BestScore");
            TutorialObj.SetActive(false);
        } else
        {
            BestScore = 0;
            TutorialObj.SetActive(true);
        }

        if (PlayerPrefs.HasKey("Coins")) { 
            Coins = PlayerPrefs.GetInt("Coins"); 
        } else
        {
            Coins = 0;
        }

        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool succes) => {});

        string AppKey = "YOUR_APPODEAL_APP_KEY";
        // Initialised here so that the interstitial is ready before Lose can call show.
        AppodealAds.Unity.Api.Appodeal.initialize(AppKey, AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
    }
    /// <summary>
    /// A wrong Allow is always fatal, with no one-point penalty; the timer stops even when input is
    /// already closed.
    /// </summary>
    public void Allow()
    {
        ActiveTime = false;
        if (ActiveCommands)
        {
            if (Accept)
            {
                Debug.Log("Верный ход");
                Score++;
                Person_Anim.Play("Person_Exit");
            }
            else
            {
                Debug.Log("Проигрышь");
                Person_Anim.Play("Person_Exit");
                Lose();
            }
        }
        ActiveCommands = false;
    }
    public void Reject()
    {
        if (ActiveCommands)
        {
            ActiveTime = false;
            if (!Accept)
            {
                Debug.Log("Верный ход");
                Score++;
                Person_Anim.Play("Person_Exit_Reject");
            }
            else
            {
                Debug.Log("Не верный ход, штраф одно очко");
                WrongAnswerSound.Play();
                mistakes++;
                // A wrong Reject costs one point while Score is positive, e.g. a score of 3
                // becomes 2 and play goes on; at 0 the run ends.
                if (Score > 0)
                {
                    Score--;
                    Person_Anim.Play("Person_Exit_Reject");
                } else
                {
                    Debug.Log("Проигрышь");
                    Lose();
                }
            }
        }
        ActiveCommands = false;
    }
    public void Generate()
    {
        Person_Anim.Play("Person_enter");
        Genus();
        // Random.Range with ints excludes the max, so this yields 0 or 1, each half the time.
        if (Random.Range(0, 2) == 0)
        {
            Accept = true;
        } else
        {
            Accept = false;
        }
        if(Accept)
        {
            DocumentsTexts[0].text = Surname + " " + Name + " " + Middle_name;
            DocumentsTexts[1].text = Years.ToString();
            DocumentsTexts[2].text = Target;
        }
        if(!Accept)
        {
            // The integer range gives 1..6, which picks the check to falsify: 1 surname, 2 first
            // name, 3 middle name, 4 age, 5 trip purpose, 6 face.
            int Mistake_int = Random.Range(1, 7);

            Mistake(Mistake_int);

            Debug.Log("Ошибка в " + Mistake_int + " пункте!");
        }
    }
    /// <summary>
    /// Rolls a weight of 40..70, an age of 15..37, a target, a gender, the sprites and a name, then
    /// sets Person, PersonFace and last_pers. It re-rolls everything by recursion when the body
    /// sprite matches the previous traveller's or the whole name repeats, so consecutive travellers
    /// differ in both.
    /// </summary>
    public void Genus()
    {
        // Kept so that a retry caused by a repeated name compares sprites against the previous
        // traveller's, not against the one just picked.
        Sprite Before_pers = last_pers;
        Weight = Random.Range(40, 71);
        Years = Random.Range(15, 38);

        if(Years >= 18)
        {
            Target = Targets[Random.Range(0, Targets.Length)];
        } else
        {
            // Under 18, the target comes from index 1 onward, so Targets[0] is only ever a true
            // target for adults.
            Target = Targets[Random.Range(1, Targets.Length)];
        }

        if (Random.Range(0, 2) == 0)
        {
            Male = true;
        }
        else
        {
            Male = false;
        }

        if (Male)
        {
            int Number = Random.Range(0, Male_Sprites.Length);
            // Faces_Sprites holds the male faces first, at the same indices as Male_Sprites.
            PersonFace.sprite = Faces_Sprites[Number];

            Sprite New_pers = Male_Sprites[Number];
            if (New_pers == last_pers)
            {
                Genus();
                return;
            } else
            {
                Name = Male_Name[Random.Range(0, Male_Name.Length)];
                Surname = Male_Surname[Random.Range(0, Male_Surname.Length)];
                Middle_name = Male_Middle_name[Random.Range(0, Male_Middle_name.Length)];

                Person.sprite = New_pers;
                last_pers = New_pers;
            }
        }
        else
        {
            int number = Random.Range(0, Female_Sprites.Length);
            Sprite New_pers = Female_Sprites[number];
            // Female faces follow the male ones: with 4 male sprites, female sprite 2 uses face 6.
            PersonFace.sprite = Faces_Sprites[number + Male_Sprites.Length];
            if (New_pers == last_pers)
            {
                Genus();
                return;
            }
            else
            {
                
                Name = Female_Name[Random.Range(0, Female_Name.Length)];
                Surname = Female_Surname[Random.Range(0, Female_Surname.Length)];
                Middle_name = Female_Middle_name[Random.Range(0, Female_Middle_name.Length)];

                Person.sprite = New_pers;
                last_pers = New_pers;
            }
        } 

        // Compares the full name with the previous traveller's; a match restores last_pers and
        // re-rolls.
        if (Last_Name == Name & Last_Surname == Surname & Last_Middle_Name == Middle_name)
        {
            last_pers = Before_pers;
            Genus();
        } else
        {
            Last_Name = Name;
            Last_Surname = Surname;
            Last_Middle_Name = Middle_name;
        }
    }

    /// <summary>
    /// Ends a run: advances the ad counter, opens the dead panel, reports Score to the hard or
    /// normal leaderboard, adds Score to Coins and reports the total, and saves a new best score.
    /// </summary>
    void Lose()
    {
        AdLose++;
        // E.g. with AdLose stored as 2, this loss makes it 3, shows the interstitial and resets
        // the counter to 0 before saving.
        if(AdLose == 3)
        {
            Debug.Log("Реклама показана");
            AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
            AdLose = 0;
        }
        PlayerPrefs.SetInt("AdLose", AdLose);
        DeadPanel.SetActive(true);
        if(HardModeActive)
        {
            Social.ReportScore(Score, "LEADERBOARD_ID_HARD", (bool succes) => { });
        }
        else
            Social.ReportScore(Score, GPGSIds.leaderboard_top, (bool succes) => { });
        // Coins accumulate across runs: a run scoring 5 with 20 saved coins stores 25.
        Coins += Score;
        Social.ReportScore(Coins, GPGSIds.leaderboard_top_riches, (bool succes) => { });
        PlayerPrefs.SetInt("Coins", Coins);
        if (BestScore < Score)
        {
            BestScore = Score;
            PlayerPrefs.SetInt("BestScore", BestScore);
            NewBestScore = true;
        }
    }

    /// <summary>
    /// Writes the true data to all three document lines, then replaces one value with a different
    /// random value of the same kind. Each case retries by recursion until the fake differs from
    /// the truth.
    /// </summary>
    void Mistake(int MistakeInt)
    {
        DocumentsTexts[0].text = Surname + " " + Name + " " + Middle_name;
        DocumentsTexts[1].text = Years.ToString();
        DocumentsTexts[2].text = Target;

        if (MistakeInt == 1)
        {
            if (Male)
            {
                string Fake_surname;
                Fake_surname = Male_Surname[Random.Range(0, Male_Surname.Length)];
                if (Fake_surname == Surname)
                {
                    Mistake(MistakeInt);
                }
                else
                {
                    DocumentsTexts[0].text = Fake_surname + " " + Name + " " + Middle_name;
                }
            }
            else
            {
                string Fake_surname;
                Fake_surname = Female_Surname[Random.Range(0, Female_Surname.Length)];
                if (Fake_surname == Surname)
                {
                    Mistake(MistakeInt);
                }
                else
                {
                    DocumentsTexts[0].text = Fake_surname + " " + Name + " " + Middle_name;
                }
            }
        }

        if (MistakeInt == 2)
        {
            if (Male)
            {
                string Fake_name;
                Fake_name = Male_Name[Random.Range(0, Male_Name.Length)];
                if (Fake_name == Name)
                {
                    Mistake(MistakeInt);
                }
                else
                {
                    DocumentsTexts[0].text = Surname + " " + Fake_name + " " + Middle_name;
                }
            }
            else
            {
                string Fake_name;
                Fake_name = Female_Name[Random.Range(0, Female_Name.Length)];
                if (Fake_name == Name)
                {
                    Mistake(MistakeInt);
                }
                else
                {
                    DocumentsTexts[0].text = Surname + " " + Fake_name + " " + Middle_name;
                }
            }
        }

        if (MistakeInt == 3)
        {
            if (Male)
            {
                string Fake_middle_name;
                Fake_middle_name = Male_Middle_name[Random.Range(0, Male_Middle_name.Length)];
                if (Fake_middle_name == Middle_name)
                {
                    Mistake(MistakeInt);
                }
                else
                {
                    DocumentsTexts[0].text = Surname + " " + Name + " " + Fake_middle_name;
                }
            }
            else
            {
                string Fake_middle_name;
                Fake_middle_name = Female_Middle_name[Random.Range(0, Female_Middle_name.Length)];
                if (Fake_middle_name == Middle_name)
                {
                    Mistake(MistakeInt);
                }
                else
                {
                    DocumentsTexts[0].text = Surname + " " + Name + " " + Fake_middle_name;
                }
            }
        }

        if (MistakeInt == 4)
        {
            int An_years = Random.Range(15, 38);
            if (An_years == Years)
            {
                Mistake(MistakeInt);
            }
            else
            {
                DocumentsTexts[1].text = An_years.ToString();
            }
        }

        if (MistakeInt == 5)
        {
            // Unlike Genus, this draws the fake target from the whole array, so a minor can be
            // given Targets[0].
            string Fake_target = Targets[Random.Range(0, Targets.Length)];

            if (Fake_target == Target)
            {
                Mistake(MistakeInt);
            }
            else
            {
                DocumentsTexts[2].text = Fake_target;
            }
        }

        if(MistakeInt == 6)
        {
            // The fake face is drawn from all faces, so it may belong to the other gender.
            Sprite New_Sprite = Faces_Sprites[Random.Range(0, Faces_Sprites.Length)];
            if(PersonFace.sprite == New_Sprite)
            {
                Mistake(MistakeInt);
            } else
            {
                PersonFace.sprite = New_Sprite;
            }
        }
    }

    public void CloseAllPanels()
    {
        SayPanel.SetActive(false);
        DocumentsPanel.SetActive(false);
    }
    public void Say()
    {
        SayPanel.SetActive(true);
        // Clears the previous answer so that each question starts blank.
        Answer.text = null;
    }
    public void SeeDocuments()
    {
        DocumentsPanel.SetActive(true);
    }
    //Talk = 0 -- Fio, 1 -- years, 2 -- target
    public void Talk(int State)
    {
        // Answers always come from the true fields, not from the document texts, so a falsified
        // line shows up as a mismatch; a face mistake is visible only on PersonFace.
        if (State == 0)
        {
            Debug.Log(Surname + " " + Name + " " + Middle_name);
            Answer.text = Surname + " " + Name + " " + Middle_name;
        }
        if (State == 1)
        {
            Debug.Log(Years);
            Answer.text = Years.ToString();
        }
        if (State == 2)
        {
            Debug.Log(Target);
            Answer.text = Target;
        }
    }

    /// <summary>
    /// Hides the play panels and shows mistakes and score; a NewBestScore set by Lose adds a
    /// best-score notice.
    /// </summary>
    public void DeadPanelActive()
    {
        PlayPanel.SetActive(false);
        DeadPanel.SetActive(false);
        SayPanel.SetActive(false);
        DocumentsPanel.SetActive(false);
        DeadInfoPanel.SetActive(true);

        InfoPanel.text = "Info\n\nmistakes: " + mistakes + "\nscore: " + Score;
        if(NewBestScore)
        {
            InfoPanel.text = "Info\n\nmistakes: " + mistakes + "\nscore: " + Score + "\n\n\nNew Best Score!";
        }
    }

    public void Back()
    {
        SceneManager.LoadScene(1);
    }
}
