/**
 * @file GameTime.cs
 */

using System;
using UnityEngine;
using SolviVik;

namespace Sollanex {
    /// <summary>
    /// Singleton that keeps a UTC tick count refreshed each frame from the device clock. It sets an
    /// error when the clock jumps backwards.
    /// </summary>
    [Serializable]
    public class GameTime : SolviVik.SingletonMonoBehaviour<GameTime> {

        /// <summary>
        /// Last accepted UTC tick value; the static ticks property reads it.
        /// </summary>
        [SerializeField]
        private long ticksUTC_;
        //! エラ`フラグ
        [SerializeField]
        private bool isError_;
        /// <summary>
        /// In this class it is only used to seed ticksUTC_ in OnInitialize.
        /// </summary>
        [SerializeField]
        private DateTimeOffset startTime_;

        /**
         * コンストラクタ
         */
        public GameTime()
            : base() {
            // OnInitialize overwrites these starting values.
            ticksUTC_ = 0;
            isError_ = false;
        }

        public override void OnInitialize() {
            // DateTime.Now converts to a DateTimeOffset carrying the local offset, and UtcTicks
            // then normalizes it to UTC.
            startTime_ = DateTime.Now;
            ticksUTC_ = startTime_.UtcTicks;
            isError_ = false;
        }
        public override void OnFinalize() {
        }
        

        public static long ticks {
            get {
                // Without an instance this is 0, so now becomes the minimum DateTimeOffset value.
                return instance != null ? instance.ticksUTC_ : 0;
            }
        }

        public static DateTimeOffset now {
            get {
                // Offset zero makes now a UTC time built from the stored ticks.
                return new DateTimeOffset(ticks, TimeSpan.Zero);
            }
        }

        /**
         * @brief [UNIX Time]を取得する
         */
        public static long unixTime {
            get {
                // Unix time is derived from the same ticks, so it is also 0-based when no instance
                // exists.
                return TimeUtil.ToUnixTime(ticks);
            }
        }

        /// <summary>
        /// Refreshes the stored time once per frame.
        /// </summary>
        protected override void Update() {
            UpdateTicksUTC();
        }

        private void UpdateTicksUTC() {
            // Once the error is set, ticks stay frozen at the last accepted value; only
            // OnInitialize clears the flag.
            if (isError_) return;
            DateTimeOffset currentTime = DateTime.Now;
            long currentTicksUTC = currentTime.UtcTicks;
            // The clock may step back by at most one minute (NSEC_MINUITE ticks); a bigger step
            // back marks the clock as altered.
            if (ticksUTC_ <= currentTicksUTC + TimeUtil.NSEC_MINUITE) {
                // Forward jumps of any size are accepted, and back steps within the tolerance are
                // too, so ticks can decrease slightly.
                ticksUTC_ = currentTicksUTC;
            }
            else {
                // The flag stops further updates, so the error is reported once rather than every
                // frame.
                isError_ = true;
                SolviVik.ErrorManager.SetError(ErrorID.ID.ERR_ID_FIND_ALTERED);
                return;
            }
        }

        private void OnApplicationPause(bool _isPause) {
            if (_isPause) {
            } else {
                // Refreshing on resume catches a clock change made while paused before the next
                // Update runs.
                UpdateTicksUTC();
            }
        }
    }
}
