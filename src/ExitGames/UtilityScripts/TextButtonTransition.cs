/*
 * Swaps a UI Text's colour between NormalColor and HoverColor as the pointer enters and leaves.
 * RequireComponent guarantees the Text exists for Awake to cache.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExitGames.UtilityScripts
{
    [RequireComponent(typeof(Text))]
    public class TextButtonTransition : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {

        public Color NormalColor = Color.white;

        public Color HoverColor = Color.black;

        private Text _text;


        public void Awake()
        {
            // Cached once so the hover handlers can set the colour without looking the Text up
            // again.
            this._text = GetComponent<Text>();
        }


        public void OnPointerEnter(PointerEventData eventData)
        {
            this._text.color = this.HoverColor;
        }


        public void OnPointerExit(PointerEventData eventData)
        {
            this._text.color = this.NormalColor;
        }
    }
}
