/*
 * Keeps the energy count and the next refill time in one shared instance, and writes both to the
 * save after every change. Init adds refills that came due while the game was closed. A
 * NextReplenishTime of zero means no refill is pending.
 */
using System;
using com.selredor.utils;

namespace com.selredor.salvation.common
{
    /// <summary>
    /// 体力系统：0-5点体力，每ReplenishInterval秒补充1点
    /// </summary>
    public class EnergySystem
    {
        private const int MaxEnergy = 5;

        private static EnergySystem _Instance;

        /// <summary>
        /// 当前体力
        /// </summary>
        public int Energy;

        /// <summary>
        /// 补充1点体力所需的秒数
        /// </summary>
        public int ReplenishInterval = 1800;

        /// <summary>
        /// 下次补充体力的时间（TimeUtil的秒数），体力满时为0
        /// </summary>
        public double NextReplenishTime;

        public static EnergySystem Instance()
        {
            if (_Instance == null)
            {
                _Instance = new EnergySystem();
            }
            return _Instance;
        }

        public bool IsEnergyFull()
        {
            return Energy >= MaxEnergy;
        }

        public bool IsEnergyEmpty()
        {
            return Energy <= 0;
        }

        /// <summary>
        /// 初始化体力，并补上离开游戏期间到期的体力
        /// </summary>
        public void Init(int power, double nextReplenishTime)
        {
            Energy = power;
            NextReplenishTime = nextReplenishTime;
            var now = TimeUtil.GetTimeSpanForSecond(DateTime.Now);
            if (!IsEnergyFull() && NextReplenishTime != 0 && now >= NextReplenishTime)
            {
                // Counts one refill at NextReplenishTime plus one per whole interval after it.
                // With 1800 s intervals and now 4000 s past it: count = 1 + 2 = 3, and the time
                // moves 5400 s forward.
                var count = 1 + (int)((now - NextReplenishTime) / ReplenishInterval);
                Energy = Math.Min(MaxEnergy, Energy + count);
                NextReplenishTime += (double)count * ReplenishInterval;
            }
            // A full bar never keeps a timer, whether it was full on entry or filled by the
            // catch-up.
            if (IsEnergyFull())
            {
                NextReplenishTime = 0;
            }
            Save();
        }

        /// <summary>
        /// 使用1点体力，体力满时开始计时
        /// </summary>
        public void UseEnergy()
        {
            // Only spending from full starts a new timer; otherwise the running timer is kept.
            if (IsEnergyFull())
            {
                NextReplenishTime = TimeUtil.GetTimeSpanForSecond(DateTime.Now) + ReplenishInterval;
            }
            Energy--;
            Save();
        }

        /// <summary>
        /// 补充体力，最多到5点
        /// </summary>
        public void ReplenishEnergy(double nextReplenishTime, int count)
        {
            Energy = Math.Min(MaxEnergy, Energy + count);
            // E.g. 4 energy plus 3 stops at 5 and clears the timer. Otherwise the caller's time
            // becomes the next refill.
            NextReplenishTime = IsEnergyFull() ? 0 : nextReplenishTime;
            Save();
        }

        /// <summary>
        /// 下次补充体力的等待时间减少1秒
        /// </summary>
        public void CutDownReplenishTime()
        {
            if (NextReplenishTime != 0)
            {
                NextReplenishTime -= 1;
            }
            Save();
        }

        private void Save()
        {
            // SaveData must already be loaded; GameInit loads it before calling Init.
            GlobalManager.Instance().SaveData["power"] = Energy;
            GlobalManager.Instance().SaveData["replenishTime"] = NextReplenishTime;
            SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
        }
    }
}
