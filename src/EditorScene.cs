/*
 * On start, sets "temp" as the level to load and copies the background ID from temp.xml in the
 * persistent data folder into GameManager.worldID. It then loads scene index 2.
 */
using System.Xml;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EditorScene : MonoBehaviour {

    private GameManager gameManager;

    void Start() {
        gameManager = GameManager.getInstance;
        gameManager.levelToLoad = "temp";
        loadBackgroundID();
        SceneManager.LoadScene(2);
    }

    private void loadBackgroundID() {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the parser does not fetch external resources referenced by the XML.
        xmlDoc.XmlResolver = null;

        string filePath = Application.persistentDataPath + "/temp.xml";
        // This throws if temp.xml does not exist, and then the scene load below never happens.
        string levelXml = File.ReadAllText(filePath);

        xmlDoc.LoadXml(levelXml);
        XmlNodeList levelsList = xmlDoc.GetElementsByTagName("level");

        foreach (XmlNode levelInfo in levelsList) {
            XmlNodeList levelcontent = levelInfo.ChildNodes;

            foreach (XmlNode levelsItens in levelcontent) {
                switch(levelsItens.Name) {
                    case "bg":
                        // Parses the first attribute of each "bg" child as an int; if there are
                        // several, the last one wins.
                        gameManager.worldID = Int32.Parse(levelsItens.Attributes[0].InnerText);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
