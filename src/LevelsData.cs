/*
 * Loads the level definitions from a JSON file in streaming assets and keeps them as a map from
 * level number to Level objects for the rest of the game to query. LoadLevels starts the
 * Cr_LoadLevels coroutine, which reads the file text, takes its "levels" array and builds each
 * level's tables, customers, orders, upgrades and bonus tasks. IsLoaded turns true only after
 * every entry is parsed. Until then the lookups see an empty dictionary, so callers should wait
 * for IsLoaded before reading levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using WyrmTale;
using Debug = UnityEngine.Debug;

public class LevelsData : GlobalSingletonBehaviour<LevelsData> {
    private const string _fileLevels = "Levels.txt";
    /// <summary>
    /// Keyed by each entry's "number" field, not by its position in the JSON array.
    /// </summary>
    private Dictionary<int, Level> Levels = new Dictionary<int, Level>();
    public bool IsLoaded { get; set; }
    private JSON[] _arrayJson;
    public JSON[] ArrayJson {
        get {
            return _arrayJson;
        }
    }
    private Coroutine cr_loadlevels;
    public void LoadLevels() {
        if (IsLoaded) {
            return;
        }
        // The handle is kept after the coroutine starts, so repeated calls during or after loading
        // do not start a second load.
        if (cr_loadlevels == null) {
            cr_loadlevels = StartCoroutine(Cr_LoadLevels());
        }
    }
    public IEnumerator Cr_LoadLevels() {
        string levelsInfo;
        // On Android the streaming assets sit inside the compressed package and cannot be read
        // with File, so mobile platforms fetch the file through WWW instead.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            string filePath = Application.streamingAssetsPath + "/Levels/" + _fileLevels;
            if (!filePath.Contains("://")) {
                filePath = "file://" + filePath;
            }

            WWW www = new WWW(filePath);
            yield return www;
            levelsInfo = www.text;
            Debug.Log(levelsInfo);
        } else {
            levelsInfo =  File.ReadAllText(Application.streamingAssetsPath + "/Levels/" + _fileLevels);
            Debug.Log(levelsInfo);
        }
        
        var j = new JSON();
        j.serialized = levelsInfo;

        _arrayJson = j.ToArray<JSON>("levels");
        // A fresh dictionary replaces whatever the field held, so a load never mixes with earlier
        // contents.
        Levels = new Dictionary<int, Level>();
        int arrayJsonLength = _arrayJson.Length;

        int numberLevel= 0;
        int timeLevel = 0;
        int goalLevel = 0;
        int expertLevel = 0;
        int maxbonusLevel = 0;
        int typeClient = 0;
        int timeClient = 0;
        int delayClient = 0;
        int valueUpgrade = 0;
        int valueTask = 0;

        for (int a = 0; a < arrayJsonLength; a++) {
            numberLevel = _arrayJson[a].ToInt("number");
            timeLevel = _arrayJson[a].ToInt("time");
            goalLevel = _arrayJson[a].ToInt("goal");
            expertLevel = _arrayJson[a].ToInt("expert");
            maxbonusLevel = _arrayJson[a].ToInt("maxBonus");
            List<Table> tables = new List<Table>();
            Dictionary<string, int> upgradesDic = new Dictionary<string, int>();
            Dictionary<string, int> bonustasksDic = new Dictionary<string, int>();


            var jTables = _arrayJson[a].ToArray<JSON>("tables");
            var jUpgrades = _arrayJson[a].ToArray<JSON>("upgrades");
            var jBonusTasks = _arrayJson[a].ToArray<JSON>("bonusTasks");

            for (int b = 0; b < jTables.Length; b++) {
                string tag = jTables[b].ToString("tag");
                int number = jTables[b].ToInt("number");

                // If a level lists two tables with the same number, only the first is kept and
                // later ones are skipped.
                if (TableIsExist(tables, number)) continue;

                List<Client> clients = new List<Client>();

                var jClients = jTables[b].ToArray<JSON>("customers");
                for (int c = 0; c < jClients.Length; c++) {
                    typeClient = jClients[c].ToInt("type");
                    timeClient = jClients[c].ToInt("time");
                    delayClient = jClients[c].ToInt("delay");

                    // Each order is an ingredient name, resolved through GameConst. Empty or null
                    // names are dropped, so a customer may end up with fewer orders than listed,
                    // or none.
                    var jOrders = jClients[c].ToArray<string>("orders").OfType<string>().ToList();

                    List<ClientOrder> listOrders = new List<ClientOrder>();
                    for (int d = 0; d < jOrders.Count; d++) {
                        if (string.IsNullOrEmpty(jOrders[d]))
                            continue;
                        listOrders.Add(new ClientOrder(GameConst.GetIngredientWithName(jOrders[d])));
                    }
                    clients.Add(new Client(typeClient, timeClient, delayClient, listOrders));
                }

                tables.Add(new Table(tag, number, clients));
            }

            for (int e = 0; e < jUpgrades.Length; e++) {
                string key = jUpgrades[e].ToString("key");
                valueUpgrade = jUpgrades[e].ToInt("value");
                // If a key repeats, the first value wins. The bonus tasks below follow the same
                // rule.
                if (upgradesDic.ContainsKey(key))
                    continue;
                upgradesDic.Add(key, valueUpgrade);
            }

            for (int f = 0; f < jBonusTasks.Length; f++) {
                string key = jBonusTasks[f].ToString("key");
                valueTask = jBonusTasks[f].ToInt("value");
                if (bonustasksDic.ContainsKey(key))
                    continue;
                bonustasksDic.Add(key, valueTask);
            }
            // Dictionary.Add throws if two levels share a number. That would end the coroutine
            // before IsLoaded is set.
            Levels.Add(numberLevel, new Level(numberLevel, timeLevel, goalLevel, expertLevel, maxbonusLevel, tables, upgradesDic, bonustasksDic));

        }
        IsLoaded = true;
        if (cr_loadlevels != null) {
            StopCoroutine(cr_loadlevels);
        }
    }

    /// <summary>
    /// Linear scan of the list. Null entries are ignored rather than compared.
    /// </summary>
    public bool TableIsExist(List<Table> tables, int number) {
        foreach (var t in tables) {
            if (t != null) {
                if (t.Number == number) return true;
            }
        }
        return false;
    }

    private void AddText(FileStream fs, string value) {
        byte[] info = new UTF8Encoding(true).GetBytes(value);
        fs.Write(info, 0, info.Length);
    }

    public bool IsExist(int number) {
        return Levels.ContainsKey(number);
    }

    public Dictionary<int, Level> GetLevels() {
        return Levels;
    }

    /// <summary>
    /// Returns null both for unknown numbers and for any number asked before loading completes.
    /// </summary>
    public Level GetLevel(int number) {
        if (Levels.ContainsKey(number)) return Levels[number];
        return null;
    }

    /// <summary>
    /// Before loading finishes, this returns 0 because the dictionary starts out empty.
    /// </summary>
    public int CountLevels {
        get {
            if (Levels != null) {
                return Levels.Count();
            }
            return ArrayJson.Length;
        }
    }

}
