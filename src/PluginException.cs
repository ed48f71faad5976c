/*
 * Base exception for add-on failures, carrying a message and optionally the exception that caused
 * it.
 */
using System;

namespace QuaveVio.DeviceManagement.Plugins
{
    [Serializable]
    public class PluginException : Exception
    {
        public PluginException(string message)
            : base(message)
        {
        }

        public PluginException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
