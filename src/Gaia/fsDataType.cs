namespace Gaia
{
    namespace FullSerializer
    {
        /// <summary>
        /// A fsData is one of these values. The serialized form of the data uses the following
        /// primitive types only:
        ///   * Dictionary
        ///   * List
        ///   * Double (System.Double)
        ///   * Int64 (System.Int64)
        ///   * UInt64 (System.UInt64)
        ///   * Boolean (System.Boolean)
        ///   * String (System.String)
        /// Null is also allowed, though within fsData it is a separate type.
        /// </summary>
        public enum fsDataType
        {
            /// <summary>
            /// Array and Object hold the List and Dictionary forms; the numeric types stay separate
            /// so integers are not stored as Double.
            /// </summary>
            Array,

            Object,
            Double,
            Int64,
            UInt64,
            Boolean,
            String,

            /// <summary>
            /// Null is its own type rather than the absence of a value.
            /// </summary>
            Null
        }
    }
}
