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

        string minutes = ((int)currentTime / 60).ToString();
        string seconds = ((int)currentTime % 60).ToString();

        timerText.text = minutes + ":" + seconds;

        if (currentTime <= 0)
        {
            timerText.text = "A boss is appeared";
            return false;
        }
        return true;
    }
}
