/*
 * Reads the chapter list from the 'Levels' text resource on first use. It then answers two
 * lookups: a chapter by ID, and the level after a given one within its chapter.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.selredor.salvation.common
{
    /// <summary>
    /// 章节数据：章节ID与按顺序的关卡ID
    /// </summary>
    public class ChapterData
    {
        public string ID;

        public List<string> Level;
    }

    /// <summary>
    /// 关卡管理类，章节与关卡在Resources/Levels中
    /// </summary>
    public class LevelManager
    {
        private static LevelManager _Instance;

        private List<ChapterData> _Chapters;

        public static LevelManager Instance()
        {
            if (_Instance == null)
            {
                _Instance = new LevelManager();
                _Instance._Chapters = JsonMapper.ToObject<List<ChapterData>>(Resources.Load<TextAsset>("Levels").text);
            }
            return _Instance;
        }

        public ChapterData GetChapterByChapterID(string chapterID)
        {
            // Returns null when no chapter has that ID.
            return _Chapters.Find(c => c.ID == chapterID);
        }

        /// <summary>
        /// 同一章节的下一关，最后一关之后返回null
        /// </summary>
        public string GetNextLevel(string levelID)
        {
            foreach (var chapter in _Chapters)
            {
                var index = chapter.Level.IndexOf(levelID);
                if (index >= 0)
                {
                    // With levels '1', '2', '3': '2' gives '3' and '3' gives null. An ID found in
                    // no chapter also gives null.
                    return index + 1 < chapter.Level.Count ? chapter.Level[index + 1] : null;
                }
            }
            return null;
        }
    }
}
