namespace Gaia
{
    namespace FullSerializer
    {
        /// <summary>
        /// How should serialization happen by default for the given type?
        /// </summary>
        public enum fsMemberSerialization
        {
            /// <summary>
            /// No members are serialized by default - you must manually make use of fsProperty or include them
            /// in the fsObjectProcessor/[fsObject] attribute options.
            /// </summary>
            OptIn,

            /// <summary>
            /// The default member serialization behavior is altered - all members are serialized even if they
            /// do not have a [fsProperty] attribute applied.
            /// </summary>
            OptOut,

            /// <summary>
            /// The default member serialization behavior is used.
            /// </summary>
            Default,
        }
    }
}
