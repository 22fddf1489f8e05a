using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part for the start: puts the player of player.json (or of the file given as
/// argument) on the backend stand-in, opens the Loading scene, runs frames until the main screen is
/// up and prints what it shows.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "player.json");
        EngineHost.Reset();
        // Scripts' errors are listed at the end instead of in the middle of the screen's text.
        EngineHost.LogToConsole = false;
        GameSparksServer.LoadFile(path);

        // The hero prefabs the player's heroes and caravan name, as Resources/Heroes would hold them.
        GSData doc = GameSparksServer.Document;
        foreach (long id in doc.GetGSData("heroes").GetGSDataList("allHeroes")
            .Concat(doc.GetGSData("caravan").GetGSDataList("slots")).Select(x => x.GetLong("heroID").Value).Distinct())
        {
            GameObject hero = EngineHost.CreatePrefab("Hero" + id);
            hero.AddComponent<HeroStats>().heroID = (int)id;
            EngineHost.RegisterResource("Heroes/Hero" + id, hero);
        }
        // The heading creates the store popup hidden on its first Start.
        GameObject store = EngineHost.CreatePrefab("ShowStorePopup");
        Wire(store.AddComponent<StoreModal>());
        Add(typeof(UITable), store);
        EngineHost.RegisterResource("PopupModals/ShowStorePopup", store);

        EngineHost.RegisterScene(SceneLoader.sceneLoading, () => Add(typeof(LevelLoader), null));
        EngineHost.RegisterScene(SceneLoader.sceneMainScreen, () =>
        {
            GameObject root = Add(typeof(UIRoot), null).gameObject;
            Add(typeof(MainScreenViewController), root);
            Add(typeof(HeadingUI), root);
            Add(typeof(MainScreenManager), root);
        });
        SceneManager.LoadScene(SceneLoader.sceneLoading);

        MainScreenViewController screen = null;
        for (int frame = 0; frame < 100 && (screen == null || Text(screen, "introTextLabel") != "TapStart"); frame++)
        {
            EngineHost.RunFrames(1);
            screen = Object.FindObjectOfType<MainScreenViewController>();
        }
        if (screen == null)
        {
            Console.WriteLine("The main screen did not open (scene: " + SceneManager.GetActiveScene().name + ").");
            return 1;
        }

        HeadingUI heading = Object.FindObjectOfType<HeadingUI>();
        var deck = LocalGameData.DeckData;
        Console.WriteLine("Scene:      " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Connection: " + Text(screen, "introTextLabel"));
        Console.WriteLine("Player:     " + LocalGameData.PersonalData.PlayerName);
        Console.WriteLine("Gold:       " + Text(heading, "gold"));
        Console.WriteLine("Diamonds:   " + Text(heading, "diamond"));
        Console.WriteLine("Level:      " + Text(heading, "levelLabel"));
        Console.WriteLine("Cards:      " + deck.TotalCardsList.Length + " in " + deck.Decks.Length + " decks; \""
            + deck.CurrentDeck.name + "\" (selected) holds " + deck.DeckCards(deck.SelectedDeck).Count());
        Console.WriteLine("Heroes:     " + LocalGameData.HeroData.AllHeroes.Length);
        foreach (Exception e in EngineHost.Exceptions)
        {
            Console.WriteLine("Script error: " + e.GetType().Name + " in " + e.TargetSite.DeclaringType + "." + e.TargetSite.Name);
        }
        return 0;
    }

    static string Text(Component owner, string label)
    {
        return ((UILabel)Field(owner.GetType(), label).GetValue(owner)).text;
    }

    /// <summary>A new object (under parent) with the script, its fields wired.</summary>
    static Component Add(Type type, GameObject parent, string name = null)
    {
        return Wire(Child(parent, name ?? type.Name).AddComponent(type));
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    /// <summary>
    /// Wires every empty serialized field as the editor would: a child for each engine or NGUI part,
    /// the scene's script of a game type (made when missing), one entry for an array.
    /// </summary>
    static Component Wire(Component script)
    {
        for (Type t = script.GetType(); t.Assembly == typeof(LevelLoader).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(script) == null)
                {
                    f.SetValue(script, Part(f.FieldType, script.gameObject, f.Name));
                }
            }
        }
        return script;
    }

    static object Part(Type type, GameObject owner, string name)
    {
        if (type.IsArray)
        {
            Array list = Array.CreateInstance(type.GetElementType(), 1);
            if (!type.GetElementType().IsValueType)
            {
                list.SetValue(Part(type.GetElementType(), owner, name), 0);
            }
            return list;
        }
        if (type == typeof(GameObject) || type == typeof(Transform))
        {
            GameObject child = Child(owner, name);
            return type == typeof(Transform) ? child.transform : child;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            Object found = type.Assembly == typeof(LevelLoader).Assembly ? Object.FindObjectOfType(type) : null;
            if (found != null)
            {
                return found;
            }
            GameObject child = Child(owner, name);
            // A scroll view works through the panel beside it.
            if (type == typeof(UIScrollView))
            {
                child.AddComponent<UIPanel>();
            }
            return Wire(child.AddComponent(type));
        }
        return type == typeof(string) ? "" : type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
    }

    static FieldInfo Field(Type type, string name)
    {
        FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        return f ?? Field(type.BaseType, name);
    }
}
