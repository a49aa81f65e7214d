/*
 * Builds 8×8 chars straight from pixel rows and checks how getSetCharType classifies them against
 * colours 0, 2 and 3.
 */
using System.Linq;
using Xunit;

namespace BitmapToChars.Tests
{
    public class RawCharTests
    {
        static RawChar Tile(int[] row)
        {
            RawChar tile = new RawChar();
            // All eight rows of the char equal the given row.
            tile.data = Enumerable.Repeat(row, 8).SelectMany(r => r).ToArray();
            return tile;
        }

        [Fact]
        public void TwoColourPairsStayMonoWithoutASharedColourAndAnUnmatchedPixelFails()
        {
            // Pairs of only 0 and 1 remain Mono.
            Assert.Equal(RawChar.eCharStates.Mono, Tile(new[] { 1, 1, 0, 0, 1, 1, 0, 0 }).getSetCharType(0, 2, 3));
            RawChar unmatched = Tile(new[] { -1, -1, 0, 0, 0, 0, 0, 0 });
            Assert.Equal(RawChar.eCharStates.TooMayColours, unmatched.getSetCharType(0, 2, 3));
            // The failing call also stores its result in state.
            Assert.Equal(RawChar.eCharStates.TooMayColours, unmatched.state);
        }
    }
}
