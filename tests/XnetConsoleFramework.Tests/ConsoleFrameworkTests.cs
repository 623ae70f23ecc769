/*
 * Tests drive ConsoleFramework by swapping the process-wide console reader and writer, then
 * checking both the captured output and the rows kept in ScreenContents. Run feeds scripted input
 * lines, so each ReadLine inside the framework consumes the next one. ScreenWidth and ScreenHeight
 * are static, and some tests assign them, so the tests share that state and the console.
 * ContentWidth mirrors the frame layout, where every row loses two border characters on each side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

// The console is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Xnet.ConsoleFramework.Tests {
    public class ConsoleFrameworkTests {
        /// <summary>
        /// Frame rows are "| " + content + " |", so the usable width is four less than the screen;
        /// for example, a width of 80 leaves 76.
        /// </summary>
        private static int ContentWidth => ConsoleFramework.ScreenWidth - 4;

        /// <summary>
        /// Types the given lines into the console, runs the action and returns what it wrote.
        /// </summary>
        private static string Run(string typed, Action action) {
            // Each call replaces Console.In and Console.Out without restoring them, so only the
            // latest Run's input and capture are live.
            var screen = new StringWriter();
            Console.SetIn(new StringReader(typed));
            Console.SetOut(screen);
            action();
            return screen.ToString();
        }

        /// <summary>
        /// back counts up from the newest buffered row, so 0 is the bottom row and 1 is the one
        /// above it.
        /// </summary>
        private static string Newest(ConsoleFramework framework, int back = 0) {
            return framework.ScreenContents[framework.ScreenContents.Length - 1 - back];
        }

        [Theory]
        [InlineData("ConsoleFrameworkExample")]
        [InlineData("XnetConsoleFramework")]
        public void ProgramRunsItsWholeFlow(string program) {
            // The script steps through the whole flow: "x" is refused at the menu, "b" is chosen,
            // "Alice" is the name, "old" and "151" precede the accepted "30", and the final empty
            // line answers the pause.
            var screen = Run("x\nb\nAlice\nold\n151\n30\n\n",
                () => Assembly.Load(program).EntryPoint.Invoke(null, null));

            Assert.Contains("=| Framework test |=", screen);
            Assert.Contains("Testing123", screen);
            Assert.Contains("INPUT (x) REJECTED", screen);
            Assert.Contains("You chose b", screen);
            Assert.Contains("Hello Alice, nice to meet you!", screen);
            Assert.Contains("INPUT (151) REJECTED", screen);
            Assert.Contains("Your older than me!", screen);
            // The pause prompt is written without a newline and is the last thing printed.
            Assert.EndsWith("Press Enter To Continue", screen);
        }

        [Fact]
        public void WriteLineSplitsWrapsAndScrollsInsideTheFrame() {
            var framework = new ConsoleFramework("Frame");
            var rows = ConsoleFramework.ScreenHeight;
            var longRow = new string('x', ContentWidth + 3);
            var screen = Run("", () => {
                framework.WriteLine("oldest");
                for (int i = 1; i < rows; i++) framework.WriteLine("filler");
                // The tab expands to four spaces, the newline splits the text into two rows, and
                // the long row wraps after ContentWidth characters, leaving "xxx". Together that
                // is four rows, which pushes "oldest" out of the buffer.
                framework.WriteLine("a\tb\n" + longRow);
            });

            Assert.DoesNotContain("oldest", framework.ScreenContents);
            Assert.Equal("a    b", Newest(framework, 2));
            Assert.Equal(new string('x', ContentWidth), Newest(framework, 1));
            Assert.Equal("xxx", Newest(framework));

            // Searching backward from the last title finds the start of that title's top border,
            // so only the newest frame is examined.
            var frame = screen.Substring(screen.LastIndexOf("+-", screen.LastIndexOf("=| Frame |=")));
            var lines = frame.Split('\n', StringSplitOptions.RemoveEmptyEntries);
            // The top and bottom borders add two lines to the content rows, and every line is
            // padded to the full screen width.
            Assert.Equal(rows + 2, lines.Length);
            Assert.All(lines, line => Assert.Equal(ConsoleFramework.ScreenWidth, line.Length));
            // The newest row is marked with ">" in place of the leading space.
            Assert.StartsWith("|>xxx ", lines[rows]);
            Assert.StartsWith("| " + new string('x', ContentWidth), lines[rows - 1]);
        }

        [Fact]
        public void HeightChangeKeepsTheNewestRowAtTheBottom() {
            var height = ConsoleFramework.ScreenHeight;
            // Both a shorter and a taller height are tried, and each time the buffer is expected
            // to keep the height that was read at the start.
            foreach (var other in new[] { height - 5, height + 5 }) {
                ConsoleFramework.ScreenHeight = other;
                var framework = new ConsoleFramework("Resize");
                var second = new ConsoleFramework("Second");
                Run("", () => {
                    framework.WriteLine("newest");
                    second.WriteLine("newest");
                });

                foreach (var each in new[] { framework, second }) {
                    Assert.Equal(height, each.ScreenContents.Length);
                    Assert.Equal("newest", Newest(each));
                    // The row above the single written row is still the empty filler.
                    Assert.Equal("", Newest(each, 1));
                }
            }
        }

        [Fact]
        public void FrameDrawsAFullWidthTitleAndRowsFromAWiderWindow() {
            var width = ConsoleFramework.ScreenWidth;
            // The full title line is "+=| " + title + " |=+", which is 4 + (width - 8) + 4 = width
            // characters, so no dashes fit.
            var title = new string('T', width - 8);
            var framework = new ConsoleFramework(title);
            var wide = new string('w', width);
            // As if the row was written before the window got narrower.
            ConsoleFramework.ScreenWidth = width + 10;
            var screen = Run("", () => framework.WriteLine(wide));

            Assert.StartsWith("+=| " + title + " |=+\n", screen);
            // The row that is wider than the current content width is drawn whole, without being
            // cut.
            Assert.Contains("|>" + wide + " |", screen);
            Assert.DoesNotContain("[RepeatChar]", screen);
        }

        [Fact]
        public void WriteTitleAlignsAndContinuesLongTitles() {
            var framework = new ConsoleFramework("Titles");
            var longTitle = new string('t', ContentWidth);
            Run("", () => {
                framework.WriteTitle("Left", ConsoleFramework.TitlePostion.Left);
                framework.WriteTitle("Right", ConsoleFramework.TitlePostion.Right);
                framework.WriteTitle("Center");
                framework.WriteTitle(longTitle, ConsoleFramework.TitlePostion.Left);
            });

            var left = Newest(framework, 4);
            var right = Newest(framework, 3);
            var center = Newest(framework, 2);
            Assert.StartsWith("| Left |=-", left);
            Assert.EndsWith("-=| Right |", right);
            // The gap to the left of "=| Center |=" and the gap after " |=" may differ by at most
            // one character.
            Assert.InRange(center.IndexOf("=| Center |=") - (center.Length - center.IndexOf(" |=") - 3), -1, 1);
            // A title as wide as the content cannot fit with its decoration, so ContentWidth - 6
            // characters go on the first row and the remaining six continue on the next.
            Assert.StartsWith("| " + new string('t', ContentWidth - 6) + " |=", Newest(framework, 1));
            Assert.StartsWith("| tttttt |=-", Newest(framework));
            foreach (var title in new[] { left, right, center, Newest(framework, 1), Newest(framework) }) {
                Assert.Equal(ContentWidth, title.Length);
            }
        }

        [Fact]
        public void ShowMenuRejectsInexactKeysAndLinesUpTheTable() {
            var framework = new ConsoleFramework("Menu test");
            var options = new Dictionary<string, string> { { "b", "one" }, { "ab", "two" }, { "longerkey", "three" } };
            string choice = null;
            // Keys must match exactly, so "B" is refused and "ab" is accepted even though "b" also
            // exists.
            var screen = Run("B\nab\n", () => choice = framework.ShowMenu(options, "", ""));

            Assert.Equal("ab", choice);
            Assert.Contains("INPUT (B) REJECTED", screen);
            Assert.Contains("=| Menu |=", screen);
            Assert.Contains("Please Select an Option", screen);
            // The key column is padded to eight characters; "longerkey" is longer and is neither
            // padded nor cut.
            Assert.Contains("b       | one", framework.ScreenContents);
            Assert.Contains("ab      | two", framework.ScreenContents);
            Assert.Contains("longerkey| three", framework.ScreenContents);
            Assert.Contains("Option  | Description", framework.ScreenContents);
        }

        [Fact]
        public void GetStringValueAsksAgainUntilTheLengthFits() {
            var framework = new ConsoleFramework("Strings");
            string limited = null, unlimited = null, atLeast = null;
            // Bounds are inclusive: with limits 2 and 4, "a" and "abcdef" are refused and "abc" is
            // taken. Without limits an empty line is accepted, and with a minimum of 2 "xy" is
            // accepted.
            Run("a\nabcdef\nabc\n\nxy\n", () => {
                limited = framework.GetStringValue("Word", 2, 4);
                unlimited = framework.GetStringValue("Anything");
                atLeast = framework.GetStringValue("Two", 2);
            });

            Assert.Equal("abc", limited);
            Assert.Equal("", unlimited);
            Assert.Equal("xy", atLeast);
            // Rejections are logged as rows indented by three spaces.
            Assert.Contains("   INPUT (a) REJECTED", framework.ScreenContents);
            Assert.Contains("   INPUT (abcdef) REJECTED", framework.ScreenContents);
        }

        [Fact]
        public void GetStringValueRefusesLimitsOutOfRange() {
            var framework = new ConsoleFramework("Strings");
            Run("", () => {
                Assert.Equal("", framework.GetStringValue("Low", -1, 5));
                // An out-of-range limit returns an empty string without reading input and logs an
                // error row naming the arguments.
                Assert.Equal("    [GetStringValue] ERROR: Invalid Call (Low|-1|5)", Newest(framework));
                Assert.Equal("", framework.GetStringValue("High", 0, 321));
                Assert.Equal("    [GetStringValue] ERROR: Invalid Call (High|0|321)", Newest(framework));
            });
        }

        [Fact]
        public void GetIntValueAcceptsOnlyWholeNumbersInRange() {
            var framework = new ConsoleFramework("Numbers");
            int low = 0, high = 0;
            // "ten" does not parse, "99999999999" exceeds the int range, and 0 and 11 fall outside
            // 1..10. Then 10 and 1 show that both bounds are inclusive.
            Run("ten\n99999999999\n0\n11\n10\n1\n", () => {
                high = framework.GetIntValue(1, 10, "Number");
                low = framework.GetIntValue(1, 10, "Number");
            });

            Assert.Equal(10, high);
            Assert.Equal(1, low);
            foreach (var wrong in new[] { "ten", "99999999999", "0", "11" }) {
                Assert.Contains("   INPUT (" + wrong + ") REJECTED", framework.ScreenContents);
            }
        }

        [Fact]
        public void GetFloatValueAcceptsOnlyDecimalsInRange() {
            // Setting the invariant culture makes "0.4" parse with a dot as the decimal separator.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var framework = new ConsoleFramework("Decimals");
            float low = 0, high = 0;
            Run("half\n0.4\n2.6\n2.5\n0.5\n", () => {
                high = framework.GetFloatValue("Decimal", 0.5f, 2.5f);
                low = framework.GetFloatValue("Decimal", 0.5f, 2.5f);
            });

            Assert.Equal(2.5f, high);
            Assert.Equal(0.5f, low);
            foreach (var wrong in new[] { "half", "0.4", "2.6" }) {
                Assert.Contains("   INPUT (" + wrong + ") REJECTED", framework.ScreenContents);
            }
        }

        [Fact]
        public void RepeatCharRepeatsWholeStringsAndRefusesEmptyCalls() {
            var framework = new ConsoleFramework("Repeat");
            Run("", () => {
                Assert.Equal("ababab", framework.RepeatChar("ab", 3));
                Assert.Equal("", framework.RepeatChar("", 3));
                // An empty string or a zero count returns an empty string and logs an error row
                // with the arguments.
                Assert.Equal("    [RepeatChar] Error: invalid call (|3)", Newest(framework));
                Assert.Equal("", framework.RepeatChar("ab", 0));
                Assert.Equal("    [RepeatChar] Error: invalid call (ab|0)", Newest(framework));
            });
        }

        [Fact]
        public void ClearScreenEmptiesTheBufferOrLeavesItToTheConsole() {
            var framework = new ConsoleFramework("Clear");
            Run("", () => framework.WriteLine("row"));
            framework.UseScreenBuffer = false;
            // Without the buffer, ClearScreen writes nothing and the stored rows remain.
            Assert.Equal("", Run("", framework.ClearScreen));
            Assert.Equal("row", Newest(framework));

            framework.UseScreenBuffer = true;
            var screen = Run("", framework.ClearScreen);
            Assert.All(framework.ScreenContents, row => Assert.Equal("", row));
            // With the buffer on, every row is blanked and the empty frame is redrawn, starting
            // with its top-left corner.
            Assert.StartsWith("+", screen);
            Assert.DoesNotContain("row", screen);
        }

        [Fact]
        public void PauseWaitsForEnterUnlessDisabled() {
            var framework = new ConsoleFramework("Pause");
            string next = null;
            // Pause prints its prompt and consumes exactly one input line, so the next ReadLine
            // gets "after".
            Assert.Equal("Press Enter To Continue", Run("\nafter\n", () => {
                framework.Pause();
                next = Console.ReadLine();
            }));
            Assert.Equal("after", next);

            framework.PauseEnabled = false;
            // When disabled, Pause prints nothing and leaves the input unread.
            Assert.Equal("", Run("first\n", () => {
                framework.Pause();
                next = Console.ReadLine();
            }));
            Assert.Equal("first", next);
        }

        [Fact]
        public void PlainModeWritesStraightToTheConsole() {
            var framework = new ConsoleFramework("Plain") { UseScreenBuffer = false };
            string name = null;
            var screen = Run("Bob\n", () => {
                framework.WriteLine("plain\tline");
                name = framework.GetStringValue("Name");
            });

            Assert.Equal("Bob", name);
            // In plain mode the tab stays unexpanded, the prompt is followed by the accept message
            // on the same line, and the buffer is never touched.
            Assert.Equal("plain\tline\nName :    INPUT (Bob) ACCEPTED\n", screen);
            Assert.All(framework.ScreenContents, row => Assert.Equal("", row));
        }
    }
}
