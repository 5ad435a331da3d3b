/*
 * Checks two helpers: TimeFormat.ToString cuts a value to one decimal rather than rounding it, and
 * FastZlib.Uncompress reverses standard zlib data.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using President;
using Xunit;

namespace President.Tests {
	public class FormattingTests {
		[Fact]
		public void TimeFormatTruncatesToOneDecimal() {
			Assert.Equal("3.7", TimeFormat.ToString(3.76f));
			// An int argument is read in thousandths: 1234 gives 1.234, cut to "1.2".
			Assert.Equal("1.2", TimeFormat.ToString(1234));
			Assert.Equal("0.0", TimeFormat.ToString(0.05f));
		}

		[Fact]
		public void FastZlibUncompressesZlibData() {
			var text = Encoding.UTF8.GetBytes("building master data, building master data");
			var packed = new MemoryStream();
			// leaveOpen keeps packed usable after disposal, which flushes the zlib trailer before
			// ToArray.
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(text, 0, text.Length);
			Assert.Equal(text, FastZlib.Uncompress(packed.ToArray()));
		}
	}
}
