// Stand-in plumbing shared by the Java classes of the game's Android plug-in: the data folder and its JSON files.
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace com.zalvavo.insaneeagles
{
    internal static class AndroidData
    {
        private static readonly object _lock = new object();
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>The plug-in's data folder: the setting INSANE_EAGLES_DATA, read on every call.</summary>
        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("INSANE_EAGLES_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "InsaneEagles");
                }
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>The JSON kept in that file; on the first run, firstRun's JSON, stored then.</summary>
        public static JsonNode Read(string fileName, Func<JsonNode> firstRun)
        {
            lock (_lock)
            {
                string path = Path.Combine(Folder, fileName);
                if (File.Exists(path))
                {
                    return JsonNode.Parse(File.ReadAllText(path));
                }
                JsonNode node = firstRun();
                Write(fileName, node);
                return node;
            }
        }

        /// <summary>The array kept in that file; on the first run, firstRun's (else an empty one), stored then.</summary>
        public static JsonArray ReadArray(string fileName, Func<JsonNode> firstRun = null)
        {
            return (JsonArray)Read(fileName, firstRun ?? (() => new JsonArray()));
        }

        public static void Write(string fileName, JsonNode node)
        {
            lock (_lock)
            {
                string path = Path.Combine(Folder, fileName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, ToJson(node));
            }
        }

        /// <summary>Reads the array kept in that file, lets change alter it, and keeps the result.</summary>
        public static void ChangeArray(string fileName, Action<JsonArray> change, Func<JsonNode> firstRun = null)
        {
            lock (_lock)
            {
                JsonArray rows = ReadArray(fileName, firstRun);
                change(rows);
                Write(fileName, rows);
            }
        }

        /// <summary>Replaces the first row that is the same as row, else adds row.</summary>
        public static void Upsert(JsonArray rows, JsonNode row, Func<JsonNode, bool> same)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (same(rows[i]))
                {
                    rows[i] = row;
                    return;
                }
            }
            rows.Add(row);
        }

        public static int Int(JsonNode row, string name)
        {
            return (int?)row[name] ?? 0;
        }

        public static string ToJson(JsonNode node)
        {
            return node.ToJsonString(_options);
        }
    }
}
