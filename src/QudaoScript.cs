/*
 * On start it calls ADController.Qudao. QudaoReward then changes the kefu and yinsi objects based
 * on the string it is given.
 */
using UnityEngine;
using UnityEngine.UI;


public class QudaoScript : MonoBehaviour
{

    public GameObject kefu;
    public GameObject yinsi;



    private void Start()
    {
        ADController.instance.Qudao();
    }



    public void QudaoReward(string str)
    {
        // The value "1" changes the kefu label, "2" hides both objects, and any other value does
        // nothing.
        if(str=="1")
        {
            kefu.transform.GetChild(0).GetComponent<Text>().text = "联系客服";
        }
        else if(str=="2")
        {
            yinsi.SetActive(false);
            kefu.SetActive(false);
        }

    }

    public void Kefu()
    {
        ADController.instance.KeFu();
    }
    public void Yinsi()
    {
        ADController.instance.YinSi();
    }

}
