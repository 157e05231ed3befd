using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One game of the More games feed: its name, its picture loaded from IMGURL, and Link opened on
/// a tap.
/// </summary>
public class GameItem : MonoBehaviour
{
    /// <summary>
    /// The feed: a MoreGames root holding one Game element per game.
    /// </summary>
    [XmlRoot("MoreGames")]
    public class MoreGamesList
    {
        [XmlElement("Game")]
        public List<GameElement> list;
    }

    public class GameElement : MoreGamesItem
    {
    }

    public Text nameText;
    public Image image;

    public void SetupElement(GameElement element)
    {
        nameText.text = element.Name;
        StartCoroutine(LoadImage(element.IMGURL));
        GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(element.Link));
    }

    IEnumerator LoadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
            image.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        www.Dispose();
    }
}
