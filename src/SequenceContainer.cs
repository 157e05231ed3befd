/*
 * Marks a slot that can hold one element; pointer enter and exit keep one static reference to the
 * slot currently under the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SequenceContainer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public GameObject nestedElement;

	public static GameObject hoveredContainer = null;

	public int neededId = 0;
	public bool isTarget = false;
	
	public void OnPointerEnter(PointerEventData eventData)
	{
		hoveredContainer = gameObject;
	}
	
	public void OnPointerExit(PointerEventData eventData)
	{
		hoveredContainer = null;
	}
}
