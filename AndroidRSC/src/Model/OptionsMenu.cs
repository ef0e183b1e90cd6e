/*
 * A titled menu with an item id and a list of options, each holding its text, an enabled flag and
 * a command code.
 */
using System;
using System.Collections.Generic;

namespace AndroidRSC.Model
{
    public class OptionsMenu
    {
        public OptionsMenu()
        {
            // Options starts empty rather than null.
            this.Options = new List<Option>();
        }

        public string Title { get; set; }
        public int ItemId { get; set; }
        public List<Option> Options { get; set; }
    }

    public class Option
    {
        public Option(String message, bool enabled, int itemId)
        {
            this.Text = message;
            this.Enabled = enabled;
            // The itemId argument is stored as RequestedCommandCode.
            this.RequestedCommandCode = itemId;
        }

        public string Text { private set; get; }
        public bool Enabled { private set; get; }
        public int RequestedCommandCode { private set; get; }
    }
}
