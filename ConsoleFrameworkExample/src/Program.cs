/*
 * Runs a short console session through one ConsoleFramework instance: it prints a message, shows a
 * menu, reads a name and an age, replies to each, then pauses.
 */
namespace ConsoleFrameworkExample
{
	using System.Collections.Generic;
	using Xnet.ConsoleFramework;

	class Program
	{
		public static void Main()
		{
			var consoleFramework = new ConsoleFramework("Framework test");
			
			// Write out a simple message
			consoleFramework.WriteLine("Testing123");
			
			var menuOptions = new Dictionary<string, string>();
			menuOptions.Add("ajifasiopjfop", "testing");
			menuOptions.Add("b", "the");
			menuOptions.Add("c", "menu");
			var menuResult = consoleFramework.ShowMenu(menuOptions, "Test", "a , b or c?");
			consoleFramework.WriteLine("You chose " + menuResult);
			
			string name = consoleFramework.GetStringValue("Enter your name");
			consoleFramework.WriteLine("Hello " + name + ", nice to meet you!");
			
			int age = consoleFramework.GetIntValue(0, 150, "Enter your age");
			// The comparison is strict, so an age of 21 prints nothing and 22 prints the reply.
			if (age > 21) consoleFramework.WriteLine("Your older than me!");
			
			consoleFramework.Pause();
		}
	}
}
