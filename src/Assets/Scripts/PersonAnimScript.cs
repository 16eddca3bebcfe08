/*
 * Runs per-round hooks on a shared GameScript. Enter reopens input and restarts the hard-mode
 * timer, and Exit asks for the next traveller through Generate. In normal mode only, Update steps
 * the displayed weight one unit per frame toward the traveller's true Weight.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonAnimScript : MonoBehaviour
{
    public GameScript GameScript;
    public void Enter()
    {
        GameScript.ActiveCommands = true;
        GameScript.PlayTime = GameScript.SetTime;
        GameScript.ActiveTime = true;
    }

    void Update()
    {
        if(!GameScript.HardModeActive)
        {
            if (GameScript.DisplayWeight < GameScript.Weight)
            {
                GameScript.DisplayWeight++;
                GameScript.KGText.text = GameScript.DisplayWeight.ToString() + "KG";
            }

            if (GameScript.DisplayWeight > GameScript.Weight)
            {
                GameScript.DisplayWeight--;
                GameScript.KGText.text = GameScript.DisplayWeight.ToString() + "KG";
            }
        }
    }
    public void Exit()
    {
        Debug.Log("Создание нового персонажа");
        GameScript.Generate();
    }
}
