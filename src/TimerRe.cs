using UnityEngine;
using UnityEngine.UI;

public class TimerRe : MonoBehaviour
{
    float startingTime = 121;
    float currentTime;
    public Text timerText;
    // Start is called before the first frame update
    void Start()
    {
        currentTime = startingTime;
    }

    // Update is called once per frame
   public bool Update()
   
    {
     
        currentTime -= 1 * Time.deltaTime;

        string minutess = ((int)currentTime / 60).ToString();
        string secondss = ((int)currentTime % 60).ToString();

        timerText.text = minutess + ":" + secondss;

        if (currentTime <= 0)
        {
            timerText.text = "A boss is appeared";
            return false;
        }
        return true;
    }
}
