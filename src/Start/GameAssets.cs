using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

// The game's assets, loaded from Data/GameData.json as the Unity editor had them: the crops, the
// levels of the level list and the editor's level. Art is a blank placeholder of its own name.
public class GameAssets
{
    public Dictionary<string, Crop> crops = new Dictionary<string, Crop>();
    public LevelList levelList;
    public Level editorLevel;

    public static GameAssets Load(string path)
    {
        using JsonDocument document = JsonDocument.Parse(File.ReadAllText(path));
        JsonElement root = document.RootElement;
        GameAssets assets = new GameAssets();

        // crops are referenced by name, so all of them exist before any is filled in
        foreach (JsonProperty crop in root.GetProperty("crops").EnumerateObject())
        {
            assets.crops[crop.Name] = assets.Create<Crop>(crop.Name);
        }
        foreach (JsonProperty crop in root.GetProperty("crops").EnumerateObject())
        {
            assets.Fill(assets.crops[crop.Name], crop.Value);
        }

        assets.levelList = assets.Create<LevelList>("LevelList");
        foreach (JsonProperty level in root.GetProperty("levels").EnumerateObject())
        {
            assets.levelList.levels.Add(assets.Fill(assets.Create<Level>(level.Name), level.Value));
        }
        foreach (JsonProperty level in root.GetProperty("editorLevel").EnumerateObject())
        {
            assets.editorLevel = assets.Fill(assets.Create<Level>(level.Name), level.Value);
        }
        return assets;
    }

    private T Create<T>(string name) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    // sets each field that the file names, private serialized ones too
    private T Fill<T>(T target, JsonElement json)
    {
        foreach (JsonProperty property in json.EnumerateObject())
        {
            FieldInfo field = target.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(target, Read(field.FieldType, property.Value));
        }
        return target;
    }

    private object Read(Type type, JsonElement json)
    {
        if (type == typeof(int))
        {
            return json.GetInt32();
        }
        if (type == typeof(bool))
        {
            return json.GetBoolean();
        }
        if (type == typeof(string))
        {
            return json.GetString();
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, json.GetString());
        }
        if (type == typeof(Vector2Int))
        {
            return new Vector2Int(json[0].GetInt32(), json[1].GetInt32());
        }
        if (type == typeof(Crop))
        {
            return crops[json.GetString()];
        }
        if (type == typeof(Sprite))
        {
            return new Sprite { name = json.GetString() };
        }
        if (typeof(IList).IsAssignableFrom(type))
        {
            IList list = (IList)Activator.CreateInstance(type);
            foreach (JsonElement item in json.EnumerateArray())
            {
                list.Add(Read(type.GetGenericArguments()[0], item));
            }
            return list;
        }
        // a struct such as Seed or CropState
        return Fill(Activator.CreateInstance(type), json);
    }
}
