/*
 * XML-serializable level data: a world name and its elements, each with place, id, sprite name,
 * static flag and sibling ids.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlRoot("Level")]
public class Level
{
    [XmlElement("World")]
    public string World;

    [XmlArray("Elements")]
    public SequenceElement[] Elements;
}

[Serializable]
public class SequenceElement
{
    public int Place;
    public int Id;
    public string SpriteName;
    public bool isStatic;
    
    public int[] Siblings;
}
