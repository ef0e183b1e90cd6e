/*
 * Holds a user's number and name. Two summaries are equal only when both fields match, and the
 * hash is built from the same two fields, so equal instances always hash alike.
 */
namespace Mode2Protocol.PanelService.Model
{
    /// <summary>
    /// A user's summary.
    /// </summary>
    public class UserSummary
    {
        public int UserNumber { get; set; }

        public string UserName { get; set; }

        public override bool Equals(object obj)
        {
            // Anything that is not a UserSummary, including null, compares unequal. Names compare
            // with string ==, which is ordinal.
            if (obj is UserSummary other)
                return UserNumber == other.UserNumber && UserName == other.UserName;
            return false;
        }

        public override int GetHashCode()
        {
            int hashCode = 1342669776;
            hashCode = hashCode * -1521134295 + UserNumber.GetHashCode();
            // EqualityComparer<string>.Default gives 0 for a null UserName instead of throwing.
            // The multiplications wrap on overflow in the default unchecked context.
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(UserName);
            return hashCode;
        }

        public override string ToString()
        {
            return $"{nameof(UserNumber)}: {UserNumber}, {nameof(UserName)}: {UserName}";
        }
    }
}
