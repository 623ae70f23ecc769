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
			
			var gameOptions = new Dictionary<string, string>();
			gameOptions.Add("ajifasiopjfop", "testing");
			gameOptions.Add("b", "the");
			gameOptions.Add("c", "menu");
			// Dictionary enumeration order is not guaranteed, so the shown menu order may differ
			// from insertion order; each key must be unique or Add throws.
			var menuResult = consoleFramework.ShowMenu(gameOptions, "Test", "a , b or c?");
			consoleFramework.WriteLine("You chose " + menuResult);
			
			string name = consoleFramework.GetStringValue("Enter your name");
			consoleFramework.WriteLine("Hello " + name + ", nice to meet you!");
			
			// The value is expected to fall from 0 to 150.
			int age = consoleFramework.GetIntValue(0, 150, "Enter your age");
			if (age > 21) consoleFramework.WriteLine("Your older than me!");
			
			consoleFramework.Pause();
		}
	}
}
