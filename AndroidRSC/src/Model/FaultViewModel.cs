/*
 * Describes one fault row by its row type, item name and number; within this class, only the
 * three-argument constructor sets them.
 */
namespace AndroidRSC.Model
{
    public class FaultViewModel
    {
        public FaultRowType FaultRowType { get; private set; }

        public FaultViewModel()
        {
        }

        public FaultViewModel(FaultRowType faultRowType, string itemName, int itemNumber)
        {
            FaultRowType = faultRowType;
            ItemName = itemName;
            ItemNumber = itemNumber;
        }

        public string ItemName { get; private set; }

        public int ItemNumber { get; private set; }
    }
}
