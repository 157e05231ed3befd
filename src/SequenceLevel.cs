/*
 * Builds a sequence puzzle from an XML level asset and lays it out on screen. Each element is
 * assigned a target container by index, and any element that is not static also gets a new
 * starting container placed at a random position among the others. Connectors are drawn between
 * linked target containers, and then Centerize scales and centers the active targets. For World 1
 * level 1, a tutorial coroutine draws a guide from each movable element to its target, one element
 * at a time, and locks every other element. Hint and Block work later by changing the elements'
 * isStatic flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;

public class SequenceLevel : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so any code that reads it before Start runs gets null or an earlier
    /// instance.
    /// </summary>
    public static SequenceLevel Instance;
    public GameObject elementPrefab, connectorPrefab, containerPrefab;
    public GameObject rootContainers, targetContainers, elements;
    public Sprite rootContainerSprite;
    Level lvl;
    /// <summary>
    /// Written by Centerize and clamped to the range 1 to 1.5; static elements use it for their own
    /// scale.
    /// </summary>
    public static float scale;
    // Use this for initialization
    void Start () {
        Instance = this;
	}

    public void SetupLevel(string world, int levelId)
    {
        // For example, world "World 1" and level 3 load "Levels/Sequence/World 1/3". If no such
        // asset exists, xmlFile is null and reading .text throws.
        TextAsset xmlFile = Resources.Load<TextAsset>("Levels/Sequence/" + world + "/" + levelId);
        var serializer = new XmlSerializer(typeof(Level));
        using (TextReader reader = new StringReader(xmlFile.text))
        {
            lvl = serializer.Deserialize(reader) as Level;
        }
        // Each element's Place is used as a child index into targetContainers, so it must be
        // smaller than that child count or GetChild throws.
        for(int i = 0; i < lvl.Elements.Length; i++)
        {
            GameObject el = Instantiate(elementPrefab);
            el.transform.SetParent(elements.transform, false);
            // Only the containers that some element refers to are activated; Centerize later
            // measures just the active ones.
            GameObject targetContainer = targetContainers.transform.GetChild(lvl.Elements[i].Place).gameObject;
            targetContainer.SetActive(true);
            targetContainer.GetComponent<SequenceContainer>().neededId = lvl.Elements[i].Id;
            // The target container is the default nest, which the branch below replaces for
            // movable elements.
            el.GetComponent<SequenceElementScript>().targetPlaceIndex = lvl.Elements[i].Place;
            el.GetComponent<SequenceElementScript>().nest = targetContainer;
            if (!lvl.Elements[i].isStatic)
            {
                var rootContainer = Instantiate(containerPrefab);
                rootContainer.transform.SetParent(rootContainers.transform, false);
                rootContainer.GetComponent<Image>().sprite = rootContainerSprite;
                rootContainer.GetComponent<Image>().color = Color.white;
                el.GetComponent<SequenceElementScript>().nest = rootContainer;
                // The new container is already counted in childCount, and the exclusive upper
                // bound lets it land at any index from 0 to the last one, which shuffles the
                // starting order.
                rootContainer.transform.SetSiblingIndex(UnityEngine.Random.Range(0, rootContainers.transform.childCount));
            }
            el.GetComponent<SequenceElementScript>().SetupElement(lvl.Elements[i]);

            //CONNECTORS
            for (int j = 0; j < lvl.Elements[i].Siblings.Length; j++)
            {
                // Because the sibling index equals the Place index, a connector is drawn only
                // toward higher places, so a link listed on both elements is drawn once. For
                // example, places 2 and 5 get one connector, drawn from 2.
                if (lvl.Elements[i].Siblings[j] > targetContainer.transform.GetSiblingIndex())
                {
                    GameObject con = Instantiate(connectorPrefab);
                    con.transform.SetParent(targetContainer.transform, false);
                    
                    Vector3 diff = targetContainers.transform.GetChild(lvl.Elements[i].Siblings[j]).position - targetContainer.transform.position;
                    // Atan2 gives the direction to the sibling in degrees, so a sibling straight
                    // to the right gives 0 and one straight above gives 90. The connector,
                    // parented to this container, is rotated to point at it.
                    float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                    con.transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
                }
            }
        }
        // Runs after every referenced target container has been activated, since it measures only
        // the active ones.
        Centerize();

        if (levelId == 1 && world == "World 1")
        {
            Debug.Log(world);
            TutorialNextStep();
        }
    }

    /// <summary>
    /// Built on the first tutorial step and reused for all later steps.
    /// </summary>
    SequenceElementScript[] tutorialLevelElements = null;
    /// <summary>
    /// Index of the element the next tutorial step will show; it is advanced at the end of each
    /// step.
    /// </summary>
    int tutorialIndex = 0;

    public void ResetTutorial()
    {
        // SetupTutorial increments the index after each step, so stepping back one replays the
        // step just shown.
        tutorialIndex--;
        StartCoroutine(SetupTutorial());
    }

    public void TutorialNextStep()
    {
        StartCoroutine(SetupTutorial());
    }

    IEnumerator SetupTutorial()
    {
        yield return new WaitForSeconds(0.2f);
        // Turning off the layout group stops it from repositioning the root containers, so the
        // guide's start point stays valid.
        rootContainers.GetComponent<GridLayoutGroup>().enabled = false;
        Transform tut = transform.parent.Find("TutorialHelper");
        if(tutorialLevelElements == null)
        {
            // Only movable elements are included, ordered by id, so the steps follow id order.
            tutorialLevelElements = elements.transform.GetComponentsInChildren<SequenceElementScript>().Where(el => !el.isStatic).OrderBy(el => el.id).ToArray();
        }
        // After the last element, the helper is hidden and the tutorial ends.
        if (tutorialIndex >= tutorialLevelElements.Count())
        {
            tut.gameObject.SetActive(false);
            yield break;
        }
        SequenceElementScript startPos = tutorialLevelElements[tutorialIndex];
        Transform endPos = targetContainers.transform.GetChild(startPos.targetPlaceIndex);
        print("start position: " + startPos.nest.transform.position);
        print("end position: " + endPos.transform.position);
        // The height is the world distance divided by 0.0166667, which is about 60 times that
        // distance. For example, a distance of 3 gives a height of about 180, with a fixed width
        // of 3.5.
        tut.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, Vector2.Distance(startPos.nest.transform.position, endPos.transform.position) / 0.0166667f);
        tut.position = startPos.nest.transform.position;
        print(startPos.nest.name);
        Vector2 diff = endPos.position - tut.position;
        diff.Normalize();
        float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        // The helper's length runs along its local y axis, so 90 is subtracted from the x-axis
        // angle to turn y toward the target.
        tut.rotation = Quaternion.Euler(0f, 0f, rot_z -90);
        tut.gameObject.SetActive(true);
        tut.SetAsLastSibling();
        for(int i = 0; i < tutorialLevelElements.Count(); i++)
        {
            // Only the current step's element stays movable; all the others are locked.
            tutorialLevelElements[i].isStatic = i != tutorialIndex;
        }
        tut.Find("Finger").rotation = Quaternion.Euler(0f, 0f, 27f);
        tutorialIndex++;
    }
	void Centerize()
    {
        List<GameObject> containers = new List<GameObject>();
        foreach (Transform t in targetContainers.transform)
        {
            if(t.gameObject.activeSelf)
                containers.Add(t.gameObject);
        }
        // Min and Max throw on an empty list, so at least one container must be active. Here
        // topest holds the smallest y and lowest holds the largest.
        float leftest = containers.Min(x => x.transform.localPosition.x);
        float rightest = containers.Max(x => x.transform.localPosition.x);
        float topest = containers.Min(x => x.transform.localPosition.y);
        float lowest = containers.Max(x => x.transform.localPosition.y);
        float middleX = (rightest + leftest) / 2;
        float middleY = (lowest + topest) / 2;
        Debug.Log(String.Format("Leftest: {0}\nRightest: {1}\nMiddle: {2}\nContainer current position: {3}", 
            leftest,
            rightest,
            middleX,
            targetContainers.transform.localPosition.x - middleX));
        float width = rightest - leftest;
        float height = lowest - topest;
        // The available width is divided by the larger extent plus one container's width. For
        // example, a width of 800 with extents 300 and 200 and a container 100 wide gives 800/400
        // = 2, which is clamped to 1.5.
        scale = targetContainers.GetComponent<RectTransform>().rect.width/ (Mathf.Max(width, height) + containers[0].GetComponent<RectTransform>().rect.width);
        scale = Mathf.Clamp(scale, 1f, 1.5f);
        targetContainers.transform.localScale = new Vector3(scale, scale, 1);
        // After scaling, the midpoint of the children sits at middle times scale from the parent,
        // so subtracting that amount moves the midpoint to the parent's previous position.
        targetContainers.transform.localPosition = new Vector2(targetContainers.transform.localPosition.x - middleX * scale, targetContainers.transform.localPosition.y - middleY * scale);
        foreach(Transform t in elements.transform)
        {
            // Only static elements are resized to match the scaled targets.
            if(t.GetComponent<SequenceElementScript>().isStatic)
                t.localScale = new Vector3(scale, scale, 1);
        }
    }

    public void Hint()
    {
        List<SequenceElementScript> movable = elements.transform.GetComponentsInChildren<SequenceElementScript>().Where(e => !e.isStatic).ToList();
        for(int i = 0; i < movable.Count(); i++)
        {
            // Every movable element is first sent back to the root container with the same index,
            // so there must be at least as many root containers as movable elements.
            movable[i].Replace(rootContainers.transform.GetChild(i).gameObject);
            movable[i].transform.SetAsLastSibling();
        }
        // At least one movable element is needed, because with an empty list the index 0 is out of
        // range.
        SequenceElementScript moved = movable[UnityEngine.Random.Range(0, movable.Count())];
        // Takes the first empty target container that needs this element's id; ToList()[0] throws
        // if none is free.
        moved.Replace(targetContainers.transform.GetComponentsInChildren<SequenceContainer>().Where(cont => cont.neededId == moved.id && cont.nestedElement == null).ToList()[0].gameObject);
        // Once marked static, the element is left out of later Hint calls and tutorial filters,
        // which select only elements that are not static.
        moved.isStatic = true;
    }

    public void Block()
    {
        // Marks every element as static.
        foreach (Transform t in elements.transform)
        {
            t.GetComponent<SequenceElementScript>().isStatic = true;
        }
    }
}
