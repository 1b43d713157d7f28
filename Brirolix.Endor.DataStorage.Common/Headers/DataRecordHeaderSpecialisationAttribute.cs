/*
 * Marks a class with the single DataRecordType it handles; only one such attribute may be applied
 * to a class.
 */
using System;

namespace Brirolix.Endor.DataStorage.Common.Headers
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DataRecordHeaderSpecialisationAttribute : Attribute
    {
        public DataRecordHeaderSpecialisationAttribute(DataRecordType type)
        {
            this.Type = type;
        }

        public DataRecordType Type { get; private set; }
    }
}
