using System;
using UnityEngine;


namespace Fidelity.Localization
{
    /*
     * A translation table for a specific locale.
     */
    public class Translations : ScriptableObject
    {
        [Serializable]
        public struct StringEntry
        {
            public string id;
            public string translation;
        }

        /// <summary>
        /// Loaded into Locale by id; for a repeated id, the last translation is kept.
        /// </summary>
        public StringEntry[] entries;
    }
}
