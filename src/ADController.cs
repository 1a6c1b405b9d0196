/*
 * Forwards game requests to the current Android activity. Each public method looks up the static
 * currentActivity field of UnityPlayer and calls one no-argument Java method on it by name.
 * Nothing is passed or returned. The shared instance is built by the static constructor the first
 * time any code touches the class. That instance sits on a GameObject that is kept across scene
 * loads, and QudaoScript reaches it through ADController.instance.
 */
using UnityEngine;


public class ADController : MonoBehaviour
{
    /// <summary>
    /// The one shared component, set only by the static constructor; reading it from another script
    /// is what first triggers that constructor.
    /// </summary>
    public static ADController instance;

    /// <summary>
    /// Runs once, before the first use of the class. The AddComponent call below builds a second
    /// ADController object, but the static constructor does not run again, so there is no
    /// recursion.
    /// </summary>
    static ADController()
    {
        Debug.Log("初始化");

        GameObject adobj = new GameObject("AndroidObj"); //名稱必須跟BaseActivity.java.java中onLoadAD()傳的一樣喔！
        DontDestroyOnLoad(adobj);                        // 過場時不刪除物件
        instance = adobj.AddComponent<ADController>();   //將ADController這個類別加入到物件中
    }

    public void ShowChaPing()
    {
        Debug.Log("一个普通的插屏");
        // The using blocks release the Java class and activity references after each call, and
        // every method below repeats this pattern. The activity is fetched fresh on each call
        // rather than cached.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Invokes the activity's instance method named Move with no arguments; the Java
                // side must define a method by that exact name.
                currentActivityObject.Call("Move");
            }
        }
    }

    public void YinSi()
    {
        Debug.Log("隐私政策");
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivityObject.Call("Yinsi");
            }
        }
    }

    public void KeFu()
    {
        Debug.Log("联系客服或者更多精彩");
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivityObject.Call("Kefu");
            }
        }
    }

    public void Game()
    {
        Debug.Log("更多精彩");
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Game calls the Java method Gengduo, not one named Game.
                currentActivityObject.Call("Gengduo");
            }
        }
    }


    /// <summary>
    /// Writes no log, unlike the others. QudaoScript.Start calls it once when that script starts.
    /// </summary>
    public void Qudao()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivityObject.Call("Qudao");
            }
        }
    }


    // click video to watch ,get golds
    public void OnClickDressVideo()
    {
        Debug.Log("视频广告");
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The Java method name ClickDressVideo matches this C# method name without its On
                // prefix.
                currentActivityObject.Call("ClickDressVideo");
            }
        }
    }
    public void OnClickJewelryVideo()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivityObject.Call("ClickJewelryVideo");
            }
        }
    }

    public void OnClickMakeUpVideo()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The Java method is MakeVideo, not ClickMakeUpVideo.
                currentActivityObject.Call("MakeVideo");
            }
        }
    }

}
