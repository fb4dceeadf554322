using System;

using log4net;

namespace ZalraVo_CloudPrint {
    /// <summary>
    /// CloudprintLogger hands the library's log4net logger to the code that logs through it.
    /// </summary>
    public static class CloudprintLogger {
        private static readonly ILog _log = LogManager.GetLogger(typeof(CloudprintLogger));

        public static void DoWrappedLog(Action<ILog> logAction) {
            logAction(_log);
        }
    }
}
