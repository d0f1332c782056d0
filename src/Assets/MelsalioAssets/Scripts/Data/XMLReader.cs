/*
 * Reads and writes an XML file of numbered save slots, and moves each slot's stats between that
 * file and the shared DataInfoHolder. Instance hands out a lazily created component, which loads
 * once from Start or Init: GetSaveData fills saveFileList with each slot's name, class and
 * location, and keeps the savefile nodes that WriteData later rebuilds from. LoadPlayerData copies
 * one slot's six stat categories into the holder. WriteData rewrites the whole file, filling one
 * slot from its arguments and the live stats and copying the others. A copy on disk under
 * Application.dataPath/Resources wins over the bundled Resources asset whenever it exists, and
 * saving needs that copy. During a save the save GUI is shown, and FixedUpdate hides it after a
 * fixed number of physics steps.
 */
using System.Xml;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Assets.YomiAssets.Scripts.Data;

namespace Assets.MelsalioAssets.Scripts.Data {
public class XMLReader : Util {
    /// <summary>
    /// Save data bundled as a Resources asset; GetSaveData parses it first and LoadPlayerData falls
    /// back to it when no disk file exists, so it is null until GetSaveData or a save has loaded
    /// it.
    /// </summary>
    TextAsset PlayerDataFile;
    /// <summary>
    /// Shared stats holder that LoadPlayerData fills and WriteData reads; it is assigned only in
    /// Start or Init, so one of those must run before either method.
    /// </summary>
    private static DataInfoHolder dataCollector;
    /// <summary>
    /// Backing field for Instance.
    /// </summary>
    static XMLReader single;

    /// <summary>
    /// The savefile elements from the last read by GetSaveData or the last write by WriteData;
    /// WriteData rebuilds every slot from this list, so it is null, and a save throws, until
    /// GetSaveData has filled it.
    /// </summary>
    XmlNodeList saveFileNodes;

    /// <summary>
    /// One dictionary per savefile element in document order, so index 0 is the first slot; each
    /// holds only the playername, playerclass and location keys that slot had. GetSaveData only
    /// appends to it and WriteData does not update it.
    /// </summary>
    public List<Dictionary<string, string>> saveFileList = new List<Dictionary<string, string>>();

    /// <summary>
    /// Creates a GameObject named XMLReader carrying this component the first time it is read, and
    /// returns that same component afterwards.
    /// </summary>
    public static XMLReader Instance {
        // Here we use the ?: operator to return 'instance' if 'instance' does not equal null
        // otherwise we assign instance to a new component and return that
        get {
            // Unity's overloaded != treats a destroyed component as null, so a destroyed instance
            // is replaced by a fresh one here.
            return single = (single!= null) ? single : new GameObject("XMLReader").AddComponent<XMLReader>();
        }
    }

    /// <summary>
    /// Set after the first load so that whichever of Start and Init runs first loads the save data
    /// and the other does nothing; without it GetSaveData would append every slot to saveFileList a
    /// second time.
    /// </summary>
    bool initiated = false;
    /// <summary>
    /// Set by WriteData; while true, FixedUpdate counts saveTimer up toward saveDuration.
    /// </summary>
    bool saving = false;
    int saveTimer = 0;
    /// <summary>
    /// Number of fixed steps the save GUI stays visible; see FixedUpdate.
    /// </summary>
    int saveDuration = 60;

	// Use this for initialization
	void Start () {
        // Unlike in Init, this assignment sits outside the initiated check, so it runs even when
        // Init already did the load.
        dataCollector = DataInfoHolder.Instance;

        // saveFileList[0] below throws when the file has no savefile element, so at least one slot
        // must exist.
        if (!initiated) {
            GetSaveData();

            if (player != null){
                // TryGetValue sets player.playerName to null when slot 0 has no playername,
                // replacing any name the player already had; with no player, nothing is applied.
                saveFileList[0].TryGetValue("playername", out player.playerName);
            }

            string level = string.Empty;
            saveFileList[0].TryGetValue("location", out level);
            initiated = true;
        }
    }

    /// <summary>
    /// Runs on each physics step. After WriteData sets saving, saveTimer rises by one per step, and
    /// on the step it passes saveDuration (the 61st with 60) the save GUI is hidden and the
    /// counters reset; at Unity's default 0.02 s fixed step that is about 1.2 seconds.
    /// </summary>
    void FixedUpdate() {
        if (saving) {
            saveTimer += 1;
            if (saveTimer > saveDuration) {
                mainCamera.SaveGUI(false);
                saveTimer = 0;
                saving = false;
            }
        }
    }

    /// <summary>
    /// Same load as Start, callable before Start so that saveFileList, the player's name and the
    /// shared stats reference are ready earlier; the initiated flag keeps the two from loading
    /// twice.
    /// </summary>
    public void Init() {
        if (!initiated) {
            dataCollector = DataInfoHolder.Instance;

            GetSaveData();

            if (player != null) {
                saveFileList[0].TryGetValue("playername", out player.playerName);
            }

            string level = string.Empty;
            saveFileList[0].TryGetValue("location", out level);
            initiated = true;
        }
    }

    /// <summary>
    /// Parses the save XML, appends one dictionary per savefile element to saveFileList, then keeps
    /// the node list in saveFileNodes for WriteData. Calling it again appends the same slots again,
    /// since the list is never cleared.
    /// </summary>
    public void GetSaveData() {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the document are not fetched.
        xmlDoc.XmlResolver = null;
        PlayerDataFile = Resources.Load("SaveData") as TextAsset;

        // The Resources copy is parsed first, then replaced by the file on disk when there is one
        // (a built player has no Resources folder on disk). If the resource is missing,
        // PlayerDataFile is null and this line throws.
        xmlDoc.LoadXml(PlayerDataFile.text);

        // The writable copy sits in the Resources folder under Application.dataPath, the same path
        // LoadPlayerData and WriteData use.
        string filepath = Application.dataPath + "/Resources/SaveData.txt";
        
        // Load discards what LoadXml parsed, so the disk file replaces the bundled content
        // entirely when it exists.
        if (File.Exists(filepath))
            xmlDoc.Load(filepath);

        // Finds savefile elements at any depth in document order, which fixes the slot numbering
        // shared with LoadPlayerData and WriteData.
        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("savefile");

        // Only the three header fields are read here; data and any other children are skipped.
        foreach (XmlNode node in nodeList) {
            //retrieve the save files
            XmlNodeList childList = node.ChildNodes;

            Dictionary<string, string> thisSavedFile = new Dictionary<string, string>();

            foreach (XmlNode nextNode in childList)
            {
                // Dictionary.Add throws if a slot repeats one of these elements, so each may
                // appear at most once per savefile.
                if (nextNode.Name.Equals("playername")) {
                    thisSavedFile.Add("playername", nextNode.InnerText);
                }
                if (nextNode.Name.Equals("playerclass")) {
                    thisSavedFile.Add("playerclass", nextNode.InnerText);
                }
                if (nextNode.Name.Equals("location")) {
                    thisSavedFile.Add("location", nextNode.InnerText);
                }
            }

            // Slots missing some header fields still get an entry, which keeps list indices
            // aligned with slot numbers.
            saveFileList.Add(thisSavedFile);
        }

        saveFileNodes = nodeList;
    }

    /// <summary>
    /// Copies the stats of slot SaveFileID, counted from zero in document order, into the shared
    /// DataInfoHolder; for example, 1 picks the second savefile element. An ID with no matching
    /// slot loads nothing and raises no error.
    /// </summary>
    public void LoadPlayerData(int SaveFileID) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;

        string filepath = Application.dataPath + "/Resources/SaveData.txt";
        
        // Unlike GetSaveData, this uses the Resources asset only when no disk file exists, and
        // then PlayerDataFile must already have been loaded.
        if (File.Exists(filepath))
            xmlDoc.Load(filepath);
        else
            xmlDoc.LoadXml(PlayerDataFile.text);

        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("savefile");

        // Counts the savefile elements seen so far; it is compared with SaveFileID and advanced
        // after every element, matching or not.
        int number = 0;
        
        foreach (XmlNode node in nodeList) {
            if (SaveFileID == number) {
                //retrieve the save files
                XmlNodeList childList = node.ChildNodes;

                // Only the data child matters here; the name, class and location were read by
                // GetSaveData.
                foreach (XmlNode childNode in childList) {
                    //parse out data
                    if (childNode.Name.Equals("data")) {

                        XmlNodeList dataList = childNode.ChildNodes;

                        // Each category holds one element per entry, whose tag is the key and
                        // whose text is the count; for example <weapon><X>3</X></weapon> adds key
                        // X with 3 to the weapon data.
                        foreach (XmlNode dataNode in dataList) {
                            if (dataNode.Name.Equals("weapon")) {
                                XmlNodeList weaponList = dataNode.ChildNodes;
                                foreach (XmlNode weaponNode in weaponList) {
                                    int count;
                                    // TryParse leaves count at 0 for text that is not an integer,
                                    // so a bad weapon entry is added with 0 rather than stopping
                                    // the load.
                                    int.TryParse(weaponNode.InnerText, out count);

                                    // Only the weapon category checks for a missing collection and
                                    // has the holder rebuild it; the other categories assume
                                    // theirs exist.
                                    if (dataCollector.WeaponPreference == null) {
                                        dataCollector.ReInit();
                                    }

                                    dataCollector.WeaponPreference.add(weaponNode.Name, count);
                                }
                            } else if (dataNode.Name.Equals("deathtracking")) {
                                XmlNodeList deathList = dataNode.ChildNodes;
                                foreach (XmlNode deathNode in deathList) {
                                    // DecodeName turns the tag encoded by WriteData back into the
                                    // original name, e.g. Earth_x0020_Boss back into Earth Boss.
                                    dataCollector.DeathTracking.add(XmlConvert.DecodeName(deathNode.Name), int.Parse(deathNode.InnerText));
                                }
                            } else if (dataNode.Name.Equals("gameplan")) {
                                XmlNodeList gamePlanList = dataNode.ChildNodes;
                                foreach (XmlNode gameplanNode in gamePlanList) {
                                    // int.Parse throws on text that is not an integer, so in this
                                    // and the later categories one bad entry ends the load
                                    // part-way, with the earlier entries already added.
                                    dataCollector.GamePlanInference.add(gameplanNode.Name, int.Parse(gameplanNode.InnerText));
                                }
                            } else if (dataNode.Name.Equals("skilleddefense")) {
                                XmlNodeList skilledDeflectList = dataNode.ChildNodes;
                                foreach (XmlNode skilledDeflectNode in skilledDeflectList) {
                                    dataCollector.SkilledDefense.add(skilledDeflectNode.Name, int.Parse(skilledDeflectNode.InnerText));
                                }
                            } else if (dataNode.Name.Equals("defensiveaccuracy")) {
                                XmlNodeList defenseAccuracyList = dataNode.ChildNodes;
                                foreach (XmlNode defenseAccuracyNode in defenseAccuracyList) {
                                    dataCollector.DefensiveAccuracy.add(defenseAccuracyNode.Name, int.Parse(defenseAccuracyNode.InnerText));
                                }
                            } else if (dataNode.Name.Equals("damageratio")) {
                                XmlNodeList damageRatioList = dataNode.ChildNodes;
                                foreach (XmlNode damageRatioNode in damageRatioList) {
                                    dataCollector.DamageRatio.add(damageRatioNode.Name, int.Parse(damageRatioNode.InnerText));
                                }
                            }
                        }
                    }
                }
            }
            number++;
        }
    }

    /// <summary>
    /// Rewrites the whole save file. Slot fileID takes the given name, class and location plus the
    /// live stats from DataInfoHolder. Every other slot is copied from the nodes read by
    /// GetSaveData, or by the last save.
    /// </summary>
    public void WriteData(int fileID, string PlayerName, string LocationName, string PlayerClass) {
        // A save needs this disk file to exist already; WriteData never creates it.
        string filepath = Application.dataPath + "/Resources/SaveData.txt";

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;

        // Without the disk file nothing is changed, the save GUI is not shown and only a log line
        // is written.
        if (File.Exists(filepath))
        {
            // Starts the FixedUpdate countdown that hides the GUI again after saveDuration steps.
            saving = true;
        	mainCamera.SaveGUI(true);
            // The file is loaded only to reuse its root element, whose contents are cleared right
            // after.
            xmlDoc.Load(filepath);
            XmlElement savesRoot = xmlDoc.DocumentElement;

            // Clears the root after loading, so the new content comes only from saveFileNodes,
            // which holds what was last read or written.
            savesRoot.RemoveAll();

            int index = 0;
            // saveFileNodes comes from an earlier document, so its nodes are only read and every
            // new element is created in xmlDoc; with zero slots in it, no savefile element is
            // written at all.
            foreach(XmlNode mainNode  in saveFileNodes){
                XmlNodeList childList = mainNode.ChildNodes;

                // Each rebuilt slot gets its children in a fixed order of playername, playerclass,
                // location and then data, whatever their order in the source.
                XmlElement saveRoot = xmlDoc.CreateElement("savefile");
                XmlElement newPlayerNameEl = null;
                XmlElement newPlayerClassEl = null;
                XmlElement newlocationEl = null;
                XmlElement dataElement = null;

                foreach (XmlNode nextNode in childList){
                    // A header field is written only if the source slot had it, so even slot
                    // fileID gets no new name, class or location when the old slot lacked that
                    // element.
                    if (nextNode.Name.Equals("playername")) {
                        newPlayerNameEl = xmlDoc.CreateElement("playername");
                        if (fileID == index) {
                            newPlayerNameEl.InnerText = PlayerName;
                        } else {
                            newPlayerNameEl.InnerText = nextNode.InnerText;

                        }
                    }

                    if (nextNode.Name.Equals("playerclass")) {
                        newPlayerClassEl = xmlDoc.CreateElement("playerclass");
                        if (fileID == index) {
                            newPlayerClassEl.InnerText = PlayerClass;
                        } else {
                            newPlayerClassEl.InnerText = nextNode.InnerText;

                        }
                    }

                    if (nextNode.Name.Equals("location")) {
                        newlocationEl = xmlDoc.CreateElement("location");
                        if (fileID == index) {
                            newlocationEl.InnerText = LocationName;
                        } else {
                            newlocationEl.InnerText = nextNode.InnerText;

                        }
                    }

                    // The old data of slot fileID is skipped here and replaced further down by the
                    // live stats.
                    if (fileID != index) {
                        if (nextNode.Name.Equals("data")) {
                            XmlNodeList childNodes = nextNode.ChildNodes;

                            dataElement = xmlDoc.CreateElement("data");

                            XmlElement weaponElement = null;
                            XmlElement deathTrackingElement = null;
                            XmlElement gamePlanElement = null;
                            XmlElement skilledDefenseElement = null;
                            XmlElement defensiveAccuracyElement = null;
                            XmlElement damageRatioElement = null;

                            // Only these six categories are carried over; any other child of data
                            // is dropped from the rewritten file.
                            foreach (XmlNode dataNode in childNodes) {
                                if (dataNode.Name.Equals("weapon")) {
                                    weaponElement = xmlDoc.CreateElement("weapon");

                                    XmlNodeList weaponNodes = dataNode.ChildNodes;

                                    foreach (XmlNode wepNode in weaponNodes) {
                                        // Copies tag and text only, so attributes and any nested
                                        // markup in an entry are reduced to its InnerText.
                                        XmlElement newWeaponNameEl = xmlDoc.CreateElement(wepNode.Name);
                                        newWeaponNameEl.InnerText = wepNode.InnerText;

                                        weaponElement.AppendChild(newWeaponNameEl);
                                    }
                                } else if (dataNode.Name.Equals("deathtracking")) {
                                    deathTrackingElement = xmlDoc.CreateElement("deathtracking");

                                    XmlNodeList deathNodes = dataNode.ChildNodes;

                                    foreach (XmlNode deathNode in deathNodes) {
                                        XmlElement newDeathNameEl = xmlDoc.CreateElement(deathNode.Name);
                                        newDeathNameEl.InnerText = deathNode.InnerText;

                                        deathTrackingElement.AppendChild(newDeathNameEl);
                                    }
                                } else if (dataNode.Name.Equals("gameplan")) {
                                    gamePlanElement = xmlDoc.CreateElement("gameplan");

                                    XmlNodeList gameplanNodes = dataNode.ChildNodes;

                                    foreach (XmlNode gameplanNode in gameplanNodes) {
                                        XmlElement newGameplanNameEl = xmlDoc.CreateElement(gameplanNode.Name);
                                        newGameplanNameEl.InnerText = gameplanNode.InnerText;

                                        gamePlanElement.AppendChild(newGameplanNameEl);
                                    }
                                } else if (dataNode.Name.Equals("skilleddefense")) {
                                    skilledDefenseElement = xmlDoc.CreateElement("skilleddefense");

                                    XmlNodeList skilledDeflectNodes = dataNode.ChildNodes;

                                    foreach (XmlNode skilledDef in skilledDeflectNodes) {
                                        XmlElement newSkilledDeflectNameEl = xmlDoc.CreateElement(skilledDef.Name);
                                        newSkilledDeflectNameEl.InnerText = skilledDef.InnerText;

                                        skilledDefenseElement.AppendChild(newSkilledDeflectNameEl);
                                    }
                                } else if (dataNode.Name.Equals("defensiveaccuracy")) {
                                    defensiveAccuracyElement = xmlDoc.CreateElement("defensiveaccuracy");

                                    XmlNodeList defAccNodes = dataNode.ChildNodes;

                                    foreach (XmlNode defAcc in defAccNodes) {
                                        XmlElement newDefAccNameEl = xmlDoc.CreateElement(defAcc.Name);
                                        newDefAccNameEl.InnerText = defAcc.InnerText;

                                        defensiveAccuracyElement.AppendChild(newDefAccNameEl);
                                    }
                                } else if (dataNode.Name.Equals("damageratio")) {
                                    damageRatioElement = xmlDoc.CreateElement("damageratio");

                                    XmlNodeList dmgRatioNodes = dataNode.ChildNodes;

                                    foreach (XmlNode dmgRatio in dmgRatioNodes) {
                                        XmlElement newDmgRatioEl = xmlDoc.CreateElement(dmgRatio.Name);
                                        newDmgRatioEl.InnerText = dmgRatio.InnerText;

                                        damageRatioElement.AppendChild(newDmgRatioEl);
                                    }
                                }
                            }

                            // Categories are appended in this fixed order, and a category missing
                            // from the source stays missing.
                            if (weaponElement != null)
                                dataElement.AppendChild(weaponElement);

                            if (deathTrackingElement != null)
                                dataElement.AppendChild(deathTrackingElement);

                            if (gamePlanElement != null)
                                dataElement.AppendChild(gamePlanElement);

                            if (skilledDefenseElement != null)
                                dataElement.AppendChild(skilledDefenseElement);

                            if (defensiveAccuracyElement != null)
                                dataElement.AppendChild(defensiveAccuracyElement);

                            if (damageRatioElement != null)
                                dataElement.AppendChild(damageRatioElement);
                        }
                    }
                }

                // Slot fileID gets all six categories, even empty ones. An out-of-range fileID
                // matches no slot, so the file is rewritten from copies only and the arguments go
                // unused.
                if (fileID == index) {
                    dataElement = xmlDoc.CreateElement("data");

                    /// WEAPON DATASET
                    XmlElement weaponXMLNode = xmlDoc.CreateElement("weapon");
                    // The collection is read by draining it with remove until isEmpty; each bucket
                    // becomes an element tagged with getValue and holding getData as text, in the
                    // order remove returns them. This array, sized by getSize before draining,
                    // keeps the buckets so they can be put back.
                    Bucket<string>[] savedBuckets = new Bucket<string>[dataCollector.WeaponPreference.getSize()];

                    int increment = 0;
                    while (!dataCollector.WeaponPreference.isEmpty()) {
                        Bucket<string> thisBucket = dataCollector.WeaponPreference.remove();
                        XmlElement newWeaponNameEl = xmlDoc.CreateElement(thisBucket.getValue());
                        newWeaponNameEl.InnerText = "" + thisBucket.getData();

                        savedBuckets[increment] = thisBucket;

                        weaponXMLNode.AppendChild(newWeaponNameEl);

                        increment++;
                    }
                    dataElement.AppendChild(weaponXMLNode);

                    // Re-adds every drained bucket so the holder has its stats again after the
                    // save; without this step the weapon collection would stay empty in memory.
                    foreach (Bucket<string> bucket in savedBuckets) {
                        dataCollector.WeaponPreference.add(bucket.getValue(), bucket.getData());
                    }

                    // DEATH TRACKER DATASETS
                    XmlElement deathTrackXMLNode = xmlDoc.CreateElement("deathtracking");

                    // Same drain, write and restore steps as the weapon data; only these tags are
                    // encoded, so keys of the other categories must already be valid XML names or
                    // CreateElement throws.
                    savedBuckets = new Bucket<string>[dataCollector.DeathTracking.getSize()];

                    increment = 0;
                    while (!dataCollector.DeathTracking.isEmpty()) {
                        Bucket<string> thisBucket = dataCollector.DeathTracking.remove();
                        // Enemy names such as "Earth Boss" are not XML names, so they are encoded.
                        XmlElement newdeathNode = xmlDoc.CreateElement(XmlConvert.EncodeLocalName(thisBucket.getValue()));
                        newdeathNode.InnerText = "" + thisBucket.getData();

                        savedBuckets[increment] = thisBucket;

                        deathTrackXMLNode.AppendChild(newdeathNode);

                        increment++;
                    }
                    dataElement.AppendChild(deathTrackXMLNode);

                    foreach (Bucket<string> bucket in savedBuckets) {
                        dataCollector.DeathTracking.add(bucket.getValue(), bucket.getData());
                    }

                    // GAME PLAN INFERENCING DATASETS:
                    XmlElement gamePlanXMLNode = xmlDoc.CreateElement("gameplan");

                    // This and the remaining two categories repeat the weapon steps, using their
                    // keys as tags without encoding.
                    savedBuckets = new Bucket<string>[dataCollector.GamePlanInference.getSize()];

                    increment = 0;
                    while (!dataCollector.GamePlanInference.isEmpty()) {
                        Bucket<string> thisBucket = dataCollector.GamePlanInference.remove();
                        XmlElement newGameplanNode = xmlDoc.CreateElement(thisBucket.getValue());
                        newGameplanNode.InnerText = "" + thisBucket.getData();

                        savedBuckets[increment] = thisBucket;

                        gamePlanXMLNode.AppendChild(newGameplanNode);

                        increment++;
                    }
                    dataElement.AppendChild(gamePlanXMLNode);

                    foreach (Bucket<string> bucket in savedBuckets) {
                        dataCollector.GamePlanInference.add(bucket.getValue(), bucket.getData());
                    }

                    // SKILLED DEFENSE DATASETS
                    XmlElement skilledDefenseXMLNode = xmlDoc.CreateElement("skilleddefense");

                    savedBuckets = new Bucket<string>[dataCollector.SkilledDefense.getSize()];

                    increment = 0;
                    while (!dataCollector.SkilledDefense.isEmpty()) {
                        Bucket<string> thisBucket = dataCollector.SkilledDefense.remove();
                        XmlElement newSkilledDefNode = xmlDoc.CreateElement(thisBucket.getValue());
                        newSkilledDefNode.InnerText = "" + thisBucket.getData();

                        savedBuckets[increment] = thisBucket;

                        skilledDefenseXMLNode.AppendChild(newSkilledDefNode);

                        increment++;
                    }
                    dataElement.AppendChild(skilledDefenseXMLNode);

                    foreach (Bucket<string> bucket in savedBuckets) {
                        dataCollector.SkilledDefense.add(bucket.getValue(), bucket.getData());
                    }

                    // DEFENSIVE ACCURACY DATASETS
                    XmlElement defAccXMLNode = xmlDoc.CreateElement("defensiveaccuracy");

                    savedBuckets = new Bucket<string>[dataCollector.DefensiveAccuracy.getSize()];

                    increment = 0;
                    while (!dataCollector.DefensiveAccuracy.isEmpty()) {
                        Bucket<string> thisBucket = dataCollector.DefensiveAccuracy.remove();
                        XmlElement newDefAccNode = xmlDoc.CreateElement(thisBucket.getValue());
                        newDefAccNode.InnerText = "" + thisBucket.getData();

                        savedBuckets[increment] = thisBucket;

                        defAccXMLNode.AppendChild(newDefAccNode);

                        increment++;
                    }
                    dataElement.AppendChild(defAccXMLNode);

                    foreach (Bucket<string> bucket in savedBuckets) {
                        dataCollector.DefensiveAccuracy.add(bucket.getValue(), bucket.getData());
                    }

                    // DAMAGE RATIO DATASETS
                    XmlElement damageRatioXMLNode = xmlDoc.CreateElement("damageratio");

                    savedBuckets = new Bucket<string>[dataCollector.DamageRatio.getSize()];

                    increment = 0;
                    while (!dataCollector.DamageRatio.isEmpty()) {
                        Bucket<string> thisBucket = dataCollector.DamageRatio.remove();
                        XmlElement newDmgRatioNode = xmlDoc.CreateElement(thisBucket.getValue());
                        newDmgRatioNode.InnerText = "" + thisBucket.getData();

                        savedBuckets[increment] = thisBucket;

                        damageRatioXMLNode.AppendChild(newDmgRatioNode);

                        increment++;
                    }
                    dataElement.AppendChild(damageRatioXMLNode);

                    foreach (Bucket<string> bucket in savedBuckets) {
                        dataCollector.DamageRatio.add(bucket.getValue(), bucket.getData());
                    }
                }

                if (newPlayerNameEl != null)
                    saveRoot.AppendChild(newPlayerNameEl);

                if (newPlayerClassEl != null)
                    saveRoot.AppendChild(newPlayerClassEl);

                if (newlocationEl != null)
                    saveRoot.AppendChild(newlocationEl);

                // A slot other than fileID with no data element is written without one.
                if (dataElement != null)
                    saveRoot.AppendChild(dataElement);
                // index advances once per source slot, so fileID uses the same zero-based
                // numbering as GetSaveData's list.
                savesRoot.AppendChild(saveRoot);
                index++;     
            }

            XmlElement datahandler = xmlDoc.CreateElement("datahandled");

            XmlElement datahandlerObj = xmlDoc.CreateElement("leveldata");
            datahandlerObj.InnerText = "1";

            // An empty datahandled element follows the last savefile in the written file.
            savesRoot.AppendChild(datahandler);

            // Overwrites the disk file in full; anything not rebuilt above is gone from it.
            xmlDoc.Save(filepath);
            // The next save rebuilds the other slots from what was just written.
            saveFileNodes = xmlDoc.GetElementsByTagName("savefile");

            // Refreshes the asset reference that LoadPlayerData falls back on when the disk file
            // is absent.
            PlayerDataFile = Resources.Load("SaveData") as TextAsset;
        } else {
            Debug.Log("file not found");
        }
    }

    /// <summary>
    /// Returns the list itself, not a copy, so callers share it with this reader; it reflects
    /// GetSaveData's read, not later saves.
    /// </summary>
    public List<Dictionary<string, string>> RetrieveXML() {
        return saveFileList;
    }
}
}
