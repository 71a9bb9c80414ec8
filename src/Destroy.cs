using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float destroytime = 1;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("destroy");
    }
    // Update is called once per frame
    void Update()
    {
    }
    IEnumerator destroy(){
        yield return new WaitForSeconds(destroytime);
        Destroy(gameObject);
    }
}
