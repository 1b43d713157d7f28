using System;

namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// A generic event handler including sender and parameter
    /// </summary>
    /// <param name="eventName">The name of the event that we wish to invoke</param>
    /// <param name="sender">Who is invoking this generic event</param>
    /// <param name="parameter">Any other data that is relevent to the event</param>
    public delegate void GenericEventHandler(Enum eventName, object sender, object parameter = null);
}
