// Starts the bar scene and runs one frame per line of standard input (see README.md) until it ends.
BarScene.Load(args.Length > 0 ? int.Parse(args[0]) : 4);
for (var line = System.Console.ReadLine(); line != null; line = System.Console.ReadLine())
	BarScene.Run(line);
