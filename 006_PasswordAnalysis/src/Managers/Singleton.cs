namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// One instance of T per process, created on first use.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static readonly object sync = new object();
        private static T instance;

        public static T GetInstance()
        {
            if (instance == null)
            {
                lock (sync)
                {
                    if (instance == null)
                    {
                        instance = new T();
                    }
                }
            }
            return instance;
        }
    }
}
