/*
 * Keeps at most one token in memory and stores each new value with a "JWT " prefix. GetToken
 * returns null before SetToken or after Clear.
 */
using System;

namespace AccountManagement {
    public class TutkTokenProvider : ITokenProvider {
        private TutkToken _token;

        public TutkToken GetToken() {
            return _token;
        }

        public void SetToken(string token) {
            if (token == null) throw new ArgumentNullException(nameof(token));

            // A new TutkToken is built on each call, so its expiry restarts.
            _token = new TutkToken(string.Concat("JWT ", token));
        }

        public void Clear() {
            _token = null;
        }
    }
}
