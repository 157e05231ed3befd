/*
 * Drives one draggable sequence tile: pressing lifts it, dragging moves its target point, and
 * releasing swaps it into the slot under the pointer. The visible child follows that target each
 * frame. Drag state passes between tiles and slots through the static hoveredContainer, while each
 * slot's nestedElement and each tile's nest point at each other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SequenceElementScript : MonoBehaviour, IDragHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public static GameObject draggingItem;

    public int id;
    public int targetPlaceIndex;
    public int[] siblings;

    //Nest - place where element is located
    
    public GameObject nest;
    public GameObject connectorPrefab;
    public Image background, shadow;
    public Transform target, visuals;

    public bool isStatic;

    public bool smoothTravel;
    public bool moving;
    private Vector3 vel, targetScale;
    private Vector3 scaleVel;

    private void Start()
    {
        StartCoroutine(GoToNest());
    }

    private IEnumerator GoToNest()
    {
        // Waits briefly, then moves the target onto the assigned nest and registers this tile as
        // that slot's occupant.
        yield return new WaitForSeconds(0.05f);

        target.position = nest.transform.position;        
        nest.GetComponent<SequenceContainer>().nestedElement = gameObject;      
    }

    private void Update()
    {
        // While dragging, smoothTravel is false so the visuals stick to the pointer; otherwise
        // they ease toward the target over about 0.1 s.
        visuals.position = smoothTravel ? Vector3.SmoothDamp(visuals.position, target.position, ref vel, 0.1f) : target.position;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isStatic)
            return;

        GetComponent<Animator>().SetTrigger("Dragging");

        SoundEngine.PlaySound(SoundEngine.Sound.ElementTaken, 0.6f);
        smoothTravel = false;
        // Lets raycasts pass through the lifted tile so slots and other tiles beneath it still get
        // pointer enter and exit events.
        background.GetComponent<CanvasGroup>().blocksRaycasts = false;
        draggingItem = gameObject;
        transform.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isStatic)
            return;

        var position = Camera.main.ScreenToWorldPoint(eventData.position);
        target.position = new Vector2(position.x, position.y);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        GetComponent<Animator>().SetTrigger("Normal");
        background.GetComponent<CanvasGroup>().blocksRaycasts = true;
        smoothTravel = true;

        // Only a movable tile over a slot is moved; any other release plays the wrong-placement
        // sound and the tile returns to its nest below.
        if (!isStatic && SequenceContainer.hoveredContainer)
            Replace(SequenceContainer.hoveredContainer);        
        else        
            SoundEngine.PlaySound(SoundEngine.Sound.ElementPlacedWrong, 0.3f); // only when you cannot place element

        target.position = nest.transform.position;
    }

    public void SetupElement(SequenceElement el)
    {
        shadow.sprite = background.sprite = Resources.Load<Sprite>(el.SpriteName);
        isStatic = el.isStatic;
        id = el.Id;
        siblings = el.Siblings;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isStatic)
            return;
        // Hovering over a placed tile counts as hovering its slot, so dropping onto an occupied
        // slot swaps the two tiles.
        SequenceContainer.hoveredContainer = nest;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SequenceContainer.hoveredContainer = null;
    }

    /// <summary>
    /// Moves this tile into newPlace, and any tile already there takes this one's old slot: tile A
    /// in X dropped on Y holding B leaves A in Y and B in X, each rescaled for its slot.
    /// </summary>
    public void Replace(GameObject newPlace)
    {
        SoundEngine.PlaySound(SoundEngine.Sound.ElementPlaced);
        smoothTravel = true;
        nest.GetComponent<SequenceContainer>().nestedElement = null;
        var oldPlace = nest;
        nest = newPlace;
        var otherElement = nest.GetComponent<SequenceContainer>().nestedElement;
        nest.GetComponent<SequenceContainer>().nestedElement = gameObject;

        if (otherElement)
        {
            otherElement.GetComponent<SequenceElementScript>().nest = oldPlace;
            oldPlace.GetComponent<SequenceContainer>().nestedElement = otherElement;
            otherElement.GetComponent<SequenceElementScript>().target.position = oldPlace.transform.position;
            otherElement.GetComponent<SequenceElementScript>().smoothTravel = true;
            //We need to set the SiblingIndex as low as possible to place other item in same container
            otherElement.transform.SetSiblingIndex(transform.parent.childCount - 2);
            otherElement.GetComponent<SequenceElementScript>().targetScale = oldPlace.GetComponent<SequenceContainer>().isTarget ? new Vector3(SequenceLevel.scale, SequenceLevel.scale, 1f) : Vector3.one;
            StartCoroutine(otherElement.GetComponent<SequenceElementScript>().ChangeScale());

        }

        //nest == target part

        target.position = nest.transform.position;
        targetScale = nest.GetComponent<SequenceContainer>().isTarget ? new Vector3(SequenceLevel.scale, SequenceLevel.scale, 1f) : Vector3.one;
        StartCoroutine(ChangeScale());

        //Tutorial specific code
        if (targetPlaceIndex == nest.transform.GetSiblingIndex() && GameController.levelId == 1 && GameController.worldId == "World 1")
        {
            //Go to next step of tutorial
            SequenceLevel.Instance.TutorialNextStep();
        }
        else if(GameController.levelId == 1 && GameController.worldId == "World 1")
        {
            //Reset the part of tutorial
            SequenceLevel.Instance.ResetTutorial();
        }

        InGameController.Instance.CheckResult();
    }

    public IEnumerator ChangeScale()
    {
        // Eases the visuals toward targetScale in 0.01 s steps, testing only the x component, then
        // snaps to the exact value once within 0.02.
        while (Mathf.Abs(visuals.localScale.x - targetScale.x) > 0.02f)
        {
            visuals.localScale = Vector3.SmoothDamp(visuals.localScale, targetScale, ref scaleVel, 0.05f);
            yield return new WaitForSeconds(0.01f);
        }
        visuals.localScale = targetScale;
    }


}
