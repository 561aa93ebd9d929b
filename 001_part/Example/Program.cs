// Does the host's part for the two rotation scripts: builds two objects, runs the loop, prints their rotations.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Rotate rotate = null;
		WG_Rotor_Rotation rotor = null;
		Host.Build(() =>
		{
			rotate = new GameObject("Rotate").AddComponent<Rotate>();
			rotate.speed = 90f;
			rotor = new GameObject("WG_Rotor_Rotation").AddComponent<WG_Rotor_Rotation>();
			rotor.i = 120f;
		});
		Host.Run(0.5f);
		foreach (Component c in new Component[] { rotate, rotor })
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", c.name, c.transform.eulerAngles));
	}
}
