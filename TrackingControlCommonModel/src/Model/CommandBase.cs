namespace TrackingControl.Common.Model
{
    /// <summary>
    /// Base of every request, response and notify message: type ("request", "response",
    /// "notify") and command name. Subclasses declare their own value.
    /// </summary>
    public class CommandBase
    {
        public string type;
        public string command;

        public CommandBase()
        {
            type = null;
            command = null;
        }
    }
}
