/*
 * Plays the intro animations on the first two Animators, then signs in through Google Play Games.
 * On success it shows the player's avatar as a sprite covering the whole texture, with its pivot
 * at the corner, and greets the player by name. EnterGame loads scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class StartSceneScript : MonoBehaviour
{
    public Image GoogleIcon;

    public Text Text;

    public Sprite Error;

    public Animator[] Animators;

    void Start()
    {
        Animators[0].Play("TextPanel");
        Animators[1].Play("Image");
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => {       
            if (success)
            {
                Texture2D UserImage = Social.localUser.image;
                if (UserImage != null)
                {
                    GoogleIcon.sprite = Sprite.Create(UserImage, new Rect(0, 0, UserImage.width, UserImage.height), Vector2.zero);
                }
                Text.text = "Hello: " + Social.localUser.userName;
            }
        });
    }
    private void EnterGame()
    {
        SceneManager.LoadScene(1);
    }
}
