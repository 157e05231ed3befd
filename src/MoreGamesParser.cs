/*
 * Downloads an XML list of other games and adds one item prefab per entry under this object,
 * resizing the scroll content as items are added. The list is fetched when the object is enabled
 * and has not yet loaded. A failed download reports the error through GameController and hides the
 * panel. ParseGooglePlay builds the same items from store page HTML with regular expressions
 * instead of XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class MoreGamesItem
{
    public string Name;
    public string IMGURL;
    public string Link;
}

public class MoreGamesParser : MonoBehaviour
{
    public GameObject gameItemPrefab;
    bool loaded;
    string errorMessage;

    private void OnEnable()
    {
        // loaded is set only after a successful parse, so each time the object is enabled after a
        // failure the download is tried again.
        if (!loaded)
        {
            StartCoroutine(GetGamesList());
        }
    }

    void Parse(string xml)
    {
        Debug.Log("Parsing...");

        GameItem.MoreGamesList moreGames;
        var deserializer = new XmlSerializer(typeof(GameItem.MoreGamesList));

        using (System.IO.TextReader reader = new System.IO.StringReader(xml))
        using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null }))
        {
            moreGames = (GameItem.MoreGamesList)deserializer.Deserialize(xmlReader);
        }

        foreach(var gameEl in moreGames.list)
        {
            var gameItem = Instantiate(gameItemPrefab);
            gameItem.transform.SetParent(transform, false);
            gameItem.GetComponent<GameItem>().SetupElement(gameEl);
            // The height is worked out again after each item from the child count, for example 3
            // items give 114 + 3 × 173 = 633, and then clamped to 120–972 (6 items would give
            // 1152, clamped to 972).
            int height = 114 + transform.childCount * 173;
            height = Mathf.Clamp(height, 120, 972);
            var rt = transform.parent.parent.GetComponent<RectTransform>().rect;
            rt.height = height;
            transform.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(rt.width, rt.height);
        }
    }

    IEnumerator GetGamesList()
    {
        WWW www = new WWW("http://games.example//MoreGames.xml");
        yield return www;
        if (www.error != null)
        {
            errorMessage = www.error;
            GameController.Instance.Error(errorMessage);
            // The great-grandparent is taken to be the whole panel, so it is hidden when there is
            // nothing to show.
            transform.parent.parent.parent.gameObject.SetActive(false);
        }
        else
        {
            Parse(www.text);
            loaded = true;
        }
        www.Dispose();
    }

    void ParseGooglePlay(string html)
    {
        Debug.Log("Parsing...");
        string pattern = "<div class=\"card no-rationale square-cover apps small\"\\s*(.+?)\\s*</div>";

        MatchCollection matches = Regex.Matches(html, pattern);
        foreach (Match match in matches)
        {
            var item = new GameItem.GameElement();
            var linkPattern = "href=\"\\s*(.+?)\\s*\"";
            var namePattern = "img alt=\"\\s*(.+?)\\s*\"";
            var imgPattern = "src=\"\\s*(.+?)\\s*\"";
            // Each match takes the first href, alt and src in the card. Replace removes the
            // attribute name and quotes. The link gets the store host added, and the image gets
            // "http:" added because its src lacks a scheme.
            item.Link = "https://play.google.com" + Regex.Match(match.Value, linkPattern).Value.Replace("href=", string.Empty).Replace("\"", string.Empty);
            item.Name = Regex.Match(match.Value, namePattern).Value.Replace("img alt=", string.Empty).Replace("\"", string.Empty);
            item.IMGURL = "http:" + Regex.Match(match.Value, imgPattern).Value.Replace("src=", string.Empty).Replace("\"", string.Empty);
            var gameItem = Instantiate(gameItemPrefab);
            gameItem.transform.SetParent(transform, false);
            gameItem.GetComponent<GameItem>().SetupElement(item);
            int height = 114 + transform.childCount * 173;
            height = Mathf.Clamp(height, 120, 972);
            var rt = transform.parent.parent.GetComponent<RectTransform>().rect;
            rt.height = height;
            transform.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(rt.width, rt.height);
        }
    }
}
