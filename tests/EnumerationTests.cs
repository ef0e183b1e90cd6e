using Enumerations;
using Ixdalin.FeatureBits;
using Xunit;

namespace Tests
{
    public class DuplicateCodes : Enumeration
    {
        public DuplicateCodes() { }
        private DuplicateCodes(int id, string name) : base(id, name) { }
        public static readonly DuplicateCodes First = new DuplicateCodes(1, "First");
        public static readonly DuplicateCodes Second = new DuplicateCodes(1, "Second");
    }

    public class EnumerationTests
    {
        [Fact]
        public void DuplicateIdsAreRefusedAndUniqueOnesPass()
        {
            var e = Assert.Throws<DuplicateEnumerationIdsException>(() => Enumeration.AssertEnumerationsAreValid(typeof(DuplicateCodes).Assembly));
            Assert.Contains("Second", e.Message);
            Enumeration.AssertEnumerationsAreValid(typeof(PanelCommands).Assembly);
        }
    }
}
