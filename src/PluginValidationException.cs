/*
 * Validation-specific PluginException: catching PluginException still catches it, while catching
 * this type picks out only validation failures.
 */
using System;

namespace QuaveVio.DeviceManagement.Plugins
{
    [Serializable]
    public class PluginValidationException : PluginException
    {
        public PluginValidationException(string message)
            : base(message)
        {
        }

        public PluginValidationException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
