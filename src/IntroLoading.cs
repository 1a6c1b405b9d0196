/*
 * Loads the scene named Splash through the older Application.LoadLevel call.
 */
using UnityEngine;

public class IntroLoading : MonoBehaviour
{
    public void LoadSpashScreen()
    {
        Application.LoadLevel("Splash");
    }
}
