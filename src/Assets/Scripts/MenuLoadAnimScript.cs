/*
 * Forwards an animation-end call to Push.Load, which switches to scene 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuLoadAnimScript : MonoBehaviour
{
    public Push Push;
    public void EndAnim()
    {
        Push.Load();
    }
}
