// Stand-in for the outside TSCommon.ContextBase: the shared product context; keeps the product version it is given.
using System;

namespace TSCommon
{
    public class ContextBase
    {
        private static readonly ContextBase instance = new ContextBase();

        private Version version;

        public static ContextBase Instance()
        {
            return instance;
        }

        public void SetVersion(Version ver)
        {
            version = ver;
        }
    }
}
