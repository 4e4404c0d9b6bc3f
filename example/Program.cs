// The host's part: registers and loads the game's scenes, then plays the commands read from standard
// input, one a line (README), until the input ends.
Scenes.Register();
Host.Boot();
for (string line; (line = Console.ReadLine()) != null;) Host.Execute(line);
