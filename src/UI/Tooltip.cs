/*
 * Fills shared header and description texts with this element's strings while the pointer is over
 * it, and blanks them on exit. Subclasses can override OnPointerEnter to rewrite the strings
 * before calling the base.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TALRANIA.UI
{
    public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] protected TextMeshProUGUI tooltipHeader;
        [SerializeField] protected TextMeshProUGUI tooltipDesc;
        [SerializeField] protected string tooltipTextHeader;
        [SerializeField] protected string tooltipTextDesc;

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            tooltipHeader.text = tooltipTextHeader;
            tooltipDesc.text = tooltipTextDesc;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            tooltipHeader.text = "";
            tooltipDesc.text = "";
        }
    }
}
