/*
 * Subclasses the base stream type, always passing 65536 to its constructor.
 */
#pragma warning disable 1591

namespace App.Buffering {
	internal class LargeBufferHandler : NSS1VjCj1wFi23PGAw.BufferedStreamBase {
		public LargeBufferHandler () : base (65536) {
		}
        static LargeBufferHandler() {
        }
	}
}
