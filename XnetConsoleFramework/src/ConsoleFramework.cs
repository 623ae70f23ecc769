using System;
using System.Collections.Generic;
using System.Text;

namespace Xnet.ConsoleFramework {
    public class ConsoleFramework {
        public enum TitlePostion { Left, Center, Right }
        /// <summary>
        /// Static, so every instance shares one size and a resize seen by any instance changes it
        /// for all. Each framed row is ScreenWidth characters, one short of the window width.
        /// </summary>
        public static int ScreenWidth = Console.WindowWidth - 1;
        /// <summary>
        /// Three rows are kept back: the top border, the bottom border and the prompt line that is
        /// written below the frame.
        /// </summary>
        public static int ScreenHeight = Console.WindowHeight - 3;
        /// <summary>
        /// One slot per visible row, sized from the height at construction; the last slot holds the
        /// newest line.
        /// </summary>
        public string[] ScreenContents = new string[ScreenHeight];
        public string ProgramTitle = "C# Console Framework";
        public bool PauseEnabled = true;
        public bool UseScreenBuffer = true;
        public TitlePostion DefaultPosition = TitlePostion.Center;

        public ConsoleFramework(string consoleTitle) {
            ProgramTitle = consoleTitle;
            for (int i = 0; i < ScreenHeight; i++) {
                ScreenContents[i] = "";
            }
        }

        /// <summary>
        /// Runs before every redraw. The buffer is rebuilt only when its size differs from the height,
        /// which another instance may have updated already, keeping the newest rows at the bottom
        /// and empty slots above them when it grew.
        /// </summary>
        private void UpdateScreenSize() {
            ScreenWidth = Console.WindowWidth - 1;
            ScreenHeight = Console.WindowHeight - 3;
            if (ScreenContents.Length != ScreenHeight) {
                string[] newContents = new string[ScreenHeight];
                for (int i = 0; i < ScreenHeight; i++) {
                    newContents[i] = "";
                }
                for (int i = (ScreenContents.Length - ScreenHeight); i < ScreenContents.Length; i++) {
                    if (i >= 0) newContents[i - ScreenContents.Length + ScreenHeight] = ScreenContents[i];
                }
                ScreenContents = newContents;
            }
        }

        /// <summary>
        /// Loops until the parsed value lies within min and max, both ends included. With the
        /// screen buffer off, the range is shown only through the default prompt.
        /// </summary>
        public float GetFloatValue(string prompt, float min, float max) {
            /// <summary>
            /// Displays a prompt with the range from min to max and then loops the prompt until the user inserts a value in the specified range.
            /// </summary>
            string inputString;
            float selection;
            bool Good = false;
            do {
                selection = 0;
                string message = "(Between " + min.ToString() + " and " + max.ToString() + ")";
                if (prompt.Length == 0) {
                    prompt = "Please Input Data " + message + " : ";
                    if (UseScreenBuffer) {
                        WriteLine(prompt);
                        Console.Write("INPUT > ");
                    }
                } else {
                    if (UseScreenBuffer) {
                        WriteLine(prompt + " " + message + " : ");
                        Console.Write("INPUT > ");
                    }
                }
                if (!UseScreenBuffer) Console.Write(prompt + " : ");

                inputString = Console.ReadLine();
                try {
                    // Parsing follows the current culture, so the decimal separator depends on the
                    // machine. Text that does not parse throws and is rejected below.
                    selection = float.Parse(inputString);
                } catch {
                    Good = false;
                    WriteLine("   INPUT (" + inputString + ") REJECTED");
                    // Inside a do-while, continue goes to the condition, which is still false, so
                    // the prompt repeats.
                    continue;
                }
                // NaN parses but fails both comparisons, so it is rejected.
                if (selection >= min && selection <= max) {
                    Good = true;
                    WriteLine("   INPUT (" + selection + ") ACCEPTED");
                } else {
                    Good = false;
                    WriteLine("   INPUT (" + inputString + ") REJECTED");
                }
            } while (Good == false);
            return selection;
        }

        public string GetStringValue(string prompt, int minLength) {
            return GetStringValue(prompt, minLength, 320);
        }

        public string GetStringValue(string prompt) {
            /// <summary>
            /// Displays a header or an instruction and, subsequently, loops the prompt until the user inserts a value.
            /// </summary>
            return GetStringValue(prompt, 0, 320);
        }

        /// <summary>
        /// 320 is both the upper limit for maxLength and the value that means no maximum message.
        /// </summary>
        public string GetStringValue(string prompt, int minLength, int maxLength) {
            /// <summary>
            /// Displays a header or an instruction and loops it unless you get an value between 'minLength' and 'MaxLength'.
            /// </summary>
            string inputString = "";
            string lengthmessage = "";
            string maxlengthmessage = "";
            bool Good = false;
            // Out-of-range limits write an error line and return an empty string instead of
            // throwing.
            if ((minLength < 0) || (maxLength > 320)) {
                WriteLine("\t[GetStringValue] ERROR: Invalid Call (" + prompt + "|" + minLength + "|" + maxLength + ")");
                return "";
            }
            do {
                if (prompt.Length == 0) {
                    prompt = "Please Input Data : ";
                    if (UseScreenBuffer) WriteLine(prompt);
                } else {
                    if (UseScreenBuffer) WriteLine(prompt + " : ");
                }
                if (minLength != 0) {
                    lengthmessage = "Minimum Length " + minLength + " Characters";
                    WriteLine(lengthmessage);
                }
                if (maxLength != 320) {
                    maxlengthmessage = "Maximum Length " + maxLength + " Characters";
                    WriteLine(maxlengthmessage);
                }

                if (!UseScreenBuffer) Console.Write(prompt + " : ");
                else Console.Write("\tINPUT > ");
                inputString = Console.ReadLine();
                // Length counts UTF-16 characters. An empty line is accepted when minLength is 0.
                if (inputString.Length >= minLength && inputString.Length <= maxLength) {
                    Good = true;
                    WriteLine("   INPUT (" + inputString + ") ACCEPTED");
                } else {
                    Good = false;
                    WriteLine("   INPUT (" + inputString + ") REJECTED");
                }
            } while (Good == false);
            return inputString;
        }

        /// <summary>
        /// Unlike GetFloatValue, the prompt comes last here.
        /// </summary>
        public int GetIntValue(int min, int max, string prompt) {
            /// <summary>
            /// Returns an Integer value taken by user via keyboard comprised between a min and a max value defined by the programmer.
            /// </summary>
            string inputString;
            int selection;
            bool Good = false;
            do {
                selection = 0;
                string message = "(Number Between " + min.ToString() + " and " + max.ToString() + ")";
                if (prompt.Length == 0) {
                    prompt = "Please Input Data " + message + " : ";
                    if (UseScreenBuffer) {
                        WriteLine(prompt);
                        Console.Write("INPUT > ");
                    }
                } else {
                    if (UseScreenBuffer) {
                        WriteLine(prompt + " " + message + " : ");
                        Console.Write("INPUT > ");
                    }
                }
                if (!UseScreenBuffer) Console.Write(prompt + " : ");

                inputString = Console.ReadLine();
                try {
                    // Values beyond the int range throw an OverflowException, which is caught and
                    // rejected like non-numeric text.
                    selection = int.Parse(inputString);
                } catch {
                    Good = false;
                    WriteLine("   INPUT (" + inputString + ") REJECTED");
                    continue;
                }
                if (selection >= min && selection <= max) {
                    Good = true;
                    WriteLine("   INPUT (" + selection + ") ACCEPTED");
                } else {
                    Good = false;
                    WriteLine("   INPUT (" + inputString + ") REJECTED");
                }
            } while (Good == false);
            return selection;
        }

        public void WriteLine(string outputNew) {
            /// <summary>
            /// Displays what's inside a string variable.
            /// </summary>
            if (UseScreenBuffer == false) {
                Console.WriteLine(outputNew);
                return;
            }

            // Every tab becomes four spaces before anything is split or measured. This keeps the
            // cut below aligned with the frame width.
            int TabLocation = -1;

            while (outputNew.IndexOf("\t") != -1) {
                TabLocation = outputNew.IndexOf("\t");
                if (TabLocation != -1) {
                    string tempBefore = outputNew.Substring(0, TabLocation);
                    outputNew = outputNew.Substring(TabLocation + 1);
                    outputNew = tempBefore + "    " + outputNew;
                }
            }
            int NewLineLoc = -1;
            string newLine = "";

            // Only the first newline is split here. The remainder goes back through WriteLine,
            // which splits any further newlines.
            NewLineLoc = outputNew.IndexOf("\n");
            if (NewLineLoc != -1) {
                newLine = outputNew.Substring(NewLineLoc + 1);
                outputNew = outputNew.Substring(0, NewLineLoc);
            }
            string WrapText = "";
            // The content area in ShowOutput is ScreenWidth - 4 columns, so longer lines are cut
            // there. The overflow is written as its own line. For example, with ScreenWidth 79 a
            // 100-character line becomes rows of 75 and 25.
            if (outputNew.Length > ScreenWidth - 4) {
                WrapText = outputNew.Substring(ScreenWidth - 4);
                outputNew = outputNew.Substring(0, ScreenWidth - 4);
            }
            // Scrolls up one row. The oldest line at index 0 is dropped.
            for (int i = 0; i < ScreenContents.Length; i++) {
                if (i > 0) {
                    ScreenContents[i - 1] = ScreenContents[i];
                }
            }
            ScreenContents[ScreenContents.Length - 1] = outputNew;
            // The whole frame is redrawn for each row, including each wrapped piece. The wrapped
            // part goes out before the text after the newline, so the order is kept.
            ShowOutput();
            if (WrapText != "") {
                WriteLine(WrapText);
            }
            if (newLine != "") {
                WriteLine(newLine);
            }
        }

        /// <summary>
        /// Repeats a whole string, not only one character. An empty input or a count of zero or
        /// less writes an error line and returns "".
        /// </summary>
        public string RepeatChar(string input, int repetions) {
            /// <summary>
            /// Returns a user-defined number of repitions for whatever char the user inserts as an input.
            /// </summary>
            StringBuilder sb = new StringBuilder();
            if (input == "" || repetions <= 0) {
                WriteLine("\t[RepeatChar] Error: invalid call (" + input + "|" + repetions + ")");
                return "";
            }
            for (int i = 0; i < repetions; i++) {
                sb.Append(input);
            }
            return sb.ToString();
        }

        public void ShowOutput() {
            /// <summary>
            /// Lets you show the output contents using both a title and some text underneath.
            /// </summary>
            Console.Clear();
            UpdateScreenSize();
            int width = ScreenWidth - 2;
            string filler = "";
            string str;
            string pointer = "";

            string Title = ProgramTitle;
            Title = "=| " + Title + " |=";
            // Centres the title. With width 76 and the title "Framework test", the decorated title
            // is 20 characters long. It gets 38 - 10 = 28 dashes on the left, then 76 - 48 = 28
            // dashes on the right. A count of zero or less stays out of RepeatChar, whose error line
            // would redraw the frame again without end.
            if (width / 2 - Title.Length / 2 > 0) Title = RepeatChar("-", width / 2 - Title.Length / 2) + Title;
            if (width - Title.Length > 0) Title = Title + RepeatChar("-", width - Title.Length);
            Console.WriteLine("+" + Title + "+");

            for (int i = 0; i < ScreenHeight; i++) {
                str = "";
                // ">" marks the newest line.
                if (i == ScreenHeight - 1) {
                    pointer = ">";
                } else {
                    pointer = " ";
                }
                // A count of zero or less stays out of RepeatChar, which treats it as an invalid
                // call and writes an error line. A row written in a wider window is left uncut.
                if (width - 2 - ScreenContents[i].Length <= 0) {
                    filler = "";
                } else if (width - 2 - ScreenContents[i].Length == 1) {
                    filler = " ";
                } else {
                    filler = RepeatChar(" ", width - 2 - ScreenContents[i].Length);
                }
                str = ScreenContents[i] + filler;

                // Row width is 1 + 1 + (width - 2) + 2, which equals ScreenWidth.
                Console.WriteLine("|" + pointer + str + " |");

            }
            Console.WriteLine("+" + RepeatChar("-", width) + "+");
        }

        public void WriteTitle(string title) {
            WriteTitle(title, DefaultPosition);
        }

        public void WriteTitle(string title, TitlePostion alignment) {
            /// <summary>
            ///  Writes a title to the screen buffer.
            /// </summary>
            string filler = "";
            string newLine = "";
            // ScreenWidth - 10 plus the six decoration characters exactly fills the content area
            // of ScreenWidth - 4. Longer titles continue on another title line with the same
            // alignment.
            if (title.Length > ScreenWidth - 10) {
                newLine = title.Substring(ScreenWidth - 10);
                title = title.Substring(0, ScreenWidth - 10);
            }
            if (alignment == TitlePostion.Left) {
                title = "| " + title + " |=";
            } else if (alignment == TitlePostion.Center) {
                title = "=| " + title + " |=";
                if (title.Length / 2 == (ScreenWidth - 4) / 2) {
                    filler = "";
                } else {
                    filler = RepeatChar("-", (ScreenWidth - 4) / 2 - title.Length / 2);
                }
                title = filler + title;
            } else if (alignment == TitlePostion.Right) {
                title = "=| " + title + " |";
                if (title.Length == ScreenWidth - 4) {
                    filler = "";
                } else {
                    filler = RepeatChar("-", ScreenWidth - 4 - title.Length);
                }
                title = filler + title;
            } else {
                WriteLine("    [AddTitleToOutput] ERROR : invalid alignment value (" + alignment + ")");
                return;
            }
            // Skips RepeatChar when the title already fills the row. Right alignment always
            // reaches this point at full width.
            if (title.Length == ScreenWidth - 4) {
                filler = "";
            } else {
                filler = RepeatChar("-", ScreenWidth - 4 - title.Length);
            }
            title = title + filler;
            WriteLine(title);
            if (newLine != "") {
                WriteTitle(newLine, alignment);
            }
        }

        /// <summary>
        /// A wrong answer redraws the whole menu through a recursive call, so each retry adds a
        /// stack frame.
        /// </summary>
        public string ShowMenu(Dictionary<string, string> options, string caption, string instructions) {
            /// <summary>
            /// Lets you choose from a menu printed on screen with a range of commands and loops it unless a valid option was inserted.
            /// </summary>
            string selection;
            if (caption.Length == 0) {
                caption = "Menu";
            }
            if (instructions.Length == 0) {
                instructions = "Please Select an Option";
            }
            WriteTitle(caption);
            WriteLine("");
            WriteLine(instructions);
            WriteLine("");
            WriteLine("Option  | Description");
            WriteLine("--------+------------");

            foreach (var option in options) {
                // Keys of nine or more characters are written unpadded.
                if (9 - option.Key.Length > 0) {
                    WriteLine(option.Key.PadRight(8, ' ') + "| " + option.Value);
                } else {
                    WriteLine(option.Key + "| " + option.Value);
                }
            }
            // Written straight to the console, below the frame, on the row that ScreenHeight keeps
            // free.
            Console.Write("OPTION > ");
            selection = Console.ReadLine();
            // Matching uses the dictionary's comparer. With the default comparer the key must
            // match exactly, including case.
            if (options.ContainsKey(selection)) {
                WriteLine("\tINPUT (" + selection + ") ACCEPTED");
                return selection;
            }
            WriteLine("\tINPUT (" + selection + ") REJECTED");
            return ShowMenu(options, caption, instructions);
        }

        public void ClearScreen() {
            /// <summary>
            /// Clears the screen writing "" on all the screenbuffer slots.
            /// </summary>
            if (!UseScreenBuffer) {
                System.Console.Clear();
                return;
            }
            // With the buffer on, every slot is emptied and the empty frame is redrawn.
            for (int i = 0; i < ScreenContents.Length; i++) {
                ScreenContents[i] = "";
            }
            this.ShowOutput();
        }

        public void Pause() {
            // When pausing is disabled, this returns at once without reading input.
            if (PauseEnabled) {
                Console.Write("Press Enter To Continue");
                Console.ReadLine();
            }
        }
    }
}
