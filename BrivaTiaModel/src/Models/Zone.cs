/*
 * Holds a zone's identifier, name and logical state; all three are set only by the constructor,
 * since their setters are private.
 */
using ServiceModel.Enumerations;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// Represents a Zone.
    /// </summary>
    public class Zone
    {
        #region Properties

        public int Id {
            get;
            private set;
        }

        public string Name {
            get;
            private set;
        }

        public PointLogicalStates LogicalStates {
            get;
            private set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores arguments unchecked, so a null name stays null.
        /// </summary>
        public Zone(int id, string name, PointLogicalStates logicalState) {
            Id = id;
            Name = name;
            LogicalStates = logicalState;
        }

        #endregion
    }
}
