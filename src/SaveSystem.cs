using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The save slots, kept in Save.bin in persistentDataPath.
/// </summary>
public static class SaveSystem
{
    public static int version = 0;
    public static List<SaveData_001> saveData = new List<SaveData_001>();
    public static int currentSaveSlot;

    public static int numOfData {
        get { return saveData.Count; }
    }

    static string FilePath {
        get { return Application.persistentDataPath + "/Save.bin"; }
    }

    /// <summary>
    /// File format: an Int32 version, an Int32 slot count, then each slot as JSON in a
    /// length-prefixed string. With no file there are no slots.
    /// </summary>
    public static void LoadData()
    {
        saveData.Clear();
        if (File.Exists(FilePath) == false) {
            return;
        }

        Stream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
        BinaryReader reader = new BinaryReader(stream);
        version = reader.ReadInt32();
        int count = reader.ReadInt32();
        for (int i = 0; i < count; i++) {
            saveData.Add(JsonUtility.FromJson<SaveData_001>(reader.ReadString()));
        }

        stream.Close();
    }

    static void SaveFile()
    {
        Stream stream = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(version);
        writer.Write(saveData.Count);
        foreach (SaveData_001 data in saveData) {
            writer.Write(JsonUtility.ToJson(data));
        }
        writer.Flush();

        stream.Close();
    }

    public static void DataClear()
    {
        saveData.Clear();
        File.Delete(FilePath);
    }

    /// <summary>
    /// Starts a new run and adds its slot at the end.
    /// </summary>
    public static void NewSave()
    {
        StaticData.Instance.NewRun();
        saveData.Add(new SaveData_001 { stageClear = 0, life = StaticData.Instance.life });
        SaveFile();
    }

    public static void Load(int slot)
    {
        currentSaveSlot = slot;
        ReadData(slot);
        SceneManager.LoadScene(SceneNames.normalStages[saveData[slot].stageClear]);
    }

    /// <summary>
    /// Puts the slot's run state into StaticData, at full HP and with no stars.
    /// </summary>
    public static void ReadData(int slot)
    {
        StaticData.Instance.NewRun();
        StaticData.Instance.life = saveData[slot].life;
    }

    public static void WriteData(int slot, int stageClear)
    {
        saveData[slot].stageClear = stageClear;
        saveData[slot].life = StaticData.Instance.life;
        SaveFile();
    }
}
