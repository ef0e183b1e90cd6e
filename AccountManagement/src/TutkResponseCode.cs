/*
 * Wraps an integer response code, where only the value 1 counts as success and any other value
 * sets IsError.
 */
namespace AccountManagement {
    public class TutkResponseCode {
        public int ResponseCode { get; set; }
        public bool IsError => ResponseCode != 1;

        public override string ToString() {
            return $"{nameof(ResponseCode)}: {ResponseCode}, {nameof(IsError)}: {IsError}";
        }
    }
}
