using UnityEngine;

public class EchoEffect : MonoBehaviour
{
    private float start = 2; 
    private float timebtspawn;
    public GameObject echo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (timebtspawn <= 0){
            Instantiate(echo , transform.position , Quaternion.identity);
            timebtspawn = start;
        }else{
            timebtspawn -= Time.deltaTime;
        }
        
    }
}
