/*
 * Keeps the game's JSON save tree in save.json under the persistent data folder. Save rewrites the
 * whole file from the given tree each time, and Load returns null when no file exists so callers
 * can start a fresh save.
 */
using System.IO;
using LitJson;
using UnityEngine;

namespace com.selredor.utils
{
    /// <summary>
    /// 存档文件工具：存档以JSON保存在Application.persistentDataPath下
    /// </summary>
    public class SaveFileUtil
    {
        private static SaveFileUtil _Instance;

        public static SaveFileUtil Instance()
        {
            if (_Instance == null)
            {
                _Instance = new SaveFileUtil();
            }
            return _Instance;
        }

        private string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, "save.json");
        }

        /// <summary>
        /// 保存存档（用JsonWriter重新生成，JsonData.ToJson()会缓存旧的子节点内容）
        /// </summary>
        public void Save(JsonData saveData)
        {
            var writer = new JsonWriter();
            saveData.ToJson(writer);
            // Does nothing if the folder exists; on a first run it creates it so WriteAllText can
            // succeed.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath(), writer.ToString());
        }

        /// <summary>
        /// 读取存档，没有存档文件时返回null
        /// </summary>
        public JsonData Load()
        {
            if (!File.Exists(FilePath()))
            {
                return null;
            }
            // A file that exists but holds malformed JSON makes JsonMapper throw instead of
            // returning null.
            return JsonMapper.ToObject(File.ReadAllText(FilePath()));
        }
    }
}
