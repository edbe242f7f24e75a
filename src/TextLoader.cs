/*
 * Fills a set of public string fields with interface text for one language, read from an XML file
 * in Resources. loadLanguageData loads the asset "languages/<code>", walks the child elements of
 * each language element, and maps each child's element name to one field. The field gets the text
 * of that child's first attribute. GameManager creates a fresh TextLoader on each language load
 * and hands it out through getTextLoader. A name the file does not contain therefore leaves its
 * field null.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// Holds data only and has no constructor logic. Every field is null until loadLanguageData finds a
/// matching element, so callers must allow for null text.
/// </summary>
public class TextLoader
{
    #region WORLDS
    /// <summary>
    /// Set from the mountains, docks, city, snow, forest, hard, bonus, prem and cs2 elements, in
    /// that order.
    /// </summary>
    public string WORLD_MOUNTAINS;
    public string WORLD_DOCKS;
    public string WORLD_CITY;
    public string WORLD_SNOWLAND;
    public string WORLD_FOREST;
    public string WORLD_HARDCORE;
    public string WORLD_BONUS;
    public string WORLD_PREMIUM;
    public string WORLD_MORE_LEVELS;
    #endregion

    #region VEHICLES
    /// <summary>
    /// Set from the vehicle elements, from boat through dozer. Names are matched whole, so tow and
    /// tower fill different fields and neither captures the other.
    /// </summary>
    public string VEHICLE_BOAT;
    public string VEHICLE_CEMENT_TRUCK;
    public string VEHICLE_CONTAINER_STACKER;
    public string VEHICLE_CONTAINER_TRUCK;
    public string VEHICLE_EXCAVATOR;
    public string VEHICLE_FIRE_TRUCK;
    public string VEHICLE_FORKLIFT;
    public string VEHICLE_HELICOPTER;
    public string VEHICLE_HYDRAULIC_BRAKER;
    public string VEHICLE_PICKUP;
    public string VEHICLE_ROLLER;
    public string VEHICLE_SELF_LOADER;
    public string VEHICLE_SKID_LOADER;
    public string VEHICLE_TELE_FORKLIFT;
    public string VEHICLE_TELE_CRANE;
    public string VEHICLE_TIPPER;
    public string VEHICLE_TOWER_CRANE;
    public string VEHICLE_TOW_TRUCK;
    public string VEHICLE_TRUCK;
    public string VEHICLE_WRECKING_CRANE;
    public string VEHICLE_DUMP_TRUCK;
    public string VEHICLE_TRASH_TRUCK;
    public string VEHICLE_TRAILER;
    public string VEHICLE_BULLDOZER;
    #endregion

    #region LOADED_ELEMENTS
    /// <summary>
    /// Filled from loadDump, loadPickup, loadSelf, loadTipper and loadTrash; matching is
    /// case-sensitive, so loaddump would be ignored.
    /// </summary>
    public string LOAD_ON_DUMP_TRUCK;
    public string LOAD_ON_PICKUP;
    public string LOAD_ON_SELF_LOADER;
    public string LOAD_ON_TIPPER;
    public string LOAD_ON_TRASH_TRUCK;

    #endregion

    #region LEVEL_OBJECTIVES
    /// <summary>
    /// Set from connTrailer, destroyBrick, placeObj, pourCement, tarmacRolling, extinFires, bins
    /// and hole.
    /// </summary>
    public string OBJECTIVE_CONNECT_TRAILER;
    public string OBJECTIVE_DESTROY_BRICK;
    public string OBJECTIVE_PLACE_OBJECT;
    public string OBJECTIVE_POUR_CEMENT;
    public string OBJECTIVE_TARMAC_ROLLING;
    public string OBJECTIVE_EXTINGUISH_FIRES;
    public string OBJECTIVE_EMPTY_BINS;
    public string OBJECTIVE_FILL_THE_HOLE;
    #endregion

    #region LEVEL_GUI
    /// <summary>
    /// Set from worldCom, complete, failed and paused.
    /// </summary>
    public string LEVEL_WORLD_COMPLETED;
    public string LEVEL_COMPLETED;
    public string LEVEL_FAILED;
    public string LEVEL_PAUSED;

    /// <summary>
    /// Set from the selectlan element.
    /// </summary>
    public string SELECT_LANGUAGE;

    // CONTROLLERS
    public string CONTROLLERS_SETTINGS;
    /// <summary>
    /// These three, together with CONTROLLERS_SETTINGS above, come from the setting, saved, default
    /// and close elements.
    /// </summary>
    public string CONTROLLERS_SAVED;
    public string CONTROLLERS_DEFAULT;
    public string CLOSE_BUTTON;

    /// <summary>
    /// Set from ver, prod, des and infoBonus.
    /// </summary>
    public string INFO_VERSION;
    public string INFO_PRODUCTION;
    public string INFO_DESIGN;
    public string INFO_BONUS;

    /// <summary>
    /// Set from skip, bonusLike, bonusWatch, insta, watch and like. The switch lists them in a
    /// different order than the fields, which does not matter because each case assigns by name.
    /// </summary>
    public string SKIP_LEVEL;
    public string BONUS_LIKE_FB_INFO;
    public string BONUS_WATCH_ADD_INFO;
    public string BONUS_FOLLOW_INSTAGRAM_INFO;
    public string BONUS_WATCH;
    public string BONUS_LIKE;

    /// <summary>
    /// Set from exit, exitBut, rateBut and contBut.
    /// </summary>
    public string EXIT_TEXT;
    public string BUTTON_EXIT;
    public string BUTTON_RATE;
    public string BUTTON_CONTINUE;
    #endregion

    /// <summary>
    /// Can be called again on the same instance. Fields named in the new file are overwritten,
    /// while the rest keep their earlier values, so mixing languages needs a new instance.
    /// </summary>
    public void loadLanguageData(string language)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the parser does not fetch external DTDs or entities referenced by the
        // file.
        xmlDoc.XmlResolver = null;

        // language must match a file name under Resources/languages. If none exists the load gives
        // null, the cast keeps it null, and the next line throws NullReferenceException; an asset
        // of another type makes the cast throw InvalidCastException.
        TextAsset textAsset = (TextAsset)Resources.Load("languages/" + language);

        // Malformed XML throws XmlException here, before any field is touched.
        xmlDoc.LoadXml(textAsset.text);

        //root
        XmlNodeList parentNodes = xmlDoc.GetElementsByTagName("language");

        // Finds language elements at any depth, in document order. If the file holds several, a
        // name repeated in a later one overrides the earlier value.
        foreach (XmlNode parent in parentNodes)
        {
            XmlNodeList childNodeList = parent.ChildNodes;

            // ChildNodes also returns whitespace text and comment nodes. Their names begin with
            // '#', so no case matches them and they are skipped.
            foreach (XmlNode childNode in childNodeList)
            {
                // Matching is exact and ordinal. An unknown name falls through with no effect, and
                // a repeated name keeps the value of the last occurrence.
                switch(childNode.Name)
                {
                    case "mountains":
                        // Attributes[0] is the first attribute in document order, whatever its
                        // name. An element with no attributes makes this throw, and InnerText
                        // gives the attribute value with entity references expanded.
                        WORLD_MOUNTAINS = childNode.Attributes[0].InnerText;
                        break;
                    case "docks":
                        WORLD_DOCKS = childNode.Attributes[0].InnerText;
                        break;
                    case "city":
                        WORLD_CITY = childNode.Attributes[0].InnerText;
                        break;
                    case "snow":
                        WORLD_SNOWLAND = childNode.Attributes[0].InnerText;
                        break;
                    case "forest":
                        WORLD_FOREST = childNode.Attributes[0].InnerText;
                        break;
                    case "hard":
                        WORLD_HARDCORE = childNode.Attributes[0].InnerText;
                        break;
                    case "bonus":
                        WORLD_BONUS = childNode.Attributes[0].InnerText;
                        break;
                    case "prem":
                        WORLD_PREMIUM = childNode.Attributes[0].InnerText;
                        break;
                    case "cs2":
                        WORLD_MORE_LEVELS = childNode.Attributes[0].InnerText;
                        break;

                    // The control-settings texts follow. Every case below reads the same first
                    // attribute, so moving the text to a differently named attribute still works
                    // as long as it comes first.
                    case "setting":
                        CONTROLLERS_SETTINGS = childNode.Attributes[0].InnerText;
                        break;
                    case "saved":
                        CONTROLLERS_SAVED = childNode.Attributes[0].InnerText;
                        break;
                    case "default":
                        CONTROLLERS_DEFAULT = childNode.Attributes[0].InnerText;
                        break;
                    case "close":
                        CLOSE_BUTTON = childNode.Attributes[0].InnerText;
                        break;
                    case "selectlan":
                        SELECT_LANGUAGE = childNode.Attributes[0].InnerText;
                        break;

                    // In the info group, ver fills INFO_VERSION from the file's text, not from any
                    // build setting.
                    case "ver":
                        INFO_VERSION = childNode.Attributes[0].InnerText;
                        break;
                    case "prod":
                        INFO_PRODUCTION = childNode.Attributes[0].InnerText;
                        break;
                    case "des":
                        INFO_DESIGN = childNode.Attributes[0].InnerText;
                        break;
                    case "infoBonus":
                        INFO_BONUS = childNode.Attributes[0].InnerText;
                        break;

                    // bonusLike fills BONUS_LIKE_FB_INFO, while the shorter like fills BONUS_LIKE;
                    // the two names are distinct keys.
                    case "bonusLike":
                        BONUS_LIKE_FB_INFO = childNode.Attributes[0].InnerText;
                        break;
                    case "insta":
                        BONUS_FOLLOW_INSTAGRAM_INFO = childNode.Attributes[0].InnerText;
                        break;
                    case "bonusWatch":
                        BONUS_WATCH_ADD_INFO = childNode.Attributes[0].InnerText;
                        break;
                    case "watch":
                        BONUS_WATCH = childNode.Attributes[0].InnerText;
                        break;
                    case "like":
                        BONUS_LIKE = childNode.Attributes[0].InnerText;
                        break;
                    case "skip":
                        SKIP_LEVEL = childNode.Attributes[0].InnerText;
                        break;

                    // exit fills EXIT_TEXT, but exitBut fills the separate button label
                    // BUTTON_EXIT.
                    case "exit":
                        EXIT_TEXT = childNode.Attributes[0].InnerText;
                        break;
                    case "exitBut":
                        BUTTON_EXIT = childNode.Attributes[0].InnerText;
                        break;
                    case "rateBut":
                        BUTTON_RATE = childNode.Attributes[0].InnerText;
                        break;
                    case "contBut":
                        BUTTON_CONTINUE = childNode.Attributes[0].InnerText;
                        break;


                    // worldCom and complete fill different fields, so a file with only complete
                    // leaves LEVEL_WORLD_COMPLETED null.
                    case "worldCom":
                        LEVEL_WORLD_COMPLETED = childNode.Attributes[0].InnerText;
                        break;
                    case "complete":
                        LEVEL_COMPLETED= childNode.Attributes[0].InnerText;
                        break;
                    case "failed":
                        LEVEL_FAILED= childNode.Attributes[0].InnerText;
                        break;
                    case "paused":
                        LEVEL_PAUSED = childNode.Attributes[0].InnerText;
                        break;

                    // The vehicle cases follow; each is a single assignment, so adding a vehicle
                    // needs both a field and a case here.
                    case "boat":
                        VEHICLE_BOAT = childNode.Attributes[0].InnerText;
                        break;
                    case "cement":
                        VEHICLE_CEMENT_TRUCK = childNode.Attributes[0].InnerText;
                        break;
                    case "stacker":
                        VEHICLE_CONTAINER_STACKER = childNode.Attributes[0].InnerText;
                        break;
                    case "contruck":
                        VEHICLE_CONTAINER_TRUCK = childNode.Attributes[0].InnerText;
                        break;
                    case "excavator":
                        VEHICLE_EXCAVATOR = childNode.Attributes[0].InnerText;
                        break;
                    case "firetruck":
                        VEHICLE_FIRE_TRUCK = childNode.Attributes[0].InnerText;
                        break;
                    case "forklift":
                        VEHICLE_FORKLIFT = childNode.Attributes[0].InnerText;
                        break;
                    case "heli":
                        VEHICLE_HELICOPTER = childNode.Attributes[0].InnerText;
                        break;
                    case "braker":
                        VEHICLE_HYDRAULIC_BRAKER = childNode.Attributes[0].InnerText;
                        break;
                    case "pickup":
                        VEHICLE_PICKUP = childNode.Attributes[0].InnerText;
                        break;
                    case "roller":
                        VEHICLE_ROLLER = childNode.Attributes[0].InnerText;
                        break;
                    case "self":
                        VEHICLE_SELF_LOADER = childNode.Attributes[0].InnerText;
                        break;
                    case "skid":
                        VEHICLE_SKID_LOADER = childNode.Attributes[0].InnerText;
                        break;
                    case "telefork":
                        VEHICLE_TELE_FORKLIFT = childNode.Attributes[0].InnerText;
                        break;
                    case "telecrane":
                        VEHICLE_TELE_CRANE = childNode.Attributes[0].InnerText;
                        break;
                    case "tipper":
                        VEHICLE_TIPPER = childNode.Attributes[0].InnerText;
                        break;
                    // tower and tow are separate cases and are matched whole.
                    case "tower":
                        VEHICLE_TOWER_CRANE = childNode.Attributes[0].InnerText;
                        break;
                    case "tow":
                        VEHICLE_TOW_TRUCK = childNode.Attributes[0].InnerText;
                        break;
                    case "truck":
                        VEHICLE_TRUCK = childNode.Attributes[0].InnerText;
                        break;
                    case "wrecking":
                        VEHICLE_WRECKING_CRANE = childNode.Attributes[0].InnerText;
                        break;
                    case "dump":
                        VEHICLE_DUMP_TRUCK = childNode.Attributes[0].InnerText;
                        break;
                    case "trash":
                        VEHICLE_TRASH_TRUCK = childNode.Attributes[0].InnerText;
                        break;
                    case "trailer":
                        VEHICLE_TRAILER = childNode.Attributes[0].InnerText;
                        break;
                    case "dozer":
                        VEHICLE_BULLDOZER = childNode.Attributes[0].InnerText;
                        break;
                    // The load-on cases use camel-case names that differ from the vehicle names,
                    // so dump and loadDump fill different fields.
                    case "loadDump":
                        LOAD_ON_DUMP_TRUCK = childNode.Attributes[0].InnerText;
                        break;
                    case "loadPickup":
                        LOAD_ON_PICKUP = childNode.Attributes[0].InnerText;
                        break;
                    case "loadSelf":
                        LOAD_ON_SELF_LOADER = childNode.Attributes[0].InnerText;
                        break;
                    case "loadTipper":
                        LOAD_ON_TIPPER = childNode.Attributes[0].InnerText;
                        break;
                    case "loadTrash":
                        LOAD_ON_TRASH_TRUCK = childNode.Attributes[0].InnerText;
                        break;


                    // The objective cases close the switch. Elements after the last match are
                    // still visited but set nothing.
                    case "connTrailer":
                        OBJECTIVE_CONNECT_TRAILER = childNode.Attributes[0].InnerText;
                        break;
                    case "destroyBrick":
                        OBJECTIVE_DESTROY_BRICK = childNode.Attributes[0].InnerText;
                        break;
                    case "placeObj":
                        OBJECTIVE_PLACE_OBJECT = childNode.Attributes[0].InnerText;
                        break;
                    case "pourCement":
                        OBJECTIVE_POUR_CEMENT = childNode.Attributes[0].InnerText;
                        break;
                    case "tarmacRolling":
                        OBJECTIVE_TARMAC_ROLLING = childNode.Attributes[0].InnerText;
                        break;
                    case "extinFires":
                        OBJECTIVE_EXTINGUISH_FIRES = childNode.Attributes[0].InnerText;
                        break;
                    case "bins":
                        OBJECTIVE_EMPTY_BINS = childNode.Attributes[0].InnerText;
                        break;
                    case "hole":
                        OBJECTIVE_FILL_THE_HOLE = childNode.Attributes[0].InnerText;
                        break;
                }
            }
        }
    }


}
