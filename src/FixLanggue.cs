using UnityEngine;

public class FixLanggue : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if(GameObject.Find("Language_manager").GetComponent<Language>().lc == 0){
            this.GetComponent<UnityEngine.UI.Dropdown>().value = 0 ; 
        }else{
             this.GetComponent<UnityEngine.UI.Dropdown>().value = 1 ; 
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
