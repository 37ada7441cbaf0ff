/*
 * Fidelity.Singleton: a plain class with one instance, created on first use.
 */
namespace Fidelity.Singleton
{
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        /// <summary>
        /// This field is static per closed generic type, so each deriving class keeps its own
        /// instance.
        /// </summary>
        private static T instance;

        /*
         * Returns the one instance, creating it on first use.
         */
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
