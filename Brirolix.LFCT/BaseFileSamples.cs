using System;

namespace Brirolix.LFCT
{
    /// <summary>
    /// The samples converted from one input sample.
    /// </summary>
    public abstract class BaseFileSamples
    {
        /// <summary>
        /// The binary records, each a packed struct; null where the samples are text.
        /// </summary>
        public virtual Array GetSamples()
        {
            return null;
        }
    }

    public class BaseFileSamples<T> : BaseFileSamples where T : struct
    {
        public T[] Samples = new T[1];

        public override Array GetSamples()
        {
            return Samples;
        }
    }

    /// <summary>
    /// One line of a text file.
    /// </summary>
    public class StringSamples : BaseFileSamples
    {
        public string Samples;
    }
}
