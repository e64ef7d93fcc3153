using System.Collections.Generic;
using Assets.Scripts.Core.Base;

namespace Assets.Scripts.Core.Load
{
    /// <summary>
    /// Holds the local version list that ResItem.GetVersion reads (file name to entry, the entry's
    /// Md5 being the cache version). No hot update runs here, so LocalInfo stays null and every
    /// file loads with version 0.
    /// </summary>
    public class UpdateManager
    {
        public static UpdateManager Instance
        {
            get { return SingletonProvider<UpdateManager>.Instance; }
        }

        public VerInfo LocalInfo { get; private set; }

        public class VerInfo
        {
            public Dictionary<string, ResInfo> FileMd5Lists;
        }
    }
}
