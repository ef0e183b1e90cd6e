namespace ServiceModel.Model
{
    public class DataLock
    {
        public DataLock(int dataLock, int pifVersionNumber)
        {
            DataLockCode = dataLock;
            PifVersionNumber = pifVersionNumber;
        }

        public int DataLockCode { get; private set; }
        public int PifVersionNumber { get; private set; }
    }
}
