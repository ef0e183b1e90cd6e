/*
 * Maps each panel product name to an integer identifier. The values do not follow declaration
 * order, and some names share a value. Converting such a shared value back to text can yield
 * either name.
 */
namespace Ixdalin.Core.Enumerations
{
    public enum ProductIds
    {
        D9412AndD9412G = 149, //(D9412G v.1)
        D7412AndD7412G = 150, //(D7412G v.1)
        D9112 = 151,
        D7212 = 152, //(D7212G v.1)

        D7212G = 71,

        /// <summary>
        /// Each step gives every model family its own id, so Step1 is 129, 118 and 161 for the
        /// 9412, 7412 and 7212 lines.
        /// </summary>
        D9412Gv2AndD9412Gv3Step1 = 129,
        D7412Gv2AndD7412Gv3Step1 = 118,
        D7212Gv2AndD7212Gv3Step1 = 161,

        D9412Gv3Step2 = 130,
        D7412Gv3Step2 = 119,
        D7212Gv3Step2 = 162,

        D9412Gv4Step3 = 131,
        D7412Gv4Step3 = 120,
        D7212Gv4Step3 = 163,

        D9412Gv4Step4 = 132,
        D7412Gv4Step4 = 121,

        B3512 = 168,

        B4512 = 160,
        B5512 = 164,
        B6512 = 169,
        B8512 = 166,
        B9512 = 167,

        Solution2000 = 32,
        Solution3000 = 33,

        Solution2100 = 38,
        Solution3100 = 39,

        Solution4000 = 40,

        /// <summary>
        /// DemoPanel is one; zero is Unknown, the value of an unset product.
        /// </summary>
        DemoPanel = 1,
        Unknown = 0,

        Amax2100 = 34,
        Amax3000 = 35,

        Amax4000 = 36,

        B4612 = 180,
        B5612 = 181,
        B6612 = 182,

        B8612G = 184,
        B9612G = 185,

        // Names other parts use; the G suffix names the same B8512/B9512 models.
        B8512G = B8512,
        B9512G = B9512,

        Bp32 = 2,
        /// <summary>
        /// From 200 the identifiers run consecutively to 229. Reusing any taken number would make a
        /// new name an alias of an existing one.
        /// </summary>
        AmaxPanel = 200,
        Amax = 201,
        Amax2000 = 202,
        Amax2000Plus = 203,
        AmaxLc5000Standard = 204,
        AmaxLc5000Compact = 205,
        AmaxLc5000Smart = 206,
        Solution = 207,
        SolutionLc5000 = 208,
        Bracket = 209,
        Modular5000 = 210,
        Modular6000 = 211,
        Modular6000v23 = 212,
        Conettix = 213,
        FPD7024 = 214,
        /// <summary>
        /// D9412Gv4 and D9412GV4 differ only in case but hold 215 and 216, so a case-insensitive
        /// Enum.Parse cannot tell them apart.
        /// </summary>
        D9412Gv4 = 215,
        D9412GV4 = 216,
        D9412GV4Mode2 = 217,
        D9412GV43100 = 218,
        D9412GV3Rps = 219,
        Gv3U9480Rps = 220,
        Gv4U9480 = 221,
        Gv4U9480Mode2 = 222,
        Gv5_3000 = 223,
        B10099600 = 224,
        B10109600 = 225,
        ASec150 = 226,
        Satellite = 227,
        Adsorption = 228,
        HydrogenPlant = 229
    }
}
