/*
 * Stops a parent scroll list from moving while a button inside it is held. The ScrollRect is found
 * once at Start, disabled on pointer down and re-enabled on pointer up. If none is found, both
 * handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExitGames.UtilityScripts
{
    public class ButtonInsideScrollList : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {

        ScrollRect scrollRect;



        // Use this for initialization
        void Start()
        {
            this.scrollRect = this.GetComponentInParent<ScrollRect>();
        }


        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (this.scrollRect != null)
            {
                // Stopping first kills leftover scroll momentum, and disabling ensures the press
                // can't drag the list.
                this.scrollRect.StopMovement();
                this.scrollRect.enabled = false;
            }
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (this.scrollRect != null && !this.scrollRect.enabled)
            {
                this.scrollRect.enabled = true;
            }
        }
    }
}
