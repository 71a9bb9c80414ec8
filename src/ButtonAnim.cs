/*
 * Shows the assigned arrow image while the pointer hovers over this UI element and hides it again
 * when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonAnim :MonoBehaviour,  IPointerEnterHandler, IPointerExitHandler 
{

 public GameObject FlecheAnim;

       void Update(){
       }

       void Start(){
           
       }


       public void OnPointerEnter(PointerEventData eventData){
        FlecheAnim.GetComponent<Image>().enabled = true;
       }

       public void OnPointerExit(PointerEventData eventData){
        FlecheAnim.GetComponent<Image>().enabled = false;
       }

}
