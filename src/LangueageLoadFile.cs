/*
 * Fills a dictionary with the key and value children of each Root/text element in an XML text
 * asset under Resources/Languages.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml; 

public class LangueageLoadFile : MonoBehaviour
{
    public static void LoadTextFromFile(string fileName, ref Dictionary<string, string> langDic)
    {
        TextAsset data = (TextAsset)Resources.Load("Languages/" + fileName);

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external entities and DTDs are not fetched while parsing.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(data.text);

        // Clearing first keeps entries from a previously loaded language out of the result.
        langDic.Clear();

        string nodePath = "Root/text";

        XmlNodeList nodes = xmlDoc.SelectNodes(nodePath);
        foreach(XmlNode node in nodes)
        {
            string k = node.SelectSingleNode("key").InnerText;
            string v = node.SelectSingleNode("value").InnerText;
            // Add throws on a duplicate key, so each key must appear only once in the file.
            langDic.Add(k, v);
        }
    }
}
