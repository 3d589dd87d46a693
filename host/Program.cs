// The host: stands in for the Unity player. Starts the game, runs its frames and reads typed commands.
using System;

string scene = null;
string device = "PC";
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--scene") scene = args[i + 1];
    if (args[i] == "--device") device = args[i + 1];
}
Host.Start(scene, device);
string line;
while ((line = Console.ReadLine()) != null && Host.Command(line))
{
}
