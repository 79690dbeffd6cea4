using System;

namespace Gaia
{
    namespace FullSerializer
    {
        /// <summary>
        /// An interface that allows an additional way to handle object serialization.
        /// </summary>
        public interface fsISerializationCallbacks
        {
            void OnBeforeSerialize(Type storageType);
            /// <summary>
            /// The data is passed by ref so it can be changed or replaced after serialization.
            /// </summary>
            void OnAfterSerialize(Type storageType, ref fsData data);

            /// <summary>
            /// Called before deserialization with the raw data by ref, so it can be adjusted first.
            /// </summary>
            void OnBeforeDeserialize(Type storageType, ref fsData data);
            void OnAfterDeserialize(Type storageType);
        }
    }
}
