using System;
using UnityEngine;

// The engine's part: the menu's choices from the arguments, the scene, then one command a line.
int level = 1, gun = 1;
bool tutorial = false, free = false;
for (int i = 0; i < args.Length; i++) {
    if (args[i] == "--level") {
        level = int.Parse(args[++i]);
    } else if (args[i] == "--gun") {
        gun = int.Parse(args[++i]);
    } else if (args[i] == "--tutorial") {
        tutorial = true;
    } else if (args[i] == "--free") {
        free = true;
    }
}
Scene scene = new Scene(level - 1, gun, tutorial, free);
Console.WriteLine("player at " + scene.player.transform.position);
string line;
while ((line = Console.ReadLine()) != null) {
    scene.Command(line);
}
