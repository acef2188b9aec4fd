/*
 * Persists the shared Option values to Option.bin under persistentDataPath. Each save writes an
 * int version followed by the options as a JSON string. Load reads the file back in that same
 * order. With no file, Load fills in defaults in memory without writing anything. Other scripts
 * read and change data directly, and the values reach disk only when Save runs.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class OptionData {

    public static int version = 0;

    public static Option data;

    public static void Save() {
        // FileMode.Create overwrites any earlier file.
        Stream stream = new FileStream(Application.persistentDataPath + "/Option.bin", FileMode.Create, FileAccess.Write);
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(version);
        writer.Write(JsonUtility.ToJson(data));
        writer.Flush();

        stream.Close();
    }

    public static void Load(Text debugText) {
        // Defaults are half volume for both channels, touch shooting and Korean language.
        if(File.Exists(Application.persistentDataPath + "/Option.bin") == false) {
            data.bgmVolume = 0.5f;
            data.seVolume = 0.5f;
            data.shootType = ShootType.touch;
            data.language = "Korea";
            return;
        }

        Stream stream = new FileStream(Application.persistentDataPath + "/Option.bin", FileMode.Open, FileAccess.Read);
        BinaryReader reader = new BinaryReader(stream);
        version = reader.ReadInt32();
        // The version stored in the file replaces the static value.
        data = JsonUtility.FromJson<Option>(reader.ReadString());

        stream.Close();
    }
}
