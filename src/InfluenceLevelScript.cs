/*
 * Turns an InfluenceLevel loaded from Resources XML into a scene. It switches on the listed slots
 * under TargetPlaces and sets their on/off state and links. It then centres the active slots and
 * draws one line connector per link. The parsed level is kept so that RestartLevel can reapply it.
 * The hint coroutine replays the stored hint moves on it one by one.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class InfluenceLevelScript : MonoBehaviour
{
    Transform elementsHolder;
    Transform connectorsHolder;

    InfluenceLevel currentLevel;

    Vector3 holderPosition;

    public GameObject connectorPrefab;

    public GameObject blinkPrefab;

    /// <summary>
    /// Number of hints already given; ShowHint replays hints 0 through this value, so each call
    /// shows one more than the last.
    /// </summary>
    public int hintsShown;

    private void Awake()
    {
        elementsHolder = transform.FindChild("TargetPlaces");
        connectorsHolder = transform.FindChild("ConnectorsHolder");
        // The original holder position is stored so that Centerize always offsets from it and
        // repeated setups do not add up.
        holderPosition = elementsHolder.localPosition;
    }

    public void SetupLevel(InfluenceLevel lvl)
    {
        currentLevel = lvl;
        foreach (var element in lvl.Elements)
        {
            // Place is used directly as the child index, so the XML slot numbers must match the
            // order of the children under TargetPlaces.
            var el = elementsHolder.GetChild(element.Place);
            el.gameObject.SetActive(true);
            el.GetComponent<InfluenceElement>().isOn = element.isActive;
            // The grandchild is the visual "on" indicator and is kept in step with isOn.
            el.GetChild(0).GetChild(0).gameObject.SetActive(element.isActive);
            el.GetComponent<InfluenceElement>().siblings = element.Siblings;
        }
        // Centring runs before the connectors are made because they take world positions and would
        // be misplaced if the holder moved afterwards.
        Centerize();
        foreach (var element in lvl.Elements)
        {
            var el = elementsHolder.GetChild(element.Place);
            foreach (var a in element.Siblings)
            {
                // A link is drawn only from the lower index to the higher, so a pair that lists
                // each other gets a single connector.
                if (a > el.GetSiblingIndex())
                {
                    var connector = Instantiate(connectorPrefab);
                    connector.transform.SetParent(connectorsHolder);
                    connector.GetComponent<LineRenderer>().SetPosition(0, el.position);
                    connector.GetComponent<LineRenderer>().SetPosition(1, elementsHolder.GetChild(a).position);
                }
            }
        }
    }
    public void RestartLevel()
    {
        foreach (Transform connector in connectorsHolder)
            Destroy(connector.gameObject);
        // Slots switched on by the earlier setup stay active; the same data resets their state and
        // links, and the connectors are rebuilt.
        SetupLevel(currentLevel);
    }

    /// <summary>
    /// Sets up the level from its XML file and shows the tutorial on World 1 level 1.
    /// </summary>
    public void SetupLevel(string world, int levelId)
    {
        var xmlFile = Resources.Load<TextAsset>("Levels/Influence/" + world + "/" + levelId);
        var deserializer = new XmlSerializer(typeof(InfluenceLevel));
        using (TextReader reader = new StringReader(xmlFile.text))
        {
            SetupLevel((InfluenceLevel)deserializer.Deserialize(reader));
        }

        if (levelId == 1 && world == "World 1")
            StartCoroutine(SetupTutorial());
    }
    IEnumerator SetupTutorial()
    {
        var tut = transform.parent.Find("TutorialHelper");
        tut.gameObject.SetActive(true);
        tut.GetComponent<Animator>().SetTrigger("Influence");
        tut.SetAsLastSibling();
        yield return new WaitForSeconds(3f);
        tut.Find("Check").gameObject.SetActive(true);
    }

    public IEnumerator ShowHint()
    {
        InGameController.Instance.SwitchEventSystem(false);
        // With hintsShown = 2 this waits 0.5 s three times and toggles Hints[0], Hints[1] and
        // Hints[2]. Input stays disabled until the loop ends.
        for (int i = 0; i <= hintsShown;i++)
        {
            yield return new WaitForSeconds(0.5f);
            var blink = Instantiate(blinkPrefab);
            blink.transform.position = elementsHolder.GetChild(currentLevel.Hints[i]).position;
            blink.transform.SetParent(elementsHolder, true);
            Destroy(blink, 1);
            // Each hint is a real move on the element, so replaying them on a fresh level copy
            // reproduces every earlier hint.
            elementsHolder.GetChild(currentLevel.Hints[i]).GetComponent<InfluenceElement>().SwapSiblingsAndMe();
        }
        InGameController.Instance.SwitchEventSystem(true);
        hintsShown++;
    }

    public void Block()
    {

    }

    /// <summary>
    /// Finds the bounding box of the active slots' local positions and shifts the holder so that
    /// its middle sits at the stored holder position. For example, x values 100 and 300 give a
    /// middle of 200, so x becomes holderPosition.x - 200. Min and Max throw on an empty list, so
    /// at least one slot must be active.
    /// </summary>
    void Centerize()
    {
        var interactable = new List<GameObject>();
        foreach (Transform item in elementsHolder.transform)
        {
            if (item.gameObject.activeSelf)
            {
                interactable.Add(item.gameObject);
            }
        }
        var minX = interactable.Min(x => x.transform.localPosition.x);
        var maxX = interactable.Max(x => x.transform.localPosition.x);
        var minY = interactable.Min(x => x.transform.localPosition.y);
        var maxY = interactable.Max(x => x.transform.localPosition.y);

        var middleX = (minX + maxX) / 2;
        var middleY = (minY + maxY) / 2;

        elementsHolder.transform.localPosition = new Vector2(holderPosition.x - middleX, holderPosition.y - middleY);
    }
}
