// Stand-in for the iCloud key-value sync plug-in (CloudPrefs, IMerger, MaxMerger): own code, written
// from the game's calls. The cloud is an in-memory store the host can read and fill (Cloud);
// Synchronize merges each registered key between PlayerPrefs and that store.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>Settles a key whose local and cloud values differ.</summary>
public interface IMerger
{
    int Merge(int local, int cloud);
    string Merge(string local, string cloud);
}

/// <summary>Keeps the larger value; for strings the non-empty one, then the larger (ordinal).</summary>
public class MaxMerger : IMerger
{
    public int Merge(int local, int cloud) { return Math.Max(local, cloud); }
    public string Merge(string local, string cloud)
    {
        if (string.IsNullOrEmpty(local)) return cloud;
        if (string.IsNullOrEmpty(cloud)) return local;
        return string.CompareOrdinal(local, cloud) >= 0 ? local : cloud;
    }
}

public static class CloudPrefs
{
    enum Kind { Int, String }

    /// <summary>Host-side: the cloud store, values as invariant-culture text. Kept across ResetStatics.</summary>
    public static readonly Dictionary<string, string> Cloud = new Dictionary<string, string>();

    static readonly Dictionary<string, (Kind kind, IMerger merger)> _keys = new Dictionary<string, (Kind, IMerger)>();

    public static event Action OnCloudSync;

    /// <summary>A null merger lets the local value win when both sides have one.</summary>
    public static void RegisterInt(string key, IMerger merger) { _keys[key] = (Kind.Int, merger); }
    public static void RegisterString(string key, IMerger merger) { _keys[key] = (Kind.String, merger); }

    /// <summary>Merges every registered key, writes the result to both PlayerPrefs and the cloud,
    /// then raises OnCloudSync.</summary>
    public static void Synchronize()
    {
        CultureInfo inv = CultureInfo.InvariantCulture;
        foreach (var entry in _keys)
        {
            string key = entry.Key;
            Kind kind = entry.Value.kind;
            IMerger merger = entry.Value.merger;
            bool hasLocal = PlayerPrefs.HasKey(key);
            bool hasCloud = Cloud.TryGetValue(key, out string cloud);
            if (!hasLocal && !hasCloud) continue;

            string result;
            if (kind == Kind.Int)
            {
                int local = PlayerPrefs.GetInt(key);
                int c = hasCloud ? int.Parse(cloud, inv) : 0;
                int v = !hasCloud ? local : !hasLocal ? c : merger == null ? local : merger.Merge(local, c);
                PlayerPrefs.SetInt(key, v);
                result = v.ToString(inv);
            }
            else
            {
                string local = PlayerPrefs.GetString(key);
                result = !hasCloud ? local : !hasLocal ? cloud : merger == null ? local : merger.Merge(local, cloud);
                PlayerPrefs.SetString(key, result);
            }
            Cloud[key] = result;
        }
        if (OnCloudSync != null) OnCloudSync();
    }

    static void ResetStatics()
    {
        _keys.Clear();
        OnCloudSync = null;
    }
}
