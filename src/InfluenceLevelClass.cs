/*
 * XML data model for one Influence level: world name, element slots with their start state and
 * linked slots, and the ordered hint slots.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("Level")]
public class InfluenceLevel
{
    [XmlElement("World")]
    public string World;
    [XmlArray("Elements")]
    public InfluenceElementClass[] Elements;
    [XmlArray("Hints")]
    public int[] Hints;
    public InfluenceLevel()
    {

    }
}

[Serializable]
public class InfluenceElementClass
{
    /// <summary>
    /// Child index of the slot under TargetPlaces; Siblings holds the indices of the slots it is
    /// linked to.
    /// </summary>
    public int Place;
    public bool isActive;
    public int[] Siblings;
}
