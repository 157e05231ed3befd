/*
 * A toggle element in an Influence level. Flipping it also flips every sibling listed by child
 * index, then asks InGameController to check whether all elements are on.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfluenceElement : MonoBehaviour
{
    /// <summary>
    /// Child indices under the same parent; each must be in range.
    /// </summary>
    public int[] siblings;
    public bool isOn;
    public GameObject shadowPrefab;
    public void SwapSiblingsAndMe()
    {

        isOn = !isOn;
        // The first grandchild shows the on state.
        transform.GetChild(0).GetChild(0).gameObject.SetActive(isOn);
        foreach(int i in siblings)
        {
            bool sibOn = transform.parent.GetChild(i).GetComponent<InfluenceElement>().isOn;
            transform.parent.GetChild(i).GetComponent<InfluenceElement>().isOn = !sibOn;
            transform.parent.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(!sibOn);
            // One shadow is made per affected sibling, created at this element under the root. It
            // is moved first among its siblings so it renders behind, and it is given the
            // sibling's position as its target. It is tinted dark red when that sibling turns on.
            GameObject shadow = Instantiate<GameObject>(shadowPrefab, transform.root, false);
            shadow.transform.position = transform.position;
            shadow.transform.SetAsFirstSibling();
            shadow.GetComponent<ShadowScript>().target = transform.parent.GetChild(i).position;
            if(sibOn==false)
                shadow.GetComponent<Image>().color = new Color32(83, 0, 0, 105);
        }
        SoundEngine.PlaySound(SoundEngine.Sound.ElementPlaced);
        InGameController.Instance.CheckResult();
    }
}
