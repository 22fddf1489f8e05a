// Stand-in for Unity's Resources (UnityEngine): assets registered by EngineHost.RegisterResource under a path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>Loads registered assets by path (the asset itself, not a copy); LoadAll takes a folder.</summary>
public static class Resources
{
    static readonly List<(string path, Object asset)> sAssets = new List<(string, Object)>();

    static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

    internal static void Add(string path, Object asset) => sAssets.Add((Normalize(path), asset));

    internal static void Clear() => sAssets.Clear();

    // Registered assets at the path (or under it, for a folder) of the type, or that type's component on a GameObject asset.
    static IEnumerable<Object> Find(string path, Type type, bool folder)
    {
        string p = Normalize(path);
        foreach (var (assetPath, asset) in sAssets)
        {
            bool match = string.Equals(assetPath, p, StringComparison.OrdinalIgnoreCase)
                || folder && (p.Length == 0 || assetPath.StartsWith(p + "/", StringComparison.OrdinalIgnoreCase));
            Object found = !match || !asset ? null : type.IsInstanceOfType(asset) ? asset : (asset as GameObject)?.GetComponent(type);
            if (found)
            {
                yield return found;
            }
        }
    }

    public static Object Load(string path) => Load(path, typeof(Object));

    public static Object Load(string path, Type systemTypeInstance) => Find(path, systemTypeInstance, false).FirstOrDefault();

    public static Object[] LoadAll(string path, Type systemTypeInstance) => Find(path, systemTypeInstance, true).ToArray();

    public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
}
