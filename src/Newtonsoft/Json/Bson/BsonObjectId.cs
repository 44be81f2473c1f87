/*
 * Holds a BSON ObjectId as raw bytes, rejecting null or any array not exactly twelve bytes long.
 */
using System;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Bson
{
    public class BsonObjectId
    {
        public byte[] Value
        {
            get;
            private set;
        }
        
        public BsonObjectId(byte[] value)
        {
            ValidationUtils.ArgumentNotNull(value, "value");
            if (value.Length != 12)
            {
                throw new ArgumentException("An ObjectId must be 12 bytes", "value");
            }

            // Stores the caller's array itself, so later changes to it show through Value.
            Value = value;
        }
    }
}
