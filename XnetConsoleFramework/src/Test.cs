/*
 * Runs a short scripted session on one ConsoleFramework: a line of text, a menu, and name and age
 * prompts, with each answer echoed through the screen buffer, then a pause for Enter.
 */
using System.Collections.Generic;

namespace Xnet.ConsoleFramework {
    class Test {
        public static void Main() {

            var framework = new ConsoleFramework("Framework test");
            framework.WriteLine("Testing123");
            var menuOptions = new Dictionary<string, string>();
            // This key has 13 characters, so ShowMenu prints it unpadded instead of padding it to
            // 8 columns.
            menuOptions.Add("ajifasiopjfop", "testing");
            menuOptions.Add("b", "the");
            menuOptions.Add("c", "menu");
            var response = framework.ShowMenu(menuOptions, "Test", "a , b or c?");
            framework.WriteLine("You chose " + response);
            var name = framework.GetStringValue("Enter your name");
            framework.WriteLine("Hello " + name + ", nice to meet you!");
            var age = framework.GetIntValue(0, 150, "Enter your age");
            if (age > 21)
                framework.WriteLine("Your older than me!");

            framework.Pause();

        }
    }
}
