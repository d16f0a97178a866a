// Stand-in for the Windows registry (Microsoft.Win32.Registry), which these machines lack.
// Mono's own registry keeps key names as lower-case folders and reads '/' as a separator, so
// it cannot hold keys such as "/Bravalio/ApplicatiWS1". This pair sits in the global namespace,
// where the compiler finds it before "using Microsoft.Win32". Keys keep their names as given
// and are matched ignoring case, as Windows does. Everything lives in one text file named by
// the WINDOWS_REGISTRY_FILE environment variable (default ~/registry.txt):
//   [HKEY_LOCAL_MACHINE\Software\Vendor\Key]
//   ValueName=value
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

public static class Registry
{
    public static readonly RegistryKey LocalMachine = new RegistryKey("HKEY_LOCAL_MACHINE");
}

public class RegistryKey
{
    readonly string path;

    internal RegistryKey(string path)
    {
        this.path = path;
    }

    static string FileName
    {
        get
        {
            string file = Environment.GetEnvironmentVariable("WINDOWS_REGISTRY_FILE");
            return string.IsNullOrEmpty(file) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "registry.txt") : file;
        }
    }

    static SortedDictionary<string, Dictionary<string, string>> Load()
    {
        SortedDictionary<string, Dictionary<string, string>> keys = new SortedDictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        if (!File.Exists(FileName))
            return keys;
        Dictionary<string, string> values = null;
        foreach (string line in File.ReadAllLines(FileName))
        {
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                string key = Join(line.Substring(1, line.Length - 2), null);
                if (!keys.TryGetValue(key, out values))
                    keys[key] = values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            else if (values != null && line.IndexOf('=') > 0)
            {
                values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            }
        }
        return keys;
    }

    static void Save(SortedDictionary<string, Dictionary<string, string>> keys)
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, Dictionary<string, string>> key in keys)
        {
            lines.Add("[" + key.Key + "]");
            foreach (KeyValuePair<string, string> value in key.Value)
                lines.Add(value.Key + "=" + value.Value);
        }
        File.WriteAllLines(FileName, lines.ToArray());
    }

    // Joins a key path and a subkey name given with '\' separators, dropping empty parts.
    static string Join(string path, string name)
    {
        List<string> parts = new List<string>((path + "\\" + name).Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries));
        return string.Join("\\", parts.ToArray());
    }

    static bool IsAtOrUnder(string k, string key)
    {
        return k.Equals(key, StringComparison.OrdinalIgnoreCase) || k.StartsWith(key + "\\", StringComparison.OrdinalIgnoreCase);
    }

    static bool Exists(SortedDictionary<string, Dictionary<string, string>> keys, string key)
    {
        foreach (string k in keys.Keys)
            if (IsAtOrUnder(k, key))
                return true;
        return false;
    }

    /// <summary>Gives null when the key does not exist.</summary>
    public RegistryKey OpenSubKey(string name)
    {
        string key = Join(path, name);
        return Exists(Load(), key) ? new RegistryKey(key) : null;
    }

    /// <summary>Opens the key, creating it first where it is missing.</summary>
    public RegistryKey CreateSubKey(string subkey)
    {
        string key = Join(path, subkey);
        SortedDictionary<string, Dictionary<string, string>> keys = Load();
        if (!Exists(keys, key))
        {
            keys[key] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Save(keys);
        }
        return new RegistryKey(key);
    }

    public RegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck)
    {
        return CreateSubKey(subkey);
    }

    /// <summary>Removes the key and every key under it.</summary>
    public void DeleteSubKeyTree(string subkey, bool throwOnMissingSubKey)
    {
        string key = Join(path, subkey);
        SortedDictionary<string, Dictionary<string, string>> keys = Load();
        List<string> removed = new List<string>(keys.Keys).FindAll(delegate(string k) { return IsAtOrUnder(k, key); });
        if (removed.Count == 0)
        {
            if (throwOnMissingSubKey)
                throw new ArgumentException("The subkey does not exist: " + key);
            return;
        }
        foreach (string k in removed)
            keys.Remove(k);
        Save(keys);
    }

    /// <summary>Gives null when the value does not exist.</summary>
    public object GetValue(string name)
    {
        Dictionary<string, string> values;
        string value = null;
        if (Load().TryGetValue(path, out values))
            values.TryGetValue(name, out value);
        return value;
    }

    public void SetValue(string name, object value)
    {
        SortedDictionary<string, Dictionary<string, string>> keys = Load();
        if (!keys.ContainsKey(path))
            keys[path] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        keys[path][name] = Convert.ToString(value);
        Save(keys);
    }

    /// <summary>The names of the keys directly under this one, as they were given.</summary>
    public string[] GetSubKeyNames()
    {
        List<string> names = new List<string>();
        foreach (string k in Load().Keys)
        {
            if (!k.StartsWith(path + "\\", StringComparison.OrdinalIgnoreCase))
                continue;
            string name = k.Substring(path.Length + 1).Split('\\')[0];
            if (!names.Exists(delegate(string n) { return n.Equals(name, StringComparison.OrdinalIgnoreCase); }))
                names.Add(name);
        }
        return names.ToArray();
    }

    public void Close()
    {
    }
}
