using UnityEngine;

namespace Gaia
{
    /// <summary>
    /// A plain value type, so copies of it do not share changes.
    /// </summary>
    [System.Serializable]
    public struct ProtoDNAInst
    {
        /// <summary>
        /// The resource prototype this object was created from
        /// </summary>
        public ResourceProtoDNA dna;
        /// <summary>
        /// Where the object was created in world units
        /// </summary>
        public Vector3 locationWU;
        /// <summary>
        /// Where the object was created in terrain units. Which which can be useful for extracting terrain 
        /// information under the object at a future point in time.
        /// </summary>
        public Vector3 locationTU;
        /// <summary>
        /// The age of the object.
        /// </summary>
        public int age;
    }
}
