/*
 * Holds a token string with a local-clock expiry set 4.5 minutes after construction, and IsValid
 * is true only until that moment passes.
 */
using System;

namespace AccountManagement {
    public class TutkToken {
        private readonly DateTime _expiryTime;

        public TutkToken(string token) {
            Token = token;
            _expiryTime = DateTime.Now.Add(TimeSpan.FromMinutes(4.5));
        }

        public override string ToString() {
            return $"{nameof(_expiryTime)}: {_expiryTime}, {nameof(Token)}: {Token}";
        }

        public string Token { get; }

        public bool IsValid => DateTime.Now < _expiryTime;
    }
}
