using System.Collections.Generic;

namespace ServiceModel.Model
{
    /// <summary>
    /// Text to show on keypads; DisplayOnKeypadIndicators holds one flag per keypad.
    /// </summary>
    public class KeypadTextDisplay
    {
        public IEnumerable<bool> DisplayOnKeypadIndicators { get; set; }
        public string DisplayText { get; set; }
    }
}
