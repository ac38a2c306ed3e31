/*
 * Starts the player, then runs each input line until input ends or the game quits.
 */
using System;
using UnityEngine;

Player.Start();
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
	Player.Do(line);
