/*
 * Holds the save data, the current chapter and level, and per-level flags in one shared instance.
 * GameInit loads the save, or the DefaultSave resource when there is none, and hands power and
 * replenishTime to EnergySystem. Later calls return at once.
 */
using com.selredor.utils;
using LitJson;
using UnityEngine;

namespace com.selredor.salvation.common
{
    /// <summary>
    /// 全局管理类：存档数据、当前章节与关卡，跨场景保留
    /// </summary>
    public class GlobalManager
    {
        private static GlobalManager _Instance;

        /// <summary>
        /// 存档数据
        /// </summary>
        public JsonData SaveData;

        public string CurrentChapterID;

        public string CurrentLevelID;

        /// <summary>
        /// 本关是否已获得目标物品
        /// </summary>
        public bool IsGetTargetObj;

        /// <summary>
        /// 复活点前连续Game Over的次数
        /// </summary>
        public int PreCheckPointOverCount;

        private bool _IsInitFinished;

        public static GlobalManager Instance()
        {
            if (_Instance == null)
            {
                _Instance = new GlobalManager();
            }
            return _Instance;
        }

        /// <summary>
        /// 游戏初始化：读取存档（没有存档时使用默认存档），再初始化体力；只执行一次
        /// </summary>
        public void GameInit()
        {
            if (_IsInitFinished)
            {
                return;
            }
            SaveData = SaveFileUtil.Instance().Load();
            if (SaveData == null)
            {
                SaveData = JsonMapper.ToObject(Resources.Load<TextAsset>("DefaultSave").text);
            }
            // Both keys are read through ToString and parsed, so the save must hold them in
            // parsable form.
            var power = int.Parse(SaveData["power"].ToString());
            var nextReplenishTime = double.Parse(SaveData["replenishTime"].ToString());
            EnergySystem.Instance().Init(power, nextReplenishTime);
            // Set only after every step succeeds, so a throw above leaves the next call to retry.
            _IsInitFinished = true;
        }

        public bool IsInitFinished()
        {
            return _IsInitFinished;
        }
    }
}
