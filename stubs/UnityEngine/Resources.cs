// Stand-in for UnityEngine.Resources. A prefab is a plain text file, Resources/<path>.txt beside
// the binaries: one object a line, two spaces of indent a level, the object's name followed by the
// type names of its components and `tag=NAME`; the first line is the root. An empty file is a blank
// object named after the file (how missing art is stood in for). Prefabs live outside the scene.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out GameObject prefab)) return prefab;
            string file = Path.Combine(folder, path + ".txt");
            if (File.Exists(file)) prefab = Parse(Path.GetFileName(path), File.ReadAllLines(file));
            loaded[path] = prefab;
            return prefab;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest { asset = Load(path) };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        static GameObject Parse(string fileName, string[] lines)
        {
            var stack = new List<GameObject>();
            GameObject root = null;
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0) continue;
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var go = new GameObject(words[0], false);
                for (int i = 1; i < words.Length; i++)
                {
                    if (words[i].StartsWith("tag=")) go.tag = words[i].Substring(4);
                    else go.AddInternal((Component)Activator.CreateInstance(FindType(words[i]), true));
                }
                if (root == null)
                {
                    root = go;
                }
                else
                {
                    go.transform.SetParent(stack[depth - 1].transform, false);
                }
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
            }
            return root ?? new GameObject(fileName, false);
        }

        static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
                if (type != null && typeof(Component).IsAssignableFrom(type)) return type;
            }
            throw new InvalidOperationException("prefab component type not found: " + name);
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset;
    }
}
