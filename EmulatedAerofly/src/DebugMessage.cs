/*
 * Bundles a debug report: its sender, the file and object it concerns, the message text and a
 * severity. The constructor also picks the name to display for the report.
 */
using System;

namespace EmulatedAerofly
{
    public class DebugMessage
    {
        public DebugMessage(string sender, GenericObject file, GenericObject affectedObject, string message, DebugCategory importance)
        {
            Sender = sender;
            File = file;
            Affected = affectedObject;
            Message = message;

            if (Affected != null)
            {
                Name = affectedObject.DisplayName;

                // When an object's display name equals its plain name and its Value or Type is
                // "output", the name becomes the Value of what Find returns for "Input". When
                // there is no affected object, the sender is used as the name.
                if (Name == affectedObject.Name && (affectedObject.Value == "output" || affectedObject.Type == "output"))
                {
                    var input = affectedObject.Find("Input", false);
                    Name = input.Value;
                }
            }
            else
            {
                Name = sender;
            }
            Severity = importance;
        }

        public string Sender { get; private set; }
        public string Name { get; private set; }
        public string Message { get; private set; }
        public GenericObject Affected { get; private set; }
        public GenericObject File { get; private set; }
        public DebugCategory Severity { get; private set; }

    }
}
