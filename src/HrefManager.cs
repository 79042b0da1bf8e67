/*
 * Opens web links from clickable text: when the TextPic component on the same object reports a
 * clicked link name, the handler looks it up in the inspector-filled name/URL list and opens the
 * matching URL. The listener is attached on enable and detached on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class HrefManager : MonoBehaviour
{
    public List<HyperLinkDetails> hyperLinkDetails = new List<HyperLinkDetails>();

    void OnEnable()
    {
        gameObject.GetComponent<TextPic>().onHrefClick.AddListener(OnHrefClick);
    }

    void OnDisable()
    {
        gameObject.GetComponent<TextPic>().onHrefClick.RemoveListener(OnHrefClick);
    }

    void OnHrefClick(string hrefName)
    {
        Debug.Log("Click on the " + hrefName);
        // The search is linear and stops at the first name that matches, so with duplicate names
        // the earliest entry wins; an unknown name opens nothing.
        for (int i = 0; i < hyperLinkDetails.Count; i++)
        {
            if (hyperLinkDetails[i].hyperlinkName == hrefName)
            {
                Application.OpenURL(hyperLinkDetails[i].hyperlinkURL);
                break;
            }
        }
    }
}

[System.Serializable]
public class HyperLinkDetails
{
    public string hyperlinkName;
    public string hyperlinkURL;
}
