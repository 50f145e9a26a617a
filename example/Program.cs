using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds one level as its scene would hold it and plays it with the engine stand-in's
/// Host. Arguments: the seconds to play (60) and the difficulty 0, 1 or 2 (1).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
		int difficulty = args.Length > 1 ? int.Parse(args[1]) : 1;
		LevelScene scene = LevelScene.Build(difficulty);
		Host.Run(seconds);
		Console.WriteLine("EndLevel: all enemies " + scene.EndLevel.allEnemyCnt + ", dead " + scene.EndLevel.deadEnemyCnt
			+ "; player health " + PlayerScript.instance.Health + ", money " + PlayerScript.instance.playerMoney);
	}
}
